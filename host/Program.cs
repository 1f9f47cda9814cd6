// Console host: does Unity's part for TruckMania. It builds the menu (1) and gameplay (2) scenes in code,
// runs the scripts' lifecycle and frames, takes a player's taps and keys from standard input and prints what the game shows.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static state shared by every method: Scene and Script name the loaded scene and its main script,
/// Inapp the menu's in-app holder, and seen counts the Application.Log entries already printed.
/// </summary>
public static class Program
{
    /// <summary>
    /// 1/64 is exact in binary, so Time.time steps without rounding: a one-second wait is exactly
    /// 64 frames, and an Invoke due one second ahead fires on the 64th.
    /// </summary>
    public const float FrameTime = 1f / 64;
    public static int Scene;
    public static MonoBehaviour Script;
    public static InappPurchases Inapp;
    static int seen;

    static void Main()
    {
        Load(1);
        Console.WriteLine(State());
        // The loop stops at the end of input, or once a command has logged quit, before another
        // line is read.
        for (string line; !Application.Log.Contains("quit") && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line) ? State() : "unknown command: " + line);
        }
    }

    public static void Load(int scene)
    {
        // Old objects and pending Invokes are dropped, while PlayerPrefs, AudioListener.pause,
        // Time.time and the scripts' static fields carry over, so values such as
        // MainMenuManager.CurrentLevel reach gameplay.
        GameObject.Live.Clear();
        MonoBehaviour.Invoked.Clear();
        Scene = scene;
        Script = scene == 1 ? Menu() : Gameplay();
        // A snapshot: objects created later by OnEnable or Start get neither message, and every
        // OnEnable runs before any Start.
        var built = GameObject.Live.ToList();
        built.ForEach(o => o.SendMessage("OnEnable"));
        // Checked at each object's turn, as in Unity: a Start that switches others off keeps theirs from running.
        foreach (var started in built.Where(o => o.activeInHierarchy))
        {
            started.SendMessage("Start");
        }
    }

    public static MainMenuManager Menu()
    {
        new GameObject("SoundManager").AddComponent<AudioSource>();
        var menu = new GameObject("MainMenu").AddComponent<MainMenuManager>();
        menu.MenuPanel = Enumerable.Range(0, 6).Select(i => new GameObject("Panel" + i)).ToArray();
        menu.LevelSelectionpanel = new GameObject("LevelSelection");
        // Buttons are made as children in order, so child i of LevelSelection is level i + 1;
        // State counts the interactable ones.
        for (int i = 1; i <= 20; i++)
        {
            Child("Level" + i, menu.LevelSelectionpanel).AddComponent<Button>();
        }
        menu.Sound1 = new GameObject("Sound");
        menu.Sound1.AddComponent<Image>();
        menu.Sounds = new[] { new Sprite(), new Sprite() };
        menu.Button = new AudioClip { name = "Button" };
        Inapp = new GameObject("Inapp").AddComponent<InappPurchases>();
        Inapp.inapp = new[] { new GameObject("RemoveAds"), new GameObject("UnlockAllLevels") };
        // Inapp is looked up as a non-public instance field of MainMenuManager, so it is set by
        // reflection.
        typeof(MainMenuManager).GetField("Inapp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu, Inapp);
        return menu;
    }

    public static PlayerManager Gameplay()
    {
        var truck = new GameObject("Truck") { tag = "MainTruck" };
        var player = truck.AddComponent<PlayerManager>();
        Child("Body", truck).AddComponent<Collider>();
        // Spawn points sit at x = 100, 200 ... and trailers at z = 100, 200 ..., so a printed
        // position shows the index used: SpawnPoints[1] is at (200, 0, 0).
        player.SpawnPoints = Enumerable.Range(1, 10).Select(i => At("SpawnPoint" + i, 100 * i, 0).transform).ToArray();
        player.DummyTrailer = Enumerable.Range(1, 10).Select(i => At("Trailer" + i, 0, 100 * i)).ToArray();
        player.EndPoint = Enumerable.Range(1, 10).Select(i => new GameObject("EndPoint" + i) { tag = "EndPoint" }).ToArray();
        foreach (var end in player.EndPoint)
        {
            end.AddComponent<BoxCollider>();
            Child("Trigger", end).AddComponent<MissionCompleted>();
        }
        player.MapTarget = At("MapTarget", 0, 100).transform;
        player.ObjForTruckActivation = new GameObject("TruckActivation");
        player.ObjForTruckActivation.AddComponent<TruckManager>();
        new GameObject("StartApp").AddComponent<StartAppBackPlugin>();
        return player;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject At(string name, float x, float z)
    {
        var place = new GameObject(name);
        place.transform.position = new Vector3(x, 0, z);
        return place;
    }

    public static void Frame()
    {
        Time.time += FrameTime;
        // The list is fixed before any Update runs, so one Update switching another object off
        // does not stop that object's Update in this frame.
        GameObject.Live.Where(o => o.activeInHierarchy).ToList().ForEach(o => o.SendMessage("Update"));
        MonoBehaviour.RunDue();
        // A LoadScene asked for in an Update or an Invoke takes effect only here, after all of
        // this frame's calls.
        if (SceneManager.Loading > 0)
        {
            Load(SceneManager.Loading);
            SceneManager.Loading = 0;
        }
    }

    // Runs one command; false when it is unknown.
    public static bool Run(string line)
    {
        // Two empty words are appended so word[0] and word[1] always exist; an empty line gives ""
        // and "".
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "", "" }).ToArray();
        bool number = int.TryParse(word[1], out int n);
        // DeclaredOnly limits taps to the script's own public methods, so inherited ones such as
        // Invoke cannot be called; the name match is case-sensitive.
        var tap = Script.GetType().GetMethod(word[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
        int taken = tap?.GetParameters().Length ?? -1;
        // A parameterless method takes no argument and a one-parameter method an integer:
        // "LevelSelection 3" calls LevelSelection(3), while "PlayClick 3" matches neither and
        // falls through to the words below.
        if (taken == 0 && word[1] == "" || taken == 1 && number)
        {
            tap.Invoke(Script, taken == 0 ? null : new object[] { n });
            Frame();
        }
        else if (word[0] == "escape")
        {
            // The key is down for one frame and up for the next, since each flag is seen for just
            // one frame.
            Input.Down.Add(KeyCode.Escape);
            Frame();
            Input.Down.Clear();
            Input.Up.Add(KeyCode.Escape);
            Frame();
            Input.Up.Clear();
        }
        else if (word[0] == "wait" && number)
        {
            // "wait 1" runs 64 frames; zero or a negative number runs none.
            for (int i = 0; i < n / FrameTime; i++)
            {
                Frame();
            }
        }
        else if (word[0] == "enter" && Script is PlayerManager player && word[1] != "")
        {
            // GetComponent<Collider> also finds BoxColliders; if no collider's root has the tag, a
            // new tagged object with a collider is made and stays until the next Load.
            var other = GameObject.Live.Select(o => o.GetComponent<Collider>()).FirstOrDefault(c => c != null && c.transform.root.tag == word[1])
                ?? new GameObject(word[1]) { tag = word[1] }.AddComponent<Collider>();
            // Only the first end point with activeSelf is told; where none is active the message
            // goes nowhere, though a frame still runs.
            player.EndPoint.FirstOrDefault(e => e.activeSelf)?.transform.GetChild(0).gameObject.SendMessage("OnTriggerEnter", other);
            Frame();
        }
        else if (word[0] == "scene" && (n == 1 || n == 2))
        {
            Load(n);
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Uses activeSelf, so panels 0 and 4 on give "0,4" even if a parent is inactive.
    /// </summary>
    public static string OpenPanels(MainMenuManager menu) => string.Join(",", Enumerable.Range(0, menu.MenuPanel.Length).Where(i => menu.MenuPanel[i].activeSelf));

    public static string State()
    {
        string state = "scene " + Scene;
        if (Script is MainMenuManager menu)
        {
            state += " | panels " + OpenPanels(menu)
                + " | levels unlocked " + Enumerable.Range(0, menu.LevelSelectionpanel.transform.childCount).Count(i => menu.LevelSelectionpanel.transform.GetChild(i).GetComponent<Button>().interactable)
                + " | sound " + (AudioListener.pause ? "off" : "on")
                + " | in-app " + string.Join(",", Inapp.inapp.Where(b => b.activeSelf).Select(b => b.name));
        }
        else if (Script is PlayerManager player)
        {
            state += " | level " + MainMenuManager.CurrentLevel
                + " | end point " + Array.FindIndex(player.EndPoint, e => e.activeSelf)
                + " | trailer " + Array.FindIndex(player.DummyTrailer, t => t.activeSelf)
                + " | player " + player.transform.position + " | map target " + player.MapTarget.position
                + " | mission complete " + PlayerManager.IsMissionComplete;
        }
        // Only entries added since the last State are printed, so each appears once.
        state += " | LevelsCompleted " + PlayerPrefs.GetInt("LevelsCompleted") + " | " + string.Join(", ", Application.Log.Skip(seen));
        seen = Application.Log.Count;
        return state;
    }
}
