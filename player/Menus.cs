// The player's menu side: the scene "MenusScene" with the managers that live across scenes, and the
// menu prefabs under "MenusNew/...", built from blank objects wired as the scripts expect.
using System.Collections.Generic;
using CarDerby2017;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button's inspector-bound click: OnClick makes the call wired to it (or shows an object), as a
/// button's persistent call does in the editor.
/// </summary>
public class InspectorButton : MonoBehaviour
{
    /// <summary>
    /// The action to run on a click when no object to show is set.
    /// </summary>
    public System.Action call;
    public GameObject show;

    /// <summary>
    /// An object set in show wins: it is activated, and call is then skipped.
    /// </summary>
    void OnClick()
    {
        if (show)
            show.SetActive(true);
        else
            call();
    }
}

static class Menus
{
    /// <summary>
    /// VehicleNames and VehiclePrices are parallel by index, so Rover costs 0 and Phantom 10000;
    /// Levels also names its car prefabs after these names.
    /// </summary>
    public static readonly string[] VehicleNames = { "Rover", "Striker", "Bulldog", "Viper", "Tank", "Hornet", "Titan", "Phantom" };
    public static readonly int[] VehiclePrices = { 0, 1000, 2000, 3000, 4500, 6000, 8000, 10000 };

    /// <summary>The names of the menu prefabs, as `show` lists the open ones.</summary>
    public static readonly HashSet<string> Names = new HashSet<string>();

    /// <summary>
    /// Records the menu's name and registers its prefab under "MenusNew/" plus the name.
    /// </summary>
    static void Menu(string name, System.Func<GameObject> build)
    {
        Names.Add(name);
        Build.Prefab("MenusNew/" + name, build);
    }

    public static void Register()
    {
        Host.RegisterScene("MenusScene", BuildMenusScene);
        Menu("MainMenu", MainMenu);
        Menu("ModeSelection", () => Tagged(Build.Obj("ModeSelection"), "ModeSelectionMenu"));
        Menu("LevelSelection", LevelSelection);
        Menu("VehicleSelection", VehicleSelection);
        // The store gets five coin entries from Fill.
        Menu("Store", () => Build.Fill(Build.Add<StoreMenuEventListner>(Build.Obj("Store")), ("arrayOfCoins", 5)).gameObject);
        Menu("LevelBuyCoin", () =>
        {
            GameObject popup = Tagged(Build.Obj("LevelBuyCoin"), "LevelBuyCoin");
            Build.Fill(Build.Add<LevelBuyCoinListener>(popup));
            Build.Add<LevelOutOfCoins>(popup);
            return popup;
        });
        Menu("VehicleUpgrade", () => Build.Fill(Build.Add<VehicleUpgradeMenuListener>(Build.Obj("VehicleUpgrade"))).gameObject);
        Menu("LevelLocked", () =>
        {
            GameObject popup = Build.Obj("LevelLocked");
            Build.Add<UILabel>(Build.Obj("Message", popup)).text = "This level is locked";
            Build.Add<NewVehicleUnlockedListner>(popup);
            return popup;
        });
        Menu("IAPResult", () => Build.Fill(Build.Add<IAPResultHandler>(Build.Obj("IAPResult"))).gameObject);
        Menu("NoInternet", () => Build.Add<NoIntenetConnection>(Build.Obj("NoInternet")).gameObject);
        Menu("NewVehicleUnlocked", () => Build.Add<NewVehicleUnlockedListner>(Build.Obj("NewVehicleUnlocked")).gameObject);
        Menu("NewEpisodeUnlocked", () =>
        {
            GameObject popup = Build.Fill(Build.Add<NewEpisodeUnlocked>(Build.Obj("NewEpisodeUnlocked"))).gameObject;
            // The click looks up the popup in the scene when it happens, instead of capturing
            // popup, which is the prefab, then calls LevelUnlockedOk and destroys that open copy.
            Build.Add<InspectorButton>(Build.Obj("Ok", popup), b => b.call = () =>
            {
                NewEpisodeUnlocked open = Object.FindObjectOfType<NewEpisodeUnlocked>();
                open.LevelUnlockedOk();
                Object.Destroy(open.gameObject);
            });
            return popup;
        });
        Menu("LevelEnjoy", () => Build.Add<LevelEnjoyMenuEventListner>(Build.Obj("LevelEnjoy")).gameObject);
        Menu("Loading", () => Build.Fill(Build.Add<LoadingMenuEventListner>(Build.Obj("Loading"))).gameObject);
        // WithImages runs after Fill because the Find calls need the children Fill has created;
        // Find returns null for a missing child, and .gameObject on it then throws.
        Menu("Pause", () => Build.Fill(Build.Add<PauseMenuEventListner>(Build.Obj("Pause")), ("soundSprite", 2), ("touchSprite", 2), ("steerSprite", 2), ("tiltSprite", 2)).WithImages("soundBtn", "touchControl", "steerControl", "tiltControl"));
        Menu("LevelComplete", () => Build.Fill(Build.Add<LevelCompleteMenuLocalize>(Build.Obj("LevelComplete"))).gameObject);
        Menu("LevelCrash", () => Build.Fill(Build.Add<LevelCrashMenuLocalize>(Build.Obj("LevelCrash"))).gameObject);
        Menu("OutOfTime", () => Build.Add<OutOfTimeEventListner>(Build.Obj("OutOfTime")).gameObject);
        Menu("LevelFailUpgradeVehicle", () => Build.Add<LevelFailUpgradeVehicle>(Build.Obj("LevelFailUpgradeVehicle")).gameObject);
    }

