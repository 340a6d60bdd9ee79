/*
 * Hides the ad message object at start when ads are set to be ignored.
 */
using UnityEngine;

public class RemoveBanner : MonoBehaviour
{

	public GameObject addMessage;

	void Start ()
	{
		if (UserPrefs.isIgnoreAds) {
			addMessage.SetActive (false);
		}
	}
	
	void Update ()
	{
	
	}
}
