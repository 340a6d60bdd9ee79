/*
 * Drives a vehicle selection menu: it cycles through vehicles, shows stat bars and lock state, and
 * starts vehicle and upgrade purchases. The selected vehicle is stored in UserPrefs.currentVehicle
 * as a 1-based number. Every lookup into VehicleManager.multiplayerVehicleArray, stats and
 * UserPrefs.vehicleUnlockArray uses currentVehicle - 1. The Upgrade... and BuyVehicle buttons only
 * check coins and switch GameManager to a confirm or out-of-coins state. The Apply... and
 * VehiclePurchaseSuccessfull methods deduct the coins, change the data, refresh the view and save.
 */
using System.Collections;
using UnityEngine;

public class MultiplayerVehicleMenuManager : MonoBehaviour
{

	public GameObject				NormalFooter;
	public GameObject				LockedFooter;
	public UILabel					coinsLabel;
	public GameObject				HandlingUpgradeButton;
	public GameObject				EngineUpgradeButton;
	public GameObject				HealthUpgradeButton;
	public GameObject				upgradesPanel;
	public GameObject				scrollableArmorPanel;
	public GameObject				platform;
	public GameObject				lockedPanel;
	public GameObject				playBtn;
	/// <summary>
	/// Holds one entry per selectable vehicle in the same order as stats. Only the selected entry's
	/// model is kept active.
	/// </summary>
	public MenuVehicle[]			vehicles;
	/// <summary>
	/// Indexed by currentVehicle - 1. Supplies the base topspeed, control and accel for the bars,
	/// plus the name and unlock price.
	/// </summary>
	public VehicleStats[]			stats;
	[HeaderAttribute("Vehicle Attributes")]
	public UISprite					engineBar;
	public UISprite					steerBar;
	public UISprite					accelBar;
	/// <summary>
	/// Resting local x of the platform, captured in Start. Switching vehicles snaps the platform to
	/// x = -3 or 3 and tweens it back here.
	/// </summary>
	private float					posx;
	public VehicleManager			VehicleManager;
	public UILabel					priceLabel;
	public UILabel					carlabel;
	/// <summary>
	/// 0-based index into vehicles, kept equal to UserPrefs.currentVehicle - 1. EnableSelectedCar
	/// re-reads it from UserPrefs at the end of the frame.
	/// </summary>
	private int						currentVehicleIndex;
	public ArmorUpgradeListener[]	tempArmors;
	public CarDerby2017.MenuCarsArmorListener[]	menuCarsArmorListener;
	/// <summary>
	/// Every upgrade and buy button turns these back on. disableColliders sets them to the opposite
	/// of its argument.
	/// </summary>
	public BoxCollider[]			colliders;
	private int						armorNumToPurchase;
	private int						coinsToSubtractOnArmorPurchase;

	/// <summary>
	/// VehicleManager must be found before SetVehicleStatus, because Manage_Upgrade_Buttons reads
	/// it at once. The Invoke repeats the armor refresh 0.1 s later, after the end-of-frame
	/// coroutine has made the selected car active, so that car's listeners are included.
	/// </summary>
	private void Start()
	{
		VehicleManager = GameObject.FindGameObjectWithTag("VehicleManager").GetComponent<VehicleManager>();
		posx		   = platform.transform.localPosition.x;
		SetVehicleStatus();
		tempArmors			= GetComponentsInChildren<ArmorUpgradeListener>();
		menuCarsArmorListener = this.GetComponentsInChildren<CarDerby2017.MenuCarsArmorListener>();
		UpdateMenuCarsArmor();
		Invoke("UpdateMenuCarsArmor",0.1f);
	}
	
	/// <summary>
	/// Queries again on each call, because GetComponentsInChildren without includeInactive skips
	/// inactive cars. The set of listeners therefore changes whenever models are switched.
	/// </summary>
	private void UpdateMenuCarsArmor()
	{
		menuCarsArmorListener = this.GetComponentsInChildren<CarDerby2017.MenuCarsArmorListener>();
		for(int i = 0; i < menuCarsArmorListener.Length ; i++)
		{
			menuCarsArmorListener[i].UpdateArmorOnDisplay();
		}
	}

	/// <summary>
	/// Polled every frame so that coin changes made by popups or the store appear without an
	/// explicit refresh.
	/// </summary>
	private void Update()
	{
		coinsLabel.text = UserPrefs.totalCoins.ToString();
	}

