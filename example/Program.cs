/*
 * Start registers Scene0 and Scene1 as SceneManager's builders and runs one frame so the queued
 * load of scene 0 takes place; Main then prints Screen once and hands each nonblank line to Run.
 * Run maps a command to Input.Press, a SendMessage on an active object or a frame count, and a bad
 * command returns usage text without running a frame. Part records each UI Text and Image in
 * panelParts, which Screen reads to list the parts of every active panel beside the music, hook,
 * camera and cake state; in scene 1 Screen reports only the camera, its sounds and the Perfect
 * sprite.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: lays out scenes 0 and 1 as the Unity scenes hold them, loads scene 0, then turns each typed line into
// a click, a key or a button press, runs the frames due and prints what the screen shows.
public static class Program
{
    /// <summary>
    /// Filled only by Part, in creation order, and emptied at the start of each Scene0 build;
    /// Screen treats any part that is not Text as Image, so only those two types may go in.
    /// </summary>
    static readonly List<(GameObject panel, Component part)> panelParts = new List<(GameObject, Component)>();

    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim() != "") Console.WriteLine(Run(line));
    }

    public static void Start()
    {
        SceneManager.builders[0] = Scene0;
        SceneManager.builders[1] = Scene1;
        SceneManager.LoadScene(0);
        // LoadScene only queues the index; this frame performs the load at its end, building scene
        // 0 and sending Awake and OnEnable, while Start and the first Update wait for the frame
        // the first command runs.
        Engine.Frame();
    }

    // click | key Escape | key W | send OBJECT METHOD [ARG] | wait SECONDS
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every command but wait advances exactly one frame, and a key pressed through Input.Press
        // is seen by GetKeyDown during that frame only.
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "click": Input.Press(KeyCode.Mouse0); break;
                // An unknown key name makes Enum.Parse throw ArgumentException and a missing word
                // gives IndexOutOfRangeException; the catch below turns both into the usage text.
                case "key": Input.Press(Enum.Parse<KeyCode>(words[1])); break;
                case "send":
                    var target = GameObject.Find(words[1]);
                    // Find skips objects inside an inactive hierarchy, so a hidden panel gives
                    // this message, and no frame runs.
                    if (target == null) return "no open object " + words[1];
                    target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                    break;
                // Seconds become whole frames of Engine.frameTime, at least one: wait 1 gives 50
                // frames, wait 0.3 gives 15, and wait 0 or a negative time still runs 1.
                case "wait": frames = Math.Max(1, (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.frameTime)); break;
                default: throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            return "type: click | key Escape | key W | send OBJECT METHOD [ARG] | wait SECONDS";
        }
        for (int i = 0; i < frames; i++) Engine.Frame();
        return Screen();
    }

    public static string Screen()
    {
        static string F(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);
        int scene = SceneManager.GetActiveScene().buildIndex;
        var lines = new List<string> { $"scene {scene}, time {F(Time.time)}" };
        if (scene == 1)
        {
            var camera = GameObject.Find("Main Camera");
            // Scene1 gives this camera two AudioSources, so the list holds their indices 0 and 1
            // in component order, and it is empty when neither plays.
            var sounds = camera.GetComponent<Camera>().GetComponents<AudioSource>();
            lines.Add($"camera y {F(camera.transform.position.y)} size {F(camera.GetComponent<Camera>().orthographicSize)}, sounds playing: "
                + string.Join(" ", Enumerable.Range(0, sounds.Length).Where(i => sounds[i].isPlaying)));
            lines.Add("perfect alpha " + F(GameObject.Find("Perfect").GetComponent<SpriteRenderer>().color.a));
            return string.Join("\n", lines);
        }
        // Panels come in first-recorded order and only while active in the hierarchy, so
        // SetActive(false) drops a panel from the report; an Image with no sprite shows just its
        // name.
        foreach (var panel in panelParts.Select(p => p.panel).Distinct().Where(p => p.activeInHierarchy))
            lines.Add(panel.name + ": " + string.Join(", ", panelParts.Where(p => p.panel == panel)
                .Select(p => p.part.name + " " + (p.part is Text text ? text.text : ((Image)p.part).sprite?.name))));
        var hook = CakeGameManager.instance.hook.transform.localPosition;
        lines.Add($"music {(CakeGameManager.instance.audio.isPlaying ? "on" : "off")}, hook {F(hook.x)} {F(hook.y)}, camera y {F(CakeCameraManager.instance.transform.position.y)}");
        lines.Add("cakes: " + string.Join(" | ", CakeManager.instance.cakeList.Select(c => F(c.transform.position.x) + " " + F(c.transform.position.y))));
        return string.Join("\n", lines);
    }

    /// <summary>
    /// The position is set after parenting, so x, y and z are relative to the parent: the Hook at
    /// (0, 11, 10) under the camera at (0, 7.2, -10) sits at world (0, 18.2, 0).
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        var child = new GameObject(name);
        child.transform.parent = parent?.transform;
        child.transform.localPosition = new Vector3(x, y, z);
        return child;
    }

    static T Part<T>(GameObject panel, string name) where T : Component, new()
    {
        var part = Child(panel, name).AddComponent<T>();
        panelParts.Add((panel, part));
        return part;
    }

    static BoxCollider Box(GameObject o, float x, float y, float z)
    {
        var box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        return box;
    }

    static void Scene0()
    {
        // Scene 0 is built again on every load of index 0, so the parts of the previous build are
        // dropped here before new ones are recorded.
        panelParts.Clear();
        Child(null, "SDK_Manager").AddComponent<SDK_Manager>();
        Child(null, "Splash").AddComponent<HideSlaphForAndroid>();

        var camera = Child(null, "Main Camera", 0, 7.2f, -10);
        camera.AddComponent<Camera>().orthographicSize = 10;
        camera.AddComponent<CakeCameraManager>().smooth = 1;
        var hookObject = Child(camera, "Hook", 0, 11, 10);
        var hook = hookObject.AddComponent<HookContrller>();
        hook.smooth = 1;
        hook.smoothX = 1;
        hook.spawnPoint = Child(hookObject, "SpawnPoint", 0, -1, 0).transform;

        // the cake prefabs, kept out of the scene under an inactive holder
        var prefabs = Child(null, "Prefabs");
        // Hidden before the load's Wake, so the cake templates get no Awake or Update and
        // Physics.Step ignores their boxes; an Instantiate copy keeps the cake's own activeSelf of
        // true.
        prefabs.SetActive(false);
        hook.cakeList = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            hook.cakeList[i] = Child(prefabs, "Cake" + i);
            hook.cakeList[i].AddComponent<Rigidbody>().isKinematic = true;
            // A 2-high box gives a half-height of 1, so a cake resting on the plate, whose
            // 0.3-high box tops out at y 0.15, has its centre at y 1.15.
            Box(hook.cakeList[i], 2, 2, 1.7f);
            hook.cakeList[i].AddComponent<CakeContrller>();
        }

        var managerObject = Child(null, "CakeGameManager");
        var manager = managerObject.AddComponent<CakeGameManager>();
        manager.audio = managerObject.AddComponent<AudioSource>();
        manager.hook = hook;

        var cakeManager = Child(null, "CakeManager").AddComponent<CakeManager>();
        cakeManager.cakeList = new List<CakeContrller>();
        cakeManager.hook = hook;
        Box(Child(null, "Plate", 0, 0, 0), 4, 0.3f, 4);
        // A cake centre more than 2 from the plate's x misses the plate's 4-wide box and falls to
        // this box's top at y -4.5.
        Box(Child(null, "Ground", 0, -5, 0), 100, 1, 100).gameObject.tag = "Ground";

        var ui = Child(null, "UI").AddComponent<CakeUIMananger>();
        ui.MenuPanel = Child(ui.gameObject, "MenuPanel");
        var menu = ui.MenuPanel.AddComponent<MenuPanelManager>();
        menu.SoundButtonImage = Part<Image>(ui.MenuPanel, "SoundButton");
        menu.soundButtonImageList = new[] { new Sprite { name = "off" }, new Sprite { name = "on" } };

        ui.GamePanel = Child(ui.gameObject, "GamePanel");
        cakeManager.gamePanelManager = ui.GamePanel.AddComponent<GamePanelManager>();
        cakeManager.gamePanelManager.FloorNumberText = Part<Text>(ui.GamePanel, "FloorNumber");

        ui.RevivalPanel = Child(ui.gameObject, "RevivalPanel");
        ui.GameOverPanel = Child(ui.gameObject, "GameOverPanel");
        var revival = ui.RevivalPanel.AddComponent<RevivalPanelManager>();
        revival.GameOverPanel = ui.GameOverPanel;
        revival.revivalButtonImage = Part<Image>(ui.RevivalPanel, "RevivalButton");
        revival.reivalButtonImageList = new[] { new Sprite { name = "video" }, new Sprite { name = "free" } };
        revival.CountdownText = Part<Text>(ui.RevivalPanel, "Countdown");

        ui.GameOverPanel.AddComponent<GameOverPanelManager>().FloorNumberText = Part<Text>(ui.GameOverPanel, "FloorNumber");
        // The panels are hidden before the load wakes the scene, so their behaviours get no Awake
        // or OnEnable until SetActive(true), and at first Screen lists only MenuPanel.
        ui.GamePanel.SetActive(false);
        ui.RevivalPanel.SetActive(false);
        ui.GameOverPanel.SetActive(false);
    }

    static void Scene1()
    {
        var player = Child(null, "Player");
        var camera = Child(null, "Main Camera", 0, 5, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraManager>().Player = player;
        camera.AddComponent<AudioSource>();
        camera.AddComponent<AudioSource>();
        Child(null, "GameStatusManager").AddComponent<GameStatusManager>();
        Child(null, "ScoreManager").AddComponent<ScoreManager>();
        Child(null, "Cubes").AddComponent<Cubes>();
        var perfect = Child(null, "Perfect");
        perfect.AddComponent<SpriteRenderer>();
        perfect.AddComponent<PerfectSpriteManager>();
    }
}
