using UnityEngine;

/// <summary>
/// The confirmation popup of a car purchase or an upgrade: it shows Constants.POPUP_MESSAGE, and Yes
/// applies what the state asks on the vehicle menu. CoinsNeeded is the shortfall the out-of-coins
/// popup shows.
/// </summary>
public class VehicleUpgradeMenuListener : MonoBehaviour
{
	public static int CoinsNeeded;
	public UILabel msgLabel;

	void Start()
	{
		msgLabel.text = Constants.POPUP_MESSAGE;
	}

	public void Yes()
	{
		MultiplayerVehicleMenuManager vehicleMenu = FindObjectOfType<MultiplayerVehicleMenuManager>();
		switch (GameManager.Instance.GetCurrentGameState())
		{
		case GameManager.GameState.VEHICLEUNLOCK:
			vehicleMenu.VehiclePurchaseSuccessfull();
			No();
			GameManager.Instance.ShowPopup("NewVehicleUnlocked");
			return;
		case GameManager.GameState.CONFIRMENGINEUPGRADE:
			vehicleMenu.ApplyEngineUpgrade();
			break;
		case GameManager.GameState.CONFIRMSTEERINGUPGRADE:
			vehicleMenu.ApplySteerUpgrade();
			break;
		case GameManager.GameState.CONFIRMBRAKESUPGRADE:
			vehicleMenu.ApplyBrakesUpgarde();
			break;
		}
		No();
	}

	public void No()
	{
		Constants.isUnlock = false;
		GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.Instance.GetPreviousGameState());
	}
}
