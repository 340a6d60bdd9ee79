/*
 * Holds the player's progress and settings as static fields, and each field's initializer is its
 * first-run value. Load overwrites the fields from PlayerPrefs, and Save writes them back under
 * keys named after the fields. Numbers go through SetInt or SetFloat and flags are stored as 1 or
 * 0. Each array is stored as one comma-joined string, which LoadArray splits and parses into a
 * copy of the current array. Load takes each field's present value as its default, so it has to
 * run before anything changes the fields.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's progress and settings, loaded at start and written by Save through PlayerPrefs
/// (an array as one key). A first run starts on level 1 of episode 1 with vehicle 1, sound and
/// music on.
/// </summary>
public static class UserPrefs
{
	/// <summary>
	/// These counts size the arrays below: unlockLevelsArrays and episodeUnlockArray get 3 entries,
	/// the two star arrays get 20, vehicleUnlockArray gets 8 and unlockedCarUpgrades gets 8 × 7 =
	/// 56.
	/// </summary>
	public const int EpisodeCount = 3;
	public const int LevelsPerEpisode = 20;
	public const int VehicleCount = 8;

	public static int currentLevel = 1;
	public static int currentEpisode = 1;
	public static int currentVehicle = 1;
	public static int currentFontEpisode;
	public static int unlockedEpisodeNumber = 1;
	/// <summary>
	/// Control scheme: 0 steering wheel, 1 tilt, 2 touch buttons.
	/// </summary>
	public static int accelerometerFactor = 2;
	public static int adCounter;
	public static int mistakes;
	public static int totalCoins;
	public static int LEVELCOMPLETE_TotalCoins;
	public static int timeBonus;
	public static int LastLevelEp1 = 1;
	public static int LastLevelEp2 = 1;
	/// <summary>
	/// Graphics: 0 high, 1 medium, 2 low.
	/// </summary>
	public static int resolution;
	public static float playerhealth = 100f;
	public static PlayerType playerType = PlayerType.CATMAN;
	/// <summary>
	/// The highest unlocked level of each episode.
	/// </summary>
	public static int[] unlockLevelsArrays = NewArray(EpisodeCount, 1);
	public static int[] starsAgainstLevel = new int[LevelsPerEpisode];
	public static int[] starsAgainstLevel1 = new int[LevelsPerEpisode];
	/// <summary>
	/// Seven armour upgrades per vehicle.
	/// </summary>
	public static bool[] unlockedCarUpgrades = new bool[VehicleCount * 7];
	public static bool[] vehicleUnlockArray = FirstOnly(VehicleCount);
	public static bool[] episodeUnlockArray = FirstOnly(EpisodeCount);
	public static bool isSound = true;
	public static bool isMusic = true;
	/// <summary>
	/// Save does not write isAudioDisabled, isloading, isMultiplayerMode or isMainMenu, so every
	/// run starts them at these values.
	/// </summary>
	public static bool isAudioDisabled;
	public static bool isloading;
	public static bool isIgnoreAds;
	public static bool isMultiplayerMode;
	public static bool isMainMenu = true;
	public static bool isTutorialShown;
	public static bool isNewEpisodeUnlocked;
	public static bool RateUsNeverClicked;

	static int[] NewArray(int length, int value)
	{
		return Enumerable.Repeat(value, length).ToArray();
	}

	/// <summary>
	/// The length must be at least 1 because index 0 is set, and both callers pass a positive
	/// constant.
	/// </summary>
	static bool[] FirstOnly(int length)
	{
		bool[] values = new bool[length];
		values[0] = true;
		return values;
	}

	public static void Save()
	{
		PlayerPrefs.SetInt("currentLevel", currentLevel);
		PlayerPrefs.SetInt("currentEpisode", currentEpisode);
		PlayerPrefs.SetInt("currentVehicle", currentVehicle);
		PlayerPrefs.SetInt("currentFontEpisode", currentFontEpisode);
		PlayerPrefs.SetInt("unlockedEpisodeNumber", unlockedEpisodeNumber);
		PlayerPrefs.SetInt("accelerometerFactor", accelerometerFactor);
		PlayerPrefs.SetInt("adCounter", adCounter);
		PlayerPrefs.SetInt("mistakes", mistakes);
		PlayerPrefs.SetInt("totalCoins", totalCoins);
		PlayerPrefs.SetInt("LEVELCOMPLETE_TotalCoins", LEVELCOMPLETE_TotalCoins);
		PlayerPrefs.SetInt("timeBonus", timeBonus);
		PlayerPrefs.SetInt("LastLevelEp1", LastLevelEp1);
		PlayerPrefs.SetInt("LastLevelEp2", LastLevelEp2);
		PlayerPrefs.SetInt("resolution", resolution);
		PlayerPrefs.SetFloat("playerhealth", playerhealth);
		PlayerPrefs.SetInt("playerType", (int)playerType);
		// An int array is joined as decimal text; for example, the first-run unlockLevelsArrays is
		// stored as "1,1,1".
		PlayerPrefs.SetString("unlockLevelsArrays", string.Join(",", unlockLevelsArrays));
		PlayerPrefs.SetString("starsAgainstLevel", string.Join(",", starsAgainstLevel));
		PlayerPrefs.SetString("starsAgainstLevel1", string.Join(",", starsAgainstLevel1));
		// A bool array joins as "True" and "False", which bool.Parse in Load reads back; for
		// example, a first-run vehicleUnlockArray is stored as
		// "True,False,False,False,False,False,False,False".
		PlayerPrefs.SetString("unlockedCarUpgrades", string.Join(",", unlockedCarUpgrades));
		PlayerPrefs.SetString("vehicleUnlockArray", string.Join(",", vehicleUnlockArray));
		PlayerPrefs.SetString("episodeUnlockArray", string.Join(",", episodeUnlockArray));
		// Load reads back any stored value other than 1 as false.
		PlayerPrefs.SetInt("isSound", isSound ? 1 : 0);
		PlayerPrefs.SetInt("isMusic", isMusic ? 1 : 0);
		PlayerPrefs.SetInt("isIgnoreAds", isIgnoreAds ? 1 : 0);
		PlayerPrefs.SetInt("isTutorialShown", isTutorialShown ? 1 : 0);
		PlayerPrefs.SetInt("isNewEpisodeUnlocked", isNewEpisodeUnlocked ? 1 : 0);
		PlayerPrefs.SetInt("RateUsNeverClicked", RateUsNeverClicked ? 1 : 0);
		// PlayerPrefs.Save writes the set keys to disk now instead of waiting for the application
		// to quit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads what Save wrote; a key never saved keeps its first-run value.
	/// </summary>
	public static void Load()
	{
		currentLevel = PlayerPrefs.GetInt("currentLevel", currentLevel);
		currentEpisode = PlayerPrefs.GetInt("currentEpisode", currentEpisode);
		currentVehicle = PlayerPrefs.GetInt("currentVehicle", currentVehicle);
		currentFontEpisode = PlayerPrefs.GetInt("currentFontEpisode", currentFontEpisode);
		unlockedEpisodeNumber = PlayerPrefs.GetInt("unlockedEpisodeNumber", unlockedEpisodeNumber);
		accelerometerFactor = PlayerPrefs.GetInt("accelerometerFactor", accelerometerFactor);
		adCounter = PlayerPrefs.GetInt("adCounter", adCounter);
		mistakes = PlayerPrefs.GetInt("mistakes", mistakes);
		totalCoins = PlayerPrefs.GetInt("totalCoins", totalCoins);
		LEVELCOMPLETE_TotalCoins = PlayerPrefs.GetInt("LEVELCOMPLETE_TotalCoins", LEVELCOMPLETE_TotalCoins);
		timeBonus = PlayerPrefs.GetInt("timeBonus", timeBonus);
		LastLevelEp1 = PlayerPrefs.GetInt("LastLevelEp1", LastLevelEp1);
		LastLevelEp2 = PlayerPrefs.GetInt("LastLevelEp2", LastLevelEp2);
		resolution = PlayerPrefs.GetInt("resolution", resolution);
		playerhealth = PlayerPrefs.GetFloat("playerhealth", playerhealth);
		// playerType is stored as its int value, so reordering the PlayerType enum changes what a
		// saved value loads as.
		playerType = (PlayerType)PlayerPrefs.GetInt("playerType", (int)playerType);
		// When its key exists, each array field is replaced by a new array, so a reference to the
		// old array held elsewhere keeps the pre-load values.
		unlockLevelsArrays = LoadArray("unlockLevelsArrays", unlockLevelsArrays, int.Parse);
		starsAgainstLevel = LoadArray("starsAgainstLevel", starsAgainstLevel, int.Parse);
		starsAgainstLevel1 = LoadArray("starsAgainstLevel1", starsAgainstLevel1, int.Parse);
		unlockedCarUpgrades = LoadArray("unlockedCarUpgrades", unlockedCarUpgrades, bool.Parse);
		vehicleUnlockArray = LoadArray("vehicleUnlockArray", vehicleUnlockArray, bool.Parse);
		episodeUnlockArray = LoadArray("episodeUnlockArray", episodeUnlockArray, bool.Parse);
		isSound = PlayerPrefs.GetInt("isSound", isSound ? 1 : 0) == 1;
		isMusic = PlayerPrefs.GetInt("isMusic", isMusic ? 1 : 0) == 1;
		isIgnoreAds = PlayerPrefs.GetInt("isIgnoreAds", isIgnoreAds ? 1 : 0) == 1;
		isTutorialShown = PlayerPrefs.GetInt("isTutorialShown", isTutorialShown ? 1 : 0) == 1;
		isNewEpisodeUnlocked = PlayerPrefs.GetInt("isNewEpisodeUnlocked", isNewEpisodeUnlocked ? 1 : 0) == 1;
		RateUsNeverClicked = PlayerPrefs.GetInt("RateUsNeverClicked", RateUsNeverClicked ? 1 : 0) == 1;
	}

	/// <summary>
	/// If the key was never saved, the current array is returned as it is. Otherwise the saved text
	/// is parsed into a clone, so entries past the end of the saved text keep their current values
	/// and saved entries past the array's length are dropped. For example, saved "3,5" with current
	/// {1,1,1} gives {3,5,1}. A part that parse rejects throws, which ends Load at that field.
	/// </summary>
	static T[] LoadArray<T>(string key, T[] current, Func<string, T> parse)
	{
		if (!PlayerPrefs.HasKey(key))
			return current;
		string[] parts = PlayerPrefs.GetString(key).Split(',');
		T[] values = (T[])current.Clone();
		for (int i = 0; i < parts.Length && i < values.Length; i++)
			values[i] = parse(parts[i]);
		return values;
	}
}