    static GameObject Tagged(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    /// <summary>Gives the named children of a menu the UI Image their sprites go to.</summary>
    static GameObject WithImages(this Component menu, params string[] children)
    {
        foreach (string child in children)
            Build.Add<Image>(menu.transform.Find(child).gameObject);
        return menu.gameObject;
    }

    /// <summary>
    /// Builds the menu scene's managers, including the vehicle manager, which gets one detail per
    /// vehicle name.
    /// </summary>
    static void BuildMenusScene()
    {
        GameObject gameManager = Build.Obj("GameManager");
        Build.Add<GameManager>(gameManager);
        Build.Add<Prime31.SocialManager>(gameManager);
        GameObject sound = Build.Obj("SoundManager");
        Build.Add<AudioSource>(sound);
        Build.Fill(Build.Add<SoundManager>(sound));
        Build.Add<GAManager>(Build.Obj("GAManager"));
        Build.Add<AdsManager>(Build.Obj("AdsManager"));
        Build.Add<MenuManager>(Build.Obj("MenuManager"));
        Build.Fill(Build.Add<SubMenusManager>(Build.Obj("SubMenusManager")));
        GameObject vehicles = Tagged(Build.Obj("VehicleManager"), "VehicleManager");
        VehicleManager manager = Build.Add<VehicleManager>(vehicles);
        manager.multiplayerVehicleArray = new VehicleManager.VehicleDetail[VehicleNames.Length];
        // Every vehicle gets the same three upgrade tiers; for example the engine costs 300, 600,
        // then 900.
        for (int i = 0; i < VehicleNames.Length; i++)
            manager.multiplayerVehicleArray[i] = new VehicleManager.VehicleDetail
            {
                name = VehicleNames[i],
                engineUpgradePrice = new[] { 300, 600, 900 },
                handlingUpgradePrice = new[] { 200, 400, 600 },
                brakeUpgradePrice = new[] { 250, 500, 750 },
            };
    }

    static GameObject MainMenu()
    {
        GameObject menu = Build.Obj("MainMenu");
        GameObject settings = Build.Obj("SettingsPanel", menu);
        Build.Fill(Build.Add<LevelSettingsMenuEventListner>(settings), ("soundSprite", 2), ("touchSprite", 2), ("steerSprite", 2), ("tiltSprite", 2))
            .WithImages("soundBtn", "touchControl", "steerControl", "tiltControl");
        Build.Add<UIPlaySound>(settings.transform.Find("soundBtn").gameObject);
        // The settings panel starts hidden until the Settings button shows it.
        settings.SetActive(false);
        // The Play and Shop actions reach their managers through the singleton instances at click
        // time.
        Build.Add<InspectorButton>(Build.Obj("Play", menu), b => b.call = () => SingeltonBase<MenuManager>.Instance.SwitchNextMenu());
        Build.Add<InspectorButton>(Build.Obj("Shop", menu), b => b.call = () => SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.STORE));
        Build.Add<InspectorButton>(Build.Obj("Settings", menu), b => b.show = settings);
        return menu;
    }

