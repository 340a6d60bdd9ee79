/*
 * Dismisses the no-internet popup, re-enabling the multiplayer vehicle menu's colliders when that
 * menu is present, then unloading unused assets.
 */
using UnityEngine;

public class NoIntenetConnection : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
   

    public void No()
    {
        if (FindObjectOfType<MultiplayerVehicleMenuManager>())
        {
            FindObjectOfType<MultiplayerVehicleMenuManager>().disableColliders(true);
        }

        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }
}
