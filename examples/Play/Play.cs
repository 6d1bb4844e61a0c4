// The start: a console host that does the engine's part for the scripts in src/. It builds each scene in
// code, with blank clips and materials named after their fields, steps frames, and delivers the taps and
// trigger contacts typed on its input. The optional first argument sets the ads' ggtype (0 = ads off).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main reads one command per line: "wait S" runs S seconds of frames, "look" prints the active
/// object tree, and "Name Method [value]" sends a message to the first active object with that
/// name. Tests reuse Register, Send and ggtype.
/// </summary>
public static class Play
{
    /// <summary>
    /// This value is copied into ADManager each time Splash is built, so a change only takes effect
    /// at the next Splash build.
    /// </summary>
    public static int ggtype = 1;

    static void Main(string[] args)
    {
        if (args.Length > 0)
            ggtype = int.Parse(args[0]);
        Register();
        // LoadScene only records the name. This zero-second frame switches to Splash at its end,
        // and Splash's scripts wake in the first frame after that.
        SceneManager.LoadScene("Splash");
        Engine.Frame(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // A one-word line never searches for an object. The wait and look checks come before
            // the target check, so those words act as commands even when an object has that name.
            var target = words.Length < 2 ? null : GameObject.Find(words[0]);
            // Seconds are parsed in the invariant culture, so "wait 1.5" works under any locale.
            // Run turns it into 1/64 s frames, 96 of them for 1.5.
            if (words[0] == "wait")
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (words[0] == "look")
                Look();
            else if (!target)
                Console.WriteLine("no such object or command: " + line);
            else
                Send(target, words[1], words.ElementAtOrDefault(2));
        }
    }

    /// <summary>A tap sends the method with its value; OnTriggerEnter is the Player walking in, with its collider.</summary>
    public static void Send(GameObject target, string method, object value)
    {
        // For OnTriggerEnter the typed value is dropped. Other values arrive as strings, and
        // Component.Call converts them to the method's parameter type, so "LevelSelection
        // PressLevel 5" passes the int 5.
        target.SendMessage(method, method == "OnTriggerEnter" ? GameObject.FindGameObjectWithTag("Player").GetComponent<Collider>() : value);
    }

    static void Look()
    {
        Console.WriteLine("scene " + Engine.Scene);
        // Only root objects start a walk. Children are reached through their parent, in the order
        // they were attached.
        foreach (var obj in Engine.objects.Where(o => o.transform.parent == null))
            Look(obj.transform, "  ");
    }

    static void Look(Transform transform, string indent)
    {
        // An inactive object hides its whole subtree, so the printout matches what GameObject.Find
        // can reach.
        if (!transform.gameObject.activeSelf)
            return;
        var text = transform.GetComponent<Text>();
        var image = transform.GetComponent<Image>();
        // Text takes precedence over Image. Newlines print as \n so each object stays on one line,
        // and a fill of 0.5 prints as "fill 0.50".
        Console.WriteLine(indent + transform.name + (text ? ": " + text.text?.Replace("\n", "\\n") : image ? ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
        foreach (var child in transform.children)
            Look(child, indent + "  ");
    }

    /// <summary>
    /// Registering again overwrites the same keys, so the tests may call this before every scene
    /// they open.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Splash"] = Splash;
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["Loading"] = LoadingScene;
        Engine.Scenes["GamePlay"] = GamePlay;
    }

    /// <summary>
    /// Objects start active, so SetActive only does something here when active is false.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.SetActive(active);
        return obj;
    }

    /// <summary>
    /// Each component gets its own new object of the same name, which is the name GameObject.Find
    /// and the typed commands address.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static void Splash()
    {
        // ggtype is set before the next frame's Awake. ADManager._instance is static, so the
        // manager stays reachable after the scene change clears the Splash objects.
        Add<ADManager>("ADManager").ggtype = ggtype;
        Add<SplashScreen>("SplashScreen");
    }

    static void MainMenu()
    {
        var canvas = Add<CanvasMenu>("Canvas");
        // BtnSound finds this AudioSource on the canvas, which logs "Canvas plays btnClick".
        canvas.gameObject.AddComponent<AudioSource>();
        canvas.btnClick = Clip("btnClick");
        var levels = Add<LevelSelection>("LevelSelection", canvas.transform);
        // Button i is named Level(i+1). Each button gets the children Text, Text1, _lock and
        // video, which are looked up by name.
        levels.Levels = new Button[40];
        for (int i = 0; i < levels.Levels.Length; i++)
        {
            levels.Levels[i] = Add<Button>("Level" + (i + 1), levels.transform);
            Add<Text>("Text", levels.Levels[i].transform);
            Add<Text>("Text1", levels.Levels[i].transform);
            Obj("_lock", levels.Levels[i].transform);
            Obj("video", levels.Levels[i].transform);
        }
        var players = Add<PlayerSelection>("PlayerSelection", canvas.transform);
        players.dailPlayerSelection = Obj("dailPlayerSelection", players.transform);
        // It stays hidden until a player is chosen.
        players.loading = Obj("loading", players.transform, false);
        Add<ADGGType>("ADGGType", canvas.transform);
    }

