using UnityEngine;
namespace CarDerby2017
{
	[RequireComponent(typeof(Camera))]
	public class GameStartCameraController : MonoBehaviour
	{
		public GameObject gameObject321;
		private Camera cameraObject;

		void Start()
		{
			//Demo scene do not contain '321' count effect
			if (!ManagerOperations.instance.isDemoScene)
			{
				IsThereANewCarEntering();
			}
		}

		void Update()
		{
		}

		//if new Car is entering in the game, return true else return false.
		private bool IsThereANewCarEntering()
		{
			// True on every third level, including level 0; the result is not used here.
			if (UserPrefs.currentLevel % 3 == 0)
				return true;
			else
				return false;
		}
	}
}
