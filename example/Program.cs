// Plays Unity's part for the scripts in src/: the editor's (the two scenes, built in code as their scene
// files would hold them) and the player's (each typed command is a button pressed, or time going by).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds the game's two scenes in code, opens Start and runs one frame so that Start exists, then
// treats each line of standard input as a command and prints the resulting state. Game maps each
// button word to a call on the first matching component of the open scene, and `wait` runs frames
// through Host. AddScenes must come before LoadScene, which refuses an unregistered scene, and a
// scene is only built at the end of a frame.
Game.AddScenes();
SceneManager.LoadScene("Start");
// LoadScene only records the name; this frame ends by building Start, whose scripts first run on
// the next frame.
Host.Frame(Game.FrameTime);
for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Game.Run(line));

public static class Game
{
    public const float FrameTime = 0.02f;

    /// <summary>
    /// Because of `?.`, a press whose component is not in the open scene, such as `milk` on Start,
    /// calls nothing, though Run still advances one frame.
    /// </summary>
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>
    {
        ["start"] = () => Find<StartManager>()?.StartGame(),
        ["milk"] = () => Handle(PutHandleScript.HandleType.Milk)?.CheckMilkBottle(),
        ["plug"] = () => Handle(PutHandleScript.HandleType.Plug)?.CheckMilkBottle(),
        ["logo"] = () => Handle(PutHandleScript.HandleType.Logo)?.CheckMilkBottle(),
        ["pause"] = () => Find<UIManager>()?.PauseGame(),
        ["resume"] = () => Find<UIManager>()?.ReuseGame(),
        ["restart"] = () => Find<UIManager>()?.RestartLevel(),
    };

