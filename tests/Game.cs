// The tests' start: a fresh player in a folder of its own (PlayerPrefs live in the working folder),
// with the game's static progress put back to a first run, then taps and frames as the player gives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
        RestoreStatics();
        Host.ThrowExceptions = true;
        PlayerHost.Boot(seed);
    }

    static List<(FieldInfo field, object value)> firstValues;

    /// <summary>Puts the static fields of the game's classes back to their values at the first start.</summary>
    static void RestoreStatics()
    {
        const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        if (firstValues == null)
        {
            firstValues = new List<(FieldInfo, object)>();
            foreach (Type t in statics)
                foreach (FieldInfo f in t.GetFields(all))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        firstValues.Add((f, Copy(f.GetValue(null))));
        }
        foreach (var (field, value) in firstValues)
            field.SetValue(null, Copy(value));
    }

    static object Copy(object value) => value is Array a ? a.Clone() : value is WheelControllerGenericNew.Status ? new WheelControllerGenericNew.Status() : value;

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

static class Play
{
    /// <summary>From the main menu through level selection and the vehicle menu into a level, past its countdown.</summary>
    public static void Level(int level)
    {
        if (UserPrefs.unlockLevelsArrays[0] < level)
            UserPrefs.unlockLevelsArrays[0] = level;
        Game.Tap("Play", "OnClick");
        Game.Tap(level.ToString(), "OnClick");
        Game.Tap("VehicleSelection", "Play");
        Game.Wait(1.5f);
        if (level < 3)
            Game.Tap("HUD", "OnClickSkipTutorial2");
        Game.Wait(4.5f);
    }

    /// <summary>From the main menu through level 1's button to the vehicle menu.</summary>
    public static MultiplayerVehicleMenuManager VehicleMenu()
    {
        Game.Tap("Play", "OnClick");
        Game.Tap("1", "OnClick");
        return Game.Menu<MultiplayerVehicleMenuManager>();
    }

    /// <summary>A fresh start into level 4, the player out of his car once he has boarded it.</summary>
    public static void OnFoot()
    {
        Game.Boot();
        Level(4);
        Game.Wait(3);
        Game.Tap("HUD", "ToggleSitButton");
        Game.Wait(2.5f);
    }

    /// <summary>Every enemy takes a deadly hit; the level's end follows a second later.</summary>
    public static void DefeatEnemies()
    {
        foreach (CarDerby2017.PersonStatus enemy in Manager.personAccounts.enemies)
            enemy.personController.TakeDamage(1000);
        Game.Wait(1.2f);
    }

    public static CarDerby2017.ManagerOperations Manager => CarDerby2017.ManagerOperations.instance;

    public static CarDerby2017.PersonController Player => Manager.personAccounts.player;
}
