/*
 * Scrolls the renderer's "_Splat1" texture offset along V at 0.5 units per second in an endless
 * coroutine started from Start.
 */
using UnityEngine;
using System.Collections;
namespace CarDerby2017
{
	public class LavaLive : MonoBehaviour
	{
		[HideInInspector]
		public Renderer
			lava;

		// Use this for initialization
		void Start()
		{
			lava = GetComponent<Renderer>();
			StartCoroutine(lavaMoving());
		}

		private IEnumerator lavaMoving()
		{
			float lavaUVSpeed = 0;
			while (true)
			{
				// The offset accumulates rather than being set by speed; after 4 seconds it is 2.
				lavaUVSpeed += Time.deltaTime * .5f;

				lava.material.SetTextureOffset("_Splat1", new Vector2(0, lavaUVSpeed));

				yield return null;
			}
		}
	}
}