    /// <summary>Does one command: a button pressed in a frame, or `wait S`, S seconds at 50 frames a second.</summary>
    public static string Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The frame count is S / 0.02 rounded to nearest: for `wait 1`, i runs while below 50 -
        // 0.5, giving 50 frames, and `wait 0.3` gives 15; the half keeps float error from adding
        // or losing a frame. Only the trimmed whole line is looked up for a button, and an unknown
        // command returns before any frame runs, so time does not advance.
        if (words.Length == 2 && words[0] == "wait")
            for (int i = 0; i < float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime - 0.5f; i++) Host.Frame(FrameTime);
        else if (buttons.TryGetValue(command.Trim(), out var press)) { press(); Host.Frame(FrameTime); }
        else return "unknown command: " + command;
        return State();
    }

    static string State()
    {
        var s = FormattableString.Invariant($"t={Time.time:0.00}");
        var ui = Find<UIManager>();
        if (ui == null) return s + " | Start scene";
        // First needs one of the three panels active and names the earliest of game, pause and
        // game-over that is.
        s += $" | {ui.milkAmount.text} | lost {ui.lostSlider.value} | {new[] { ui.gamePanel, ui.pausePanel, ui.gameOverPanel }.First(p => p.activeSelf).name}";
        if (ui.gameOverPanel.activeSelf)
            s += $" | {ui.milkAmount2.text} | image {string.Join(",", Enumerable.Range(0, 12).Where(i => ui.liYunLongImage[i].activeSelf))}";
        foreach (var b in All<MilkBottleScript>())
            s += $" | bottle {b.transform.position}{(b.putMilk ? " milk" : "")}{(b.putPlug ? " plug" : "")}{(b.putLogo ? " logo" : "")}";
        return s;
    }

    /// <summary>
    /// Searches every object of the open scene in creation order, inactive ones included; Find
    /// gives the first match or null.
    /// </summary>
    public static IEnumerable<T> All<T>() => Host.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null);
    public static T Find<T>() => All<T>().FirstOrDefault();
    static PutHandleScript Handle(PutHandleScript.HandleType type) => All<PutHandleScript>().FirstOrDefault(h => h.m_HandleType == type);

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component, new() => Make(name, x, y, z).AddComponent<T>();

    static GameObject Panel(string name, bool active)
    {
        var go = Make(name);
        go.SetActive(active);
        return go;
    }

    static T Trigger<T>(string name, float x, float z) where T : Component, new()
    {
        var t = Add<T>(name, x, 0, z);
        // Collider boxes default to unit size, so a bottle meets this trigger once their centres
        // are less than one unit apart on every axis.
        t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return t;
    }

    public static void AddScenes()
    {
        Host.Scenes["Start"] = () => Add<StartManager>("StartButton");
        Host.Scenes["Main"] = BuildMain;
    }

    /// <summary>Three belts along x, 10 apart in z: each with its handle over x = 10, its spill trigger at
    /// x = 16 and its portal (or, on the last, the launcher) at x = 18.</summary>
    static void BuildMain()
    {
        Make("Main Camera", 10, 10, -40).tag = "MainCamera";

        var ui = Add<UIManager>("UI");
        var save = ui.gameObject.AddComponent<HighestScoreSave>();
        ui.m_BestScore = save.m_BestScore = Add<BestScore>("BestScore");
        ui.gamePanel = Panel("gamePanel", true);
        ui.pausePanel = Panel("pausePanel", false);
        ui.gameOverPanel = Panel("gameOverPanel", false);
        ui.milkAmount = Add<Text>("milkAmount");
        ui.milkAmount.text = "制作牛奶：0";
        ui.milkAmount1 = Add<Text>("milkAmount1");
        ui.milkAmount2 = Add<Text>("milkAmount2");
        ui.lostSlider = Add<Slider>("lostSlider");
        for (int i = 0; i < 12; i++) ui.liYunLongImage[i] = Panel("liYunLongImage" + i, false);

        var gm = Add<GameManager>("GameManager");
        gm.m_UIManager = ui;
        var bottle = Make("MilkBottle");
        // Taken out of the scene list, so the prefab itself is never updated, triggered or counted
        // as a bottle; copies made with Instantiate join the scene.
        Host.Objects.Remove(bottle);
        bottle.tag = "MilkBottle";
        bottle.AddComponent<MilkBottleScript>();
        bottle.AddComponent<Animator>();
        var body = bottle.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        bottle.AddComponent<CapsuleCollider>();
        bottle.AddComponent<BoxCollider>().enabled = false;
        gm.milkBottlePrefab = bottle;
        gm.initialTrans = Make("initialTrans").transform;
        gm.milkTrackMaterial = new Material();
        gm.plugTrackMaterial = new Material();
        gm.logoTrackMaterial = new Material();

        for (int k = 0; k < 3; k++)
        {
            var type = (PutHandleScript.HandleType)k;
            float z = -10 * k;
            // k cast to HandleType gives belts at z = 0, -10 and -20; the portal flags below take
            // 0 and 1 as the Milk and Plug belts.
            var handle = Add<PutHandleScript>(type + "Handle", 10, 3, z);
            handle.m_HandleType = type;
            handle.m_GameManager = gm;
            handle.checkStart = Make("checkStart", 10, 2, z).transform;
            var clip = handle.gameObject.AddComponent<Animation>();
            clip.length = 0.5f;
            // When the 0.5 s clip ends, ResetIsWorking is sent to the handle's object.
            clip.endEvent = "ResetIsWorking";
            handle.buttonAnimation = Add<Animation>("button", 10, 4, z);
            Add<LookAtCamera>("label", 10, 5, z);
            var spill = Trigger<SpillTrigger>("spill", 16, z);
            spill.m_GameManager = gm;
            spill.m_HandleType = type;
            if (k == 2) { Trigger<LaunchTrigger>("launcher", 18, z).m_GameManager = gm; continue; }
            var portal = Trigger<PortalScript>("portal", 18, z);
            portal.m_GameManager = gm;
            // Leads to x = 0 on the next belt: from k = 0, the portal at (18, 0, 0) sends a bottle
            // to (0, 0, -10).
            portal.destination = Make("beltStart", 0, 0, z - 10).transform;
            portal.milk2Plug = k == 0;
            portal.plug2Logo = k == 1;
        }

        Add<UVOffsetMove>("background").m_Material = new Material();
    }
}