    static void LoadingScene()
    {
        var loading = Add<Loading>("Loading");
        loading.fillImag = Add<Image>("fillImag", loading.transform);
    }

    static void GamePlay()
    {
        var game = Add<GameManager>("GameManager");
        game.gameObject.AddComponent<AudioSource>();
        game.horn = Clip("horn");
        game.siren = Clip("siren");
        game.dailGamePlay = Obj("dailGamePlay");
        game.levelNoText = Add<Text>("levelNoText", game.dailGamePlay.transform);
        game.m_text = Add<Text>("m_text", game.dailGamePlay.transform);
        game.dailPause = Obj("dailPause", null, false);
        game.dailGameOver = Obj("dailGameOver", null, false);
        game.dialLevelComplete = Obj("dialLevelComplete", null, false);
        game.nextBtn = Obj("nextBtn", game.dialLevelComplete.transform);
        game.pnWait = Obj("pnWait");
        game.pnWait.AddComponent<Animator>();
        game.pnWait2 = Obj("pnWait2", null, false);
        // Adding a RectTransform replaces the object's Transform, so gameMsgs and missionTxt are
        // parented to the RectTransform. The replaced Transform had no children yet, so nothing is
        // lost.
        game.msnPanel = Obj("msnPanel", null, false).AddComponent<RectTransform>();
        game.gameMsgs = Add<Text>("gameMsgs", game.msnPanel);

        var levels = Add<LevelManager>("LevelManager");
        var sun = Add<Light>("dirLight");
        levels.Levels = new GameObject[20];
        for (int i = 0; i < levels.Levels.Length; i++)
        {
            levels.Levels[i] = Obj("Level" + (i + 1), levels.transform, false);
            var mission = levels.Levels[i].AddComponent<MissionAI>();
            // Missions cycle by index: Level1 gets Mission1, Level3 gets Mission3, and Level4 gets
            // Mission1 again.
            mission.mission = (Mission)(i % 3);
            // All levels share one Light, so any level's change lands on the same dirLight.
            mission.dirLight = sun;
            mission.nightMode = new Material { name = "nightMode" };
        }

        var player = Obj("Player");
        // Send's OnTriggerEnter looks this tag up, and this object's Collider is what the trigger
        // scripts receive.
        player.tag = "Player";
        player.AddComponent<Collider>();
        var setPlayer = Add<Set_Player>("Set_Player");
        setPlayer.playerPos = Enumerable.Range(1, 10).Select(i => Obj("playerPos" + i, setPlayer.transform).transform).ToArray();
        for (int i = 0; i < setPlayer.playerPos.Length; i++)
            setPlayer.playerPos[i].position = new Vector3(10 * i, 0, 0);
        setPlayer.missionTxt = Add<Text>("missionTxt", game.msnPanel);
        // Statement i reads "Mission statement i", for i from 1 to 20.
        setPlayer.missionsStatment = Enumerable.Range(1, 20).Select(i => "Mission statement " + i).ToArray();

        var health = Add<PlayerHealth>("PlayerHealth");
        health.healthImg = Add<Image>("healthImg", health.transform);
        health.totalHealth = 100;
        var sound = Add<Sound_Manager>("Sound_Manager");
        sound.gameObject.AddComponent<AudioSource>();
        sound.pickOxygen = Clip("pickOxygen");

        Add<OxygenGiver>("OxygenGiver");
        var box = Add<OnTriggerBoxOpen>("OnTriggerBoxOpen");
        box.gameObject.AddComponent<BoxCollider>();
        box.box = Obj("box", box.transform);
        box.box.AddComponent<Animator>();
        box.key = Obj("key", box.transform, false);
        var cage = Add<OnTriggerOpenCage>("OnTriggerOpenCage");
        cage.gameObject.AddComponent<BoxCollider>();
        cage.cage = Obj("cage", cage.transform);
        cage.cage.AddComponent<Animator>();
        // Off while closed: the trigger turns it back on once the cage has opened.
        cage.cage.AddComponent<BoxCollider>().enabled = false;
        var onOff = Add<OnTrigger_GO_OnOff>("OnTrigger_GO_OnOff");
        // One hidden object is there to switch on, and one shown object, carrying a MapMarker, is
        // there to switch off.
        onOff.enableGO = new[] { Obj("enableGO", onOff.transform, false) };
        onOff.disableGO = new[] { Obj("disableGO", onOff.transform) };
        onOff.disableGO[0].AddComponent<MapMarker>();
        Add<Rotate>("Rotate").speed = 90;
        var finish = Obj("Finish");
        finish.AddComponent<Animator>();
        finish.AddComponent<MeshRenderer>();
        Add<LevelComplete>("LevelComplete", finish.transform);
        Add<LevelCompleteOnTrigger>("LevelCompleteOnTrigger").waitForLC = 2;
    }
}
