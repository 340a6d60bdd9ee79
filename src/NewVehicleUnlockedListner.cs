/*
 * Closes its popup by returning GameManager to the previous state and destroying itself.
 */
using UnityEngine;
using CarDerby2017;

public class NewVehicleUnlockedListner : MonoBehaviour {

	void Start () {
		
	}
	
	
	void Update () {
		
	}

	public void OnClickCross()
	{

		GameManager.Instance.ChangeState(GameManager.Instance.GetPreviousGameState());
		Destroy(gameObject);
	}
}