	/// <summary>
	/// A locked vehicle sends the player into the unlock flow instead of the next menu.
	/// </summary>
	public void Play()
	{
		if (UserPrefs.vehicleUnlockArray[UserPrefs.currentVehicle - 1])
		{
			GAManager.Instance.LogDesignEvent(string.Concat("VehicleSelectionMenu:Vehicle", UserPrefs.currentVehicle, "Selected"));
			MenuManager.Instance.SwitchNextMenu();
		}
		else
		{
			BuyVehicle();
		}
	}

	public void Back()
	{
		MenuManager.Instance.SwitchPreviousMenu();
	}

	public void Shop()
	{
		GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
	}

	public void FreeCoins()
	{		
		// Passing false enables every collider, because disableColliders assigns the negation of
		// its argument.
		disableColliders(false);
		GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.FREECOINS);
		// The rewarded flag is set before the video is requested.
		UnityAdsHelper.isRewardedAd = true;
		AdsManager.Instance.ShowRewardedVideo();
	}

	/// <summary>
	/// Wraps from the last vehicle to the first; with 5 vehicles, index 4 becomes 0. The new model
	/// is activated before the armor refresh, so its listeners are found.
	/// </summary>
	public void NextVehicle()
	{
		vehicles[currentVehicleIndex].vehicle.SetActive(false);
		currentVehicleIndex = (currentVehicleIndex != vehicles.Length - 1 ? currentVehicleIndex + 1 : 0);
		UserPrefs.currentVehicle = currentVehicleIndex + 1;
		vehicles[currentVehicleIndex].vehicle.SetActive(true);
		// Starts the platform 3 units to the left, then eases it back to posx over 0.8 s.
		platform.transform.localPosition = new Vector3(-3f, platform.transform.localPosition.y, platform.transform.localPosition.z);
		iTween.MoveTo(platform, iTween.Hash("x", posx, "time", 0.8f, "isLocal", true, "easeType", iTween.EaseType.easeOutCubic));
		SetVehicleStatus();
		menuCarsArmorListener = this.GetComponentsInChildren<CarDerby2017.MenuCarsArmorListener>();
		UpdateMenuCarsArmor();
	}

	/// <summary>
	/// Mirror of NextVehicle: index 0 wraps to vehicles.Length - 1, and the platform comes in from
	/// x = 3 over 0.6 s.
	/// </summary>
	public void PreviousVehicle()
	{
		vehicles[currentVehicleIndex].vehicle.SetActive(false);
		currentVehicleIndex = (currentVehicleIndex != 0 ? currentVehicleIndex - 1 : vehicles.Length - 1);
		UserPrefs.currentVehicle = currentVehicleIndex + 1;
		vehicles[currentVehicleIndex].vehicle.SetActive(true);
		platform.transform.localPosition = new Vector3(3f, platform.transform.localPosition.y, platform.transform.localPosition.z);
		iTween.MoveTo(platform, iTween.Hash("x", posx, "time", 0.6f, "isLocal", true, "easeType", iTween.EaseType.easeOutCubic));
		SetVehicleStatus();
		menuCarsArmorListener = this.GetComponentsInChildren<CarDerby2017.MenuCarsArmorListener>();
		UpdateMenuCarsArmor();
	}

	/// <summary>
	/// Upgrade buttons update at once. Bars, panels and the visible model update at the end of the
	/// frame through the coroutines.
	/// </summary>
	private void SetVehicleStatus()
	{
		Manage_Upgrade_Buttons();
		StartCoroutine(SetVehicleUpgradesStatus());
		StartCoroutine(EnableSelectedCar());
	}

	/// <summary>
	/// Shows each upgrade button only while its level is below 4. The brake level controls
	/// HealthUpgradeButton.
	/// </summary>
	public void Manage_Upgrade_Buttons()
	{
		if (VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel < 4)
		{
			EngineUpgradeButton.SetActive(true);
		}
		else
		{
			EngineUpgradeButton.SetActive(false);
		}
		if (VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel < 4)
		{
			HandlingUpgradeButton.SetActive(true);
		}
		else
		{
			HandlingUpgradeButton.SetActive(false);
		}
		if (VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel < 4)
		{
			HealthUpgradeButton.SetActive(true);
		}
		else
		{
			HealthUpgradeButton.SetActive(false);
		}
	}

	/// <summary>
	/// Activates only the model at currentVehicle - 1 and deactivates all others, bringing
	/// currentVehicleIndex back in line with UserPrefs.
	/// </summary>
	private IEnumerator EnableSelectedCar()
	{
		yield return new WaitForEndOfFrame();
		currentVehicleIndex = UserPrefs.currentVehicle - 1;        
		for (int i = 0; i < vehicles.Length; i++)
		{
			if (currentVehicleIndex == i)
			{
				vehicles[i].vehicle.SetActive(true);
			}
			else
			{
				vehicles[i].vehicle.SetActive(false);
			}
		}
	}

	private IEnumerator SetVehicleUpgradesStatus()
	{
		yield return new WaitForEndOfFrame();
		// Fill is 0.01 × (level / 20 + 1) × base stat. For example, level 2 with topspeed 80 gives
		// 0.01 × 1.1 × 80 = 0.88.
		engineBar.fillAmount = 0.01f * ((VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel / 20f + 1f) * stats[UserPrefs.currentVehicle - 1].topspeed);
		steerBar.fillAmount = 0.01f * ((VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel / 20f + 1f) * stats[UserPrefs.currentVehicle - 1].control);
		// The accel bar is scaled by the brake upgrade level, not by a separate acceleration
		// level.
		accelBar.fillAmount = 0.01f * ((VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel / 20f + 1f) * stats[UserPrefs.currentVehicle - 1].accel);
		carlabel.text = stats[UserPrefs.currentVehicle -1].name;
		// Unlocked vehicles show the upgrades, armor panel, play button and footer. Locked ones
		// show the locked panel with the price instead.
		if (UserPrefs.vehicleUnlockArray[UserPrefs.currentVehicle - 1])
		{
			upgradesPanel.SetActive(true);
			scrollableArmorPanel.SetActive(true);
			lockedPanel.SetActive(false);
			playBtn.SetActive(true);
			NormalFooter.SetActive(true);
		}
		else
		{
			upgradesPanel.SetActive(false);
			lockedPanel.SetActive(true);
			playBtn.SetActive(false);
			scrollableArmorPanel.SetActive(false);
			priceLabel.text = string.Empty + stats[UserPrefs.currentVehicle - 1].price;
			NormalFooter.SetActive(false);
		}
	}

	/// <summary>
	/// Charges engineUpgradePrice[level - 1]; level 1 pays entry 0. It then increments the level,
	/// logs the level before the increment, refreshes and saves. Coin and level checks are done in
	/// UpgradeEngine, not here.
	/// </summary>
	public void ApplyEngineUpgrade()
	{
		int price = VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].engineUpgradePrice[VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel - 1];
		GameManager.Instance.SubtractCoins(price);
		VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel++;
		GAManager.Instance.LogDesignEvent(string.Concat("Vehicle Engine Upgraded - " + VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].name + "- UPGRADE_Level - ", VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel-1));
		SetVehicleStatus();
		SaveandLoad.Save();
	}

	/// <summary>
	/// Same sequence as ApplyEngineUpgrade, using the handling level and handlingUpgradePrice.
	/// </summary>
	public void ApplySteerUpgrade()
	{
		int price = VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].handlingUpgradePrice[VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel - 1];
		GameManager.Instance.SubtractCoins(price);
		VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel++;
		GAManager.Instance.LogDesignEvent(string.Concat("Vehicle Handling Upgraded - " + VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].name + "- UPGRADE_Level - ", VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel-1));
		SetVehicleStatus();
		SaveandLoad.Save();
	}

	/// <summary>
	/// Same sequence using the brake level and brakeUpgradePrice. The logged event calls it health.
	/// </summary>
	public void ApplyBrakesUpgarde()
	{
		int price = VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].brakeUpgradePrice[VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel - 1];
		GameManager.Instance.SubtractCoins(price);
		VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel++;
		GAManager.Instance.LogDesignEvent(string.Concat("Vehicle health Upgraded - " + VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].name + "- UPGRADE_Level - ", VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel-1));
		SetVehicleStatus();
		SaveandLoad.Save();
	}

	/// <summary>
	/// Does nothing once the level reaches 4. If price is 500 and the player has 350 coins,
	/// CoinsNeeded becomes 150 and the out-of-coins state is entered. The popup for that state
	/// formats this value.
	/// </summary>
	public void UpgradeEngine()
	{
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = true;
		}
		if (VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel < 4)
		{
			int price = VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].engineUpgradePrice[VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel - 1];
		
			if (UserPrefs.totalCoins >= price)
			{
				// The confirm text is placed in Constants.POPUP_MESSAGE before the state changes.
				Constants.POPUP_MESSAGE = "Upgrade engine for " + price + " coins?";
				GameManager.Instance.ChangeState(GameManager.GameState.CONFIRMENGINEUPGRADE);
			}
			else
			{
				VehicleUpgradeMenuListener.CoinsNeeded = price - UserPrefs.totalCoins;
				GameManager.Instance.ChangeState(GameManager.GameState.OUTOFCOINS);
			}
		}
	}

	/// <summary>
	/// Same flow as UpgradeEngine for handling, using CONFIRMSTEERINGUPGRADE.
	/// </summary>
	public void UpgradeSteer()
	{
		
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = true;
		}
		if (VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel < 4)
		{
			int price = VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].handlingUpgradePrice[VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel - 1];
			if (UserPrefs.totalCoins >= price)
			{
				Constants.POPUP_MESSAGE = "Upgrade handling for " + price + " coins?";
				GameManager.Instance.ChangeState(GameManager.GameState.CONFIRMSTEERINGUPGRADE);
			}
			else
			{
				VehicleUpgradeMenuListener.CoinsNeeded = price - UserPrefs.totalCoins;
				GameManager.Instance.ChangeState(GameManager.GameState.OUTOFCOINS);
			}
		}
	}

	/// <summary>
	/// Same flow for the brake level, worded as health in the message.
	/// </summary>
	public void UpgradeBrakes()
	{
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = true;
		}
		if (VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel < 4)
		{
			int price = VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].brakeUpgradePrice[VehicleManager.multiplayerVehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel - 1];
			if (UserPrefs.totalCoins >= price)
			{
				Constants.POPUP_MESSAGE = "Upgrade health for " + price + " coins?";
				GameManager.Instance.ChangeState(GameManager.GameState.CONFIRMBRAKESUPGRADE);
			}
			else
			{
				VehicleUpgradeMenuListener.CoinsNeeded = price - UserPrefs.totalCoins;
				GameManager.Instance.ChangeState(GameManager.GameState.OUTOFCOINS);
			}
		}
	}

	/// <summary>
	/// With price 20000 and 15000 coins, CoinsNeeded is 5000 and the message asks for 5000 more
	/// coins. Constants.isUnlock is set only on the affordable branch.
	/// </summary>
	public void BuyVehicle()
	{
		int price = stats[UserPrefs.currentVehicle - 1].price;
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = true;
		}
		if (UserPrefs.totalCoins >= price)
		{
			Constants.POPUP_MESSAGE = "Do you want to unlock this Car for $" + price + "?";
			Constants.isUnlock = true;
			GameManager.Instance.ChangeState(GameManager.GameState.VEHICLEUNLOCK);
		}
		else
		{
			VehicleUpgradeMenuListener.CoinsNeeded = price - UserPrefs.totalCoins;
			Constants.POPUP_MESSAGE = string.Format("You need {0} more coins to unlock. \n Buy more?", VehicleUpgradeMenuListener.CoinsNeeded);
			GameManager.Instance.ChangeState(GameManager.GameState.OUTOFCOINS);
		}
	}

	/// <summary>
	/// Deducts the vehicle price, marks the vehicle unlocked and saves UserPrefs. SetVehicleStatus
	/// then swaps the locked panel for the upgrades panel and play button.
	/// </summary>
	public void VehiclePurchaseSuccessfull()
	{
		GAManager.Instance.LogDesignEvent("VehicleSelectionMenu:Vehicle" + UserPrefs.currentVehicle + "Unlocked");
		int price = stats[UserPrefs.currentVehicle - 1].price;
		GameManager.Instance.SubtractCoins(price);
		UserPrefs.vehicleUnlockArray[UserPrefs.currentVehicle - 1] = true;
		UserPrefs.Save();
		SetVehicleStatus();
	}
	/// <summary>
	/// True disables every collider and false enables them.
	/// </summary>
	public void disableColliders(bool value)
	{
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = (!value);
		}
	}


	/// <summary>
	/// Same check as Play: a locked vehicle goes to BuyVehicle instead of advancing.
	/// </summary>
	public void MultiplayerPlay()
	{
		if (UserPrefs.vehicleUnlockArray[UserPrefs.currentVehicle - 1])
		{
			GAManager.Instance.LogDesignEvent(string.Concat("VehicleSelectionMenu:Vehicle", UserPrefs.currentVehicle, "Selected"));
			MenuManager.Instance.SwitchNextMenu();
		}
		else
		{
			BuyVehicle();
		}
	}

}
