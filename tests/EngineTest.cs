using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine. Scenes come from the example, or are built here with its
/// building blocks; frames run with Engine.Frame() and input comes through the Input host members.
/// </summary>
public abstract class EngineTest : IDisposable
{
    readonly string startFolder = Directory.GetCurrentDirectory();
    string scoreFolder;

    protected EngineTest() { Engine.Reset(); }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(startFolder);
        if (scoreFolder != null) Directory.Delete(scoreFolder, true);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static PersistentGameMgr Manager => PersistentGameMgr.Instance;
    protected static ButtonManager Buttons => UnityEngine.Object.FindObjectOfType<ButtonManager>();

    protected static void Frames(int count, Func<bool> until = null)
    {
        for (int i = 0; i < count && (until == null || !until()); i++) Engine.Frame();
    }

    protected static void Seconds(float seconds) => Frames((int)Math.Round(seconds / 0.02f));

    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Registers a scene built by the test and loads it.</summary>
    protected static void Load(string scene, Action build)
    {
        SceneManager.AddScene(scene, build);
        Open(scene);
    }

    /// <summary>From the main menu through New Game and Continue, as the players start a run.</summary>
    protected static void StartRun(string level, string initials = "abc", bool switchInput = false)
    {
        Game.Setup();
        Input.SetJoystickNames("Gamepad");
        Open("menumain");
        Buttons.NewGameBtn();
        Engine.Frame();
        if (switchInput) Buttons.SwitchInputBtn();
        GameObject.Find("EnterInitials").GetComponent<InputField>().text = initials;
        Buttons.ContinueBtn(level);
        Engine.Frame();
    }

    protected static GameObject Trigger(string name, Vector3 position, Vector3 size)
    {
        GameObject go = Game.Box(name, position, size);
        go.GetComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    /// <summary>Sets a private [SerializeField] field, as a scene file would.</summary>
    protected static void Serialized(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    /// <summary>Works in a folder of the test's own, whose jewels_Data/tcj-scores.txt holds these lines.</summary>
    protected void UseScores(params string[] lines)
    {
        scoreFolder = Path.Combine(Path.GetTempPath(), "scores-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(scoreFolder, "jewels_Data"));
        Directory.SetCurrentDirectory(scoreFolder);
        File.WriteAllLines("jewels_Data/tcj-scores.txt", lines);
    }

    protected static string[] Scores() => File.ReadAllLines("jewels_Data/tcj-scores.txt");
}
