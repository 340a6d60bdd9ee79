/// <summary>
/// Values shared by the menus, the HUD and the levels.
/// </summary>
public static class Constants
{
	public enum GAME_MODE { PARKING, DERBY }

	public static GAME_MODE GameMode = GAME_MODE.DERBY;

	/// <summary>
	/// The scene of each of the 20 levels: 1 Wirepool_01, 2 Derby Arena, 3 Whirlpool Scene.
	/// </summary>
	public static int[] levelScene = { 2, 1, 3, 2, 1, 3, 2, 1, 3, 2, 1, 3, 2, 1, 3, 2, 1, 3, 2, 1 };

	/// <summary>
	/// Coins for a won level; the level-complete panel pays index 2.
	/// </summary>
	public static int[] LEVELCOMPLETEREWARD = { 500, 750, 1000 };

	// Health in percent, written by the HUD.
	public static float curHealth = 100f;
	public static float curPlayerHealth = 100f;

	public static string POPUP_MESSAGE = string.Empty;
	public static bool isUnlock;

	public static string xp = " XP";
	public static string msgBeltError = "Fasten your seat belt!";
	public static string msgBeltCor = "Seat belt fastened";
	public static string msgIndiError = "Wrong indicator!";
	public static string msgnoIndiError = "Use the indicator!";
	public static string msgIndiCor = "Indicator used";
	public static string msgNoCrossingError = "No crossing here!";
	public static string msgSignalError = "You jumped the signal!";
	public static string msgSignalCor = "Signal obeyed";
	public static string msgSpeedError = "Too fast!";
	public static string msgCollision = "Collision!";
	public static int beltXP = 10;
	public static int indiXP = 10;
	public static int nocrossingXP = 15;
	public static int signalXP = 20;
	public static int speedXP = 10;
	public static int collisionXP = 5;
}
