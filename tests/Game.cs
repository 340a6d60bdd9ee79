// The tests' start: a fresh player in a folder of its own (PlayerPrefs live in the working folder),
// with the game's static progress put back to a first run, then taps and frames as the player gives them.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static readonly Type[] statics = { typeof(UserPrefs), typeof(Constants), typeof(WheelControllerGenericNew), typeof(UnityAdsHelper), typeof(HUDMenuEventListner), typeof(LevelSelectionMenuListnerNew) };

    public static void Boot(bool keepSaves = false, int seed = 1)
    {
        if (!keepSaves)
        {
            string folder = Path.Combine(Path.GetTempPath(), "derby-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
        }
        foreach (Type t in statics)
            t.TypeInitializer?.Invoke(null, null);
        PlayerHost.Boot(seed);
    }

    public static void Tap(string objectName, string method, string argument = null)
    {
        GameObject target = PlayerHost.Find(objectName);
        Assert.True(target, "no active object " + objectName);
        PlayerHost.Run("tap " + objectName + " " + method + (argument == null ? "" : " " + argument));
    }

    public static void Wait(float seconds) => PlayerHost.Wait(seconds);

    public static GameManager.GameState State => SingeltonBase<GameManager>.Instance.GetCurrentGameState();

    public static T Menu<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
}
