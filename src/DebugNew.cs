using UnityEngine;

/// <summary>
/// The game's own log, written through Debug.
/// </summary>
public static class DebugNew
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
}
