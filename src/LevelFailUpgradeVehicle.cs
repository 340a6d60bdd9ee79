/*
 * Handles the upgrade-offer popup after a failed level: Yes leaves gameplay and opens vehicle
 * selection, No only logs, and DestroyPopUp, run as a coroutine, removes the popup after the given
 * delay in seconds.
 */
using UnityEngine;
using System.Collections;

public class LevelFailUpgradeVehicle : MonoBehaviour {

    public void YesButtonPressed()
    {
        Debug.LogError("YesButtonPressed");
        GameManager.Instance.ChangeState(GameManager.GameState.GAMEPLAYEXIT);
        GameManager.Instance.ChangeState(GameManager.GameState.VEHICLESELECTIONMENU);
    }

    public void NoButtonPressed()
    {
        Debug.LogError("NoButtonPressed");

    }
    public IEnumerator DestroyPopUp(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
