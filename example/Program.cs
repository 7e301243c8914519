// The start. Unity would load the first scene, "menumain", and call the scripts; here this program does
// that part of the host and no more: it builds the player prefabs, registers the scenes that the scripts
// load, each built in code with just the objects that the scripts look up, then plays the menus and two
// levels with scripted input and prints what happens. Art and sound are blank placeholders: materials
// without shaders and clips that have only a length.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public static GameObject Jake, Ollie;

    static void Main()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Setup();
        Play(Console.WriteLine);
    }

    public static void Setup()
    {
        Jake = PlayerPrefab("Jake");
        Ollie = PlayerPrefab("Ollie");
        SceneManager.AddScene("menumain", MenuMain);
        SceneManager.AddScene("menunewgame", MenuNewGame);
        SceneManager.AddScene("menucontrols", () => Make("ButtonManager").AddComponent<ButtonManager>());
        SceneManager.AddScene("menuhighscores", MenuHighscores);
        SceneManager.AddScene("intro", () =>
        {
            Level("intro", "level6");
            Box("HookBlock", new Vector3(0, 7, 0), new Vector3(3, 1, 4)).tag = "Hookable";
        });
        SceneManager.AddScene("level6", () =>
        {
            Level("level6", "menumain");
            foreach (string name in new[] { "GameDuration", "GameDurationPenalty" })
            {
                Make(name, new Vector3(16, 6, 0), typeof(MeshRenderer), typeof(TextMesh)).GetComponent<MeshRenderer>().enabled = false;
            }
            foreach (string name in new[] { "PlaneCongrats", "PlaneCongratsTop10" })
            {
                Make(name, new Vector3(16, 8, 0), typeof(MeshRenderer)).GetComponent<MeshRenderer>().enabled = false;
            }
            Box("Blockers", new Vector3(21, 2, 0), new Vector3(1, 10, 4)).GetComponent<BoxCollider>().enabled = false;
        });
    }

    // --- Prefabs --------------------------------------------------------------------------------

    static GameObject PlayerPrefab(string name)
    {
        GameObject player = Engine.Prefab(name);
        player.tag = "Player";
        // jump, fire, release, drop, the two first pick-up lines, pick-up
        foreach (float length in new[] { 0.4f, 0.3f, 0.3f, 0.4f, 1.5f, 1.5f, 0.4f }) Sound(player, length);
        player.AddComponent<Animator>();
        player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        GameObject hand = Child(player, "HandJoint", new Vector3(0.4f, 1.2f, 0));
        hand.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        GameObject shoulder = Child(player, "ShoulderJoint", new Vector3(0, 1.6f, 0));

        Player p = player.AddComponent<Player>();
        p.Speed = 5;
        p.JumpSpeed = 12;
        p.GrapplingSpeed = 10;
        p.HookOffset = new Vector3(0, 1.5f, 0);
        p.HandJoint = hand.transform;
        p.ShoulderJoint = shoulder.transform;

        p.PrefabHook = Engine.Prefab("PrefabHook");
        GameObject rope = Child(p.PrefabHook, "Rope", Vector3.zero);
        rope.AddComponent<MeshRenderer>().material = new Material();
        Hook hook = rope.AddComponent<Hook>();
        hook.HookSpeed = 20;
        hook.MaxLength = 10;

        p.PrefabHookModel = Engine.Prefab("PrefabHookModel");
        p.PrefabHookModel.AddComponent<Rigidbody>();
        p.PrefabHookModel.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);

        p.DropGunPrefab = Engine.Prefab("DropGun");
        p.DropGunPrefab.AddComponent<DroppedGun>();
        p.DropGunPrefab.AddComponent<Rigidbody>();
        p.DropGunPrefab.AddComponent<BoxCollider>().size = new Vector3(1, 0.5f, 0.5f);
        Sound(p.DropGunPrefab, 0.5f);
        return player;
    }

    // --- Scenes ---------------------------------------------------------------------------------

    static void MenuMain()
    {
        GameObject manager = Make("PersistentGameMgr");
        // game music, menu music, try-again line, select sound, intro music
        Sound(manager, 120, true);
        Sound(manager, 120, true);
        Sound(manager, 1.5f);
        Sound(manager, 0.2f);
        Sound(manager, 120, true);
        manager.AddComponent<PersistentGameMgr>();
        Make("ButtonManager").AddComponent<ButtonManager>();
        GameObject button = Make("ButtonNewGame", new Vector3(0, 100, 0), typeof(RectTransform), typeof(Button));
        Child(button, "Label", Vector3.zero, typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "NEW GAME";
    }

    static void MenuNewGame()
    {
        Make("ButtonManager").AddComponent<ButtonManager>();
        Make("JakeSprite", new Vector3(-200, 0, 0), typeof(RectTransform));
        Make("OllieSprite", new Vector3(200, 0, 0), typeof(RectTransform));
        Make("EnterInitials", Vector3.zero, typeof(RectTransform), typeof(InputField));
    }

    static void MenuHighscores()
    {
        Make("ButtonManager").AddComponent<ButtonManager>();
        for (int i = 1; i <= 10; i++)
        {
            Make("Name" + i, new Vector3(-100, -40 * i, 0), typeof(RectTransform), typeof(Text));
            Make("Time" + i, new Vector3(100, -40 * i, 0), typeof(RectTransform), typeof(Text));
        }
        Make("scoreloader").AddComponent<scoreloader>();
    }

    // What both levels hold: a floor, Jake with the gun, Ollie who loves burgers, the camera, the bell,
    // the die band, the gun's spawn point, the run timer and the finish.
    static void Level(string name, string nextLevelName)
    {
        Box("Floor", new Vector3(10, -0.5f, 0), new Vector3(60, 1, 4));
        Spawner("SpawnJake", Jake, 1, new Vector3(0, 0, 0)).SpawnGun = true;
        Spawner("SpawnOllie", Ollie, 2, new Vector3(3, 0, 0)).lovesBurgers = true;

        GameObject camera = Make("Main Camera", new Vector3(0, 3, -20), typeof(Camera), typeof(FollowCamera));
        camera.AddComponent<ScreenFX>().MatScreenFX = new Material();

        GameObject bell = Make("ClockBell");
        Sound(bell, 2);
        ClockBell clockBell = bell.AddComponent<ClockBell>();
        clockBell.MinTime = 2;
        clockBell.RandVariety = 2;

        DieConditions die = Make("DieCondition").AddComponent<DieConditions>();
        die.deathMinY = -10;
        die.deathMaxY = 30;
        die.levelName = name;
        Make("GunSpawnPos", new Vector3(0, 2, 0));
        Make("Realtimer", new Vector3(0, 500, 0), typeof(RectTransform), typeof(Text));

        GameObject finish = Box("WinCondition", new Vector3(16, 2, 0), new Vector3(8, 4, 4));
        finish.GetComponent<BoxCollider>().isTrigger = true;
        Sound(finish, 3);
        wincondition win = finish.AddComponent<wincondition>();
        win.nextLevelName = nextLevelName;
        win.minXedge = -15;
        win.maxXedge = 35;
    }

    // --- Building blocks, for the scenes here and the tests -------------------------------------

    public static GameObject Make(string name, Vector3 position = new Vector3(), params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.position = position;
        return go;
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
    {
        GameObject child = Make(name, Vector3.zero, components);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    public static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject go = Make(name, position);
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    public static AudioSource Sound(GameObject go, float length, bool loop = false)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip { length = length };
        source.loop = loop;
        return source;
    }

    public static Spawn Spawner(string name, GameObject player, int playerID, Vector3 position)
    {
        Spawn spawn = Make(name, position).AddComponent<Spawn>();
        spawn.player = player;
        spawn.playerID = playerID;
        return spawn;
    }

    // --- The play ---------------------------------------------------------------------------------

    static string Scene => SceneManager.GetActiveScene().name;

    public static Player PlayerNumber(int number) =>
        GameObject.FindGameObjectsWithTag("Player").Select(g => g.GetComponent<Player>()).First(p => p.PlayerNR == number);

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static void Frames(int count, Func<bool> until = null)
    {
        for (int i = 0; i < count && (until == null || !until()); i++) Engine.Frame();
    }

    static string Players() => string.Join(", ", new[] { 1, 2 }.Select(n => PlayerNumber(n)).Select(p =>
        $"player {p.PlayerNR} ({p.name.Replace("(Clone)", "")}) at {p.transform.position}"));

    static string Music()
    {
        AudioSource[] sources = PersistentGameMgr.Instance.GetComponents<AudioSource>();
        string playing = string.Join(", ", new[] { (0, "game"), (1, "menu"), (4, "intro") }.Where(m => sources[m.Item1].isPlaying).Select(m => m.Item2));
        return playing == "" ? "none" : playing;
    }

    public static void Play(Action<string> print)
    {
        Input.SetJoystickNames("Gamepad 1");
        SceneManager.LoadScene("menumain");
        Frames(1);
        print($"[{Scene}] one controller attached; the first button reads \"{Text("Label")}\"; music: {Music()}");

        UnityEngine.Object.FindObjectOfType<ButtonManager>().NewGameBtn();
        Frames(1);
        print($"[{Scene}] New Game: Jake is player {PersistentGameMgr.Instance.JakePlayerId}, Ollie is player {PersistentGameMgr.Instance.OlliePlayerId}");

        GameObject.Find("EnterInitials").GetComponent<InputField>().text = "abc";
        UnityEngine.Object.FindObjectOfType<ButtonManager>().ContinueBtn("intro");
        Frames(1);
        print($"[{Scene}] initials {PersistentGameMgr.Instance.playerInitials}, music: {Music()}, cursor visible: {Cursor.visible}");
        print($"[{Scene}] {Players()}");

        Player jake = PlayerNumber(1);
        Input.SetAxis("RStickVertical1", -1);
        Input.SetAxis("Fire1", 1);
        Frames(1);
        Input.SetAxis("Fire1", 0);
        print($"[{Scene}] player 1 aims up and fires the hook");
        Frames(200, () => jake.IsHanging());
        print($"[{Scene}] player 1 is reeled up and hangs at {jake.transform.position}");
        Input.SetButton("Drop1", true);
        Frames(1);
        Input.SetButton("Drop1", false);
        Frames(100, () => jake.GetComponent<CharacterController>().isGrounded);
        print($"[{Scene}] player 1 drops and lands at {jake.transform.position}");

        Input.SetAxis("Horizontal1", 1);
        Input.SetAxis("Horizontal2", 1);
        print($"[{Scene}] both players walk right into the finish");
        Frames(600, () => Scene != "intro");
        Frames(1);
        print($"[{Scene}] music: {Music()}; timer {Text("Realtimer")}; {Players()}");

        Frames(600, () => GameObject.Find("GameDuration").GetComponent<MeshRenderer>().enabled);
        Input.SetAxis("Horizontal1", 0);
        Input.SetAxis("Horizontal2", 0);
        Frames(5);
        string plane = GameObject.Find("PlaneCongratsTop10").GetComponent<MeshRenderer>().enabled ? "PlaneCongratsTop10" : "PlaneCongrats";
        print($"[{Scene}] both players are in: the run ends at {GameObject.Find("GameDuration").GetComponent<TextMesh>().text} " +
              $"({GameObject.Find("GameDurationPenalty").GetComponent<TextMesh>().text}); {plane} shows");

        Input.SetKey(KeyCode.Escape, true);
        Frames(2);
        Input.SetKey(KeyCode.Escape, false);
        print($"[{Scene}] player 1 pressed Escape; cursor visible: {Cursor.visible}");

        UnityEngine.Object.FindObjectOfType<ButtonManager>().HighscoresButton();
        Frames(2);
        print($"[{Scene}] the top ten:");
        for (int i = 1; i <= 10; i++) print($"  {i,2}. {Text("Name" + i)} {Text("Time" + i)}");
    }
}