    static GameObject LevelSelection()
    {
        GameObject menu = Tagged(Build.Obj("LevelSelection"), "EpisodeMenu");
        LevelSelectionMenuManager manager = Build.Add<LevelSelectionMenuManager>(menu);
        manager.panels = new GameObject[3];
        for (int p = 0; p < manager.panels.Length; p++)
            manager.panels[p] = Build.Obj("Page" + (p + 1), menu);
        Sprite selected = new Sprite { name = "selected" }, unselected = new Sprite { name = "unselected" }, locked = new Sprite { name = "locked" };
        for (int level = 1; level <= UserPrefs.LevelsPerEpisode; level++)
        {
            // Eight levels share a page: levels 1 to 8 go to Page1 and 9 to 16 to Page2, and with
            // three pages LevelsPerEpisode can be at most 24.
            GameObject button = Tagged(Build.Obj(level.ToString(), manager.panels[(level - 1) / 8]), "btnLevel");
            Build.Add<Button>(button);
            LevelSelectionMenuListnerNew listener = Build.Add<LevelSelectionMenuListnerNew>(button);
            listener.buttonImage = Build.Add<Image>(button);
            listener.selectedButtonImage = selected;
            listener.unselectedButtonImage = unselected;
            listener.lockedButtonImage = locked;
            // Fill returns the listener, so its new LevelNumber label is labelled with the level
            // in the same expression.
            Build.Fill(listener).LevelNumber.text = level.ToString();
        }
        Build.Fill(manager);
        GameObject carousel = Tagged(Build.Obj("Carousel", menu), "CarouselMenu");
        // One locked overlay is made for each episode.
        Build.Fill(Build.Add<CarouselEventListenerNew>(carousel), ("episodeLockedOverlays", UserPrefs.EpisodeCount));
        return menu;
    }

    static GameObject VehicleSelection()
    {
        GameObject menu = Tagged(Build.Obj("VehicleSelection"), "VehicleSelectionMenu");
        MultiplayerVehicleMenuManager manager = Build.Add<MultiplayerVehicleMenuManager>(menu);
        manager.platform = Build.Obj("platform", menu);
        Build.Add<RotateCarStand>(Build.Obj("Stand", manager.platform));
        manager.vehicles = new MenuVehicle[VehicleNames.Length];
        manager.stats = new VehicleStats[VehicleNames.Length];
        for (int i = 0; i < VehicleNames.Length; i++)
        {
            GameObject car = Build.Obj("Car" + (i + 1), manager.platform);
            // Each menu car gets seven guards, matching the seven on the derby car prefab.
            Build.Fill(Build.Add<MenuCarsArmorListener>(car), ("guards", 7));
            manager.vehicles[i] = new MenuVehicle { vehicle = car };
            // The stats grow with the index: i = 2, Bulldog, gets a top speed of 60, control of
            // 66, acceleration of 63 and a price of 2000.
            manager.stats[i] = new VehicleStats { name = VehicleNames[i], price = VehiclePrices[i], topspeed = 50 + 5 * i, control = 60 + 3 * i, accel = 55 + 4 * i };
        }
        manager.lockedPanel = Build.Obj("lockedPanel", menu);
        manager.priceLabel = Build.Add<UILabel>(Build.Obj("priceLabel", manager.lockedPanel));
        // Both colliders are blanks made by Fill, and the two armor lists start empty.
        Build.Fill(manager, ("colliders", 2), ("tempArmors", 0), ("menuCarsArmorListener", 0));
        return menu;
    }
}
