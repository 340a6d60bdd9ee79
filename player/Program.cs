// The start: plays the Unity player's part. It registers the scenes and prefabs, loads "MenusScene",
// then runs one command a line from standard input (see the README) until it ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CarDerby2017;
using UnityEngine;

/// <summary>
/// Drives the game from a text script: each command changes input or steps the game through
/// Host.Step, and "show" prints what is running at that moment.
/// </summary>
public static class PlayerHost
{
    /// <summary>
    /// One frame at 60 frames a second; Wait and the commands that step a frame advance time in
    /// steps of this size.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>Starts the game as the player does: registers everything and loads MenusScene.</summary>
    public static void Boot(int seed = 1)
    {
        // The host and the touch input are cleared before Random is seeded and the scenes are
        // registered, so every draw made while the menu scene loads comes after InitState.
        Host.Reset();
        CnInputManager.Clear();
        UnityEngine.Random.InitState(seed);
        Menus.Register();
        Levels.Register();
        Application.LoadLevel("MenusScene");
        Host.Step(FrameTime);
    }

    public static void Wait(float seconds)
    {
        // Steps whole frames and rounds a part frame up: "wait 0.02" runs 2 frames (t 0 and 0.0167
        // are below 0.0199), and "wait 0" runs none. The 1e-4 margin stops the float sum just
        // short of 1 from adding a 61st frame to "wait 1".
        for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
            Host.Step(FrameTime);
    }

    /// <summary>The newest active object of that name (a copy's "(Clone)" may be left out).</summary>
    public static GameObject Find(string name)
    {
        // Every active GameObject has a Transform, so this searches them all. It takes the last
        // match FindObjectsOfType returns and gives null when none match.
        return UnityEngine.Object.FindObjectsOfType<Transform>().LastOrDefault(t => t.name == name || t.name == name + "(Clone)")?.gameObject;
    }

    static List<GameObject> RootList()
    {
        // Only top-level objects, which is where Show looks for open menus.
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).ToList();
    }

    /// <summary>Runs one command; returns what it prints.</summary>
    public static string Run(string line)
    {
        // Repeated spaces are dropped, and blank lines and lines starting with # print nothing, so
        // scripts can hold comments.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return "";
        switch (words[0])
        {
            case "tap":
                // A tap needs both an object and a method. "tap Play" has no method, so it prints
                // "no active object Play".
                GameObject target = words.Length > 2 ? Find(words[1]) : null;
                if (!target)
                    return "no active object " + (words.Length > 1 ? words[1] : "") + "\n";
                // The optional fourth word is the one string argument. One frame then runs so the
                // tap takes effect before the next command.
                target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                Host.Step(FrameTime);
                return "";
            case "wait":
                // InvariantCulture makes "0.5" parse the same in every locale.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return "";
            case "key":
                // The key name is not case-sensitive. "down" presses it and any other word
                // releases it. No frame is stepped until a later wait, tap or button.
                Input.SetKey(Enum.Parse<KeyCode>(words[1], true), words[2] == "down");
                return "";
            case "tilt":
                // Only the x axis of the tilt is set.
                Input.SetAcceleration(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0, 0));
                return "";
            case "axis":
                CnInputManager.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                return "";
            case "button":
                CnInputManager.PressButton(words[1]);
                Host.Step(FrameTime);
                return "";
            case "show":
                return Show();
            default:
                return "unknown command " + words[0] + "\n";
        }
    }

    public static string Show()
    {
        var s = new StringBuilder();
        GameManager gm = SingeltonBase<GameManager>.Instance;
        s.AppendFormat("state {0} (previous {1}) coins {2} level {3} episode {4} vehicle {5}\n",
            gm.GetCurrentGameState(), gm.GetPreviousGameState(), UserPrefs.totalCoins, UserPrefs.currentLevel, UserPrefs.currentEpisode, UserPrefs.currentVehicle);
        // "(Clone)" is stripped before matching, so an instantiated menu is listed under its
        // registered name.
        var menus = RootList().Select(r => r.name.Replace("(Clone)", "")).Where(Menus.Names.Contains);
        s.AppendLine("menus: " + string.Join(", ", menus));
        ManagerOperations mo = ManagerOperations.instance;
        if (mo && mo.carAccounts.cars != null)
        {
            for (int i = 0; i < mo.carAccounts.cars.Length; i++)
            {
                CarStatus car = mo.carAccounts.cars[i];
                // Wrecked cars print health 0, armour 0 and no mode. Health is rounded to a whole
                // number (87.6 shows 88) and armour to two decimals.
                if (car == null)
                    continue;
                bool alive = car.IsAlive();
                s.AppendFormat("car {0}: {1} health {2:0} armour {3:0.00} driver {4}{5}\n", i, alive ? "alive" : "wrecked",
                    alive ? car.carHealth.currHealth : 0, alive ? car.carHealth.GetArmorRatio() : 0,
                    car.occupied && car.occupyingPersonStatus ? car.occupyingPersonStatus.name.Replace("(Clone)", "") : "none",
                    alive ? " mode " + car.carController.carAIMode + " at " + car.carController.transform.position : "");
            }
            // Fighters are listed only when ManagerOperations is present and has a car list.
            foreach (PersonController p in UnityEngine.Object.FindObjectsOfType<PersonController>())
                s.AppendFormat("fighter {0}: {1} mode {2} health {3:0} at {4}\n", p.name.Replace("(Clone)", ""), p.isPlayer ? "player" : "enemy",
                    p.personMode, p.currHealth, p.transform.position);
        }
        return s.ToString();
    }
}

public static class Program
{
    /// <summary>An argument names a scene to load once the menus have started (the demo arena, say).</summary>
    public static void Main(string[] args)
    {
        PlayerHost.Boot();
        if (args.Length > 0)
            Application.LoadLevel(args[0]);
        string line;
        // Commands run until standard input ends, each one's output written as it finishes.
        while ((line = Console.ReadLine()) != null)
            Console.Write(PlayerHost.Run(line));
        // Prefs are written once, after the last command.
        PlayerPrefs.Save();
    }
}
