/*
 * Drives the menu scenes, the persistent game manager and the highscore screen through the engine
 * harness. Each test calls Game.Setup, opens a scene, then calls ButtonManager methods on Buttons
 * or methods on the manager. It then steps frames or simulated seconds and checks the loaded
 * scene, the manager's fields, the playing AudioSources and UI texts. A scene requested by a
 * button shows up in Scene only after Engine.Frame, so the tests step a frame before checking it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus, the game manager kept across scenes, its run timer and restart key, and the highscore screen.</summary>
public class MenuTests : EngineTest
{
    static AudioSource[] Sounds => Manager.GetComponents<AudioSource>();

    /// <summary>
    /// Names the playing sources at index 0 (game), 1 (menu) and 4 (intro), joined in that order;
    /// for example, only index 4 playing gives "intro", and nothing playing gives "".
    /// </summary>
    static string Music => string.Join(",", new[] { (0, "game"), (1, "menu"), (4, "intro") }.Where(m => Sounds[m.Item1].isPlaying).Select(m => m.Item2));

    /// <summary>
    /// Starts from the main menu and presses New Game. The frame lets the pending load finish, so
    /// callers begin in menunewgame.
    /// </summary>
    static void NewGameMenu()
    {
        Game.Setup();
        Open("menumain");
        Buttons.NewGameBtn();
        Engine.Frame();
    }

    /// <summary>
    /// Empty joystick names count as no controller: only the case with a non-empty name enables the
    /// button and shows its normal label.
    /// </summary>
    [Theory]
    [InlineData(new string[0], false)]
    [InlineData(new[] { "", "" }, false)]
    [InlineData(new[] { "", "Gamepad" }, true)]
    public void MainMenuBlocksNewGameWithoutAController(string[] joysticks, bool found)
    {
        Input.SetJoystickNames(joysticks);
        Game.Setup();
        Open("menumain");

        GameObject button = GameObject.Find("ButtonNewGame");
        Assert.Equal(found, button.GetComponent<Button>().enabled);
        Assert.Equal(found ? "NEW GAME" : "NO CONTROLLER FOUND", button.transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void OtherMenusDoNotLookForTheNewGameButton()
    {
        Game.Setup();
        Open("menucontrols");
        Engine.Frame();
        // After a frame the controls menu is still loaded, with no switch back to another scene.
        Assert.Equal("menucontrols", Scene);
    }

    [Fact]
    public void NewGameResetsThePlayersAndOpensItsMenu()
    {
        Game.Setup();
        Open("menumain");
        // Sets swapped ids and player 1 on mouse and keyboard, so the reset to Jake 1, Ollie 2 and
        // mouse user 2 is visible.
        Manager.JakePlayerId = 2;
        Manager.OlliePlayerId = 1;
        Manager.playerUsesMouseKbd = 1;

        Buttons.NewGameBtn();
        Assert.Equal((1, 2, 2), (Manager.JakePlayerId, Manager.OlliePlayerId, Manager.playerUsesMouseKbd));
        // Click source 3 plays at once, before the frame that loads the next scene.
        Assert.True(Sounds[3].isPlaying);
        Engine.Frame();
        Assert.Equal("menunewgame", Scene);
    }

    [Fact]
    public void SwitchInputSwapsTheIdsAndTheSpritesAndBack()
    {
        NewGameMenu();
        Transform jake = GameObject.Find("JakeSprite").transform, ollie = GameObject.Find("OllieSprite").transform;
        float jakeX = jake.position.x, ollieX = ollie.position.x;

        Buttons.SwitchInputBtn();
        Assert.Equal((2, 1), (Manager.JakePlayerId, Manager.OlliePlayerId));
        // The two sprites trade x positions along with the ids, and a second press restores both.
        Assert.Equal((ollieX, jakeX), (jake.position.x, ollie.position.x));

        Buttons.SwitchInputBtn();
        Assert.Equal((1, 2), (Manager.JakePlayerId, Manager.OlliePlayerId));
        Assert.Equal((jakeX, ollieX), (jake.position.x, ollie.position.x));
    }

    [Theory]
    [InlineData("abc", "ABC")]
    [InlineData("", "XXX")]
    public void ContinueStartsTheRunInTheButtonsLevel(string typed, string initials)
    {
        NewGameMenu();
        GameObject.Find("EnterInitials").GetComponent<InputField>().text = typed;
        Buttons.ContinueBtn("intro");

        // Typed initials are upper-cased, and an empty field falls back to "XXX".
        Assert.Equal(initials, Manager.playerInitials);
        Assert.Equal("intro", Music);
        Assert.False(Cursor.visible);
        Seconds(1.1f);
        Assert.Equal("intro", Scene);
        // After 1.1 s the run timer reads "0:01", so partial seconds are dropped.
        Assert.Equal("0:01", Text("Realtimer"));
    }

    [Theory]
    [InlineData("BackBtn", "menumain")]
    [InlineData("ControlsButton", "menucontrols")]
    [InlineData("HighscoresButton", "menuhighscores")]
    [InlineData("ControlsBackButton", "menumain")]
    [InlineData("HighscoresBackButton", "menumain")]
    public void MenuButtonsLoadTheirScenes(string button, string scene)
    {
        // Gives the highscore scene ten name and time pairs to read.
        UseScores(Enumerable.Range(1, 10).SelectMany(i => new[] { "N" + i, "" + i }).ToArray());
        NewGameMenu();
        // Reflection calls the button method by name, so each InlineData name must match a public
        // parameterless method of ButtonManager.
        typeof(ButtonManager).GetMethod(button).Invoke(Buttons, null);
        Assert.True(Sounds[3].isPlaying);
        Engine.Frame();
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void QuitEndsTheApplication()
    {
        Game.Setup();
        Open("menumain");
        Buttons.QuitGameBtn();
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void TheFirstGameManagerIsKeptAndLaterCopiesDestroyThemselves()
    {
        NewGameMenu();
        PersistentGameMgr first = Manager;
        Assert.True(first);

        Buttons.BackBtn();
        // The main menu brings another manager copy; after two frames only the first instance is
        // left.
        Frames(2);
        Assert.Equal("menumain", Scene);
        Assert.Same(first, Manager);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "PersistentGameMgr");
    }

    [Fact]
    public void EachMusicStopsTheOthers()
    {
        Game.Setup();
        Open("menumain");
        Manager.PlayMenuMusic();
        Assert.Equal("menu", Music);
        Manager.PlayIntroLevelMusic();
        Assert.Equal("intro", Music);
        Manager.PlayGameMusic();
        Assert.Equal("game", Music);
        Manager.PlayMenuMusic();
        Assert.Equal("menu", Music);

        // StopMusic silences whichever track is playing, including game music started just before.
        Manager.StopMusic();
        Assert.Equal("", Music);
        Manager.PlayGameMusic();
        Manager.StopMusic();
        Assert.Equal("", Music);
    }

    [Fact]
    public void RunTimerShowsMinutesAndSecondsAndEndGameKeepsTheFirstDuration()
    {
        StartRun("intro");
        // 65.1 s shows as "1:05": 65 / 60 = 1 minute, with 5 seconds zero-padded to two digits.
        Seconds(65.1f);
        Assert.Equal("1:05", Text("Realtimer"));
        Seconds(10);
        Assert.Equal("1:15", Text("Realtimer"));

        // EndGame records about 75 s. A second call a second later leaves gameDuration unchanged.
        Manager.EndGame();
        float duration = Manager.gameDuration;
        Assert.InRange(duration, 75, 75.3f);
        Seconds(1);
        Manager.EndGame();
        Assert.Equal(duration, Manager.gameDuration);
    }

    [Fact]
    public void HoldingRRestartsTheLevelAndBlocksTheNextResetForThreeSeconds()
    {
        StartRun("intro");
        GameObject floor = GameObject.Find("Floor");
        // R stays held for the whole test, so the repeat resets come only from the three-second
        // block.
        Input.SetKey(KeyCode.R, true);

        Engine.Frame();
        // The first held frame counts a death, and the next frame reloads the scene. The old Floor
        // then tests false as destroyed, and a new Floor exists.
        Assert.Equal(1, Manager.nrDies);
        Engine.Frame();
        Assert.Equal("intro", Scene);
        Assert.False(floor);
        Assert.True(GameObject.Find("Floor"));

        // At 2.9 s no second reset has happened; by 3.1 s the still-held key triggers one.
        Seconds(2.9f);
        Assert.Equal(1, Manager.nrDies);
        Seconds(0.2f);
        Assert.Equal(2, Manager.nrDies);
    }

    [Fact]
    public void HighscoreScreenShowsTheNamesAndTimesOfTheScoreFile()
    {
        // Times are stored in seconds: 75 shows as "1:15" and 530 as "8:50".
        UseScores("ANN", "5", "BOB", "75", "CID", "125", "DOT", "200", "EVE", "260", "FAY", "301", "GUS", "347", "HAL", "402", "IVY", "455", "JON", "530");
        Game.Setup();
        Open("menuhighscores");

        Assert.Equal(("ANN", "0:05"), (Text("Name1"), Text("Time1")));
        Assert.Equal(("BOB", "1:15"), (Text("Name2"), Text("Time2")));
        Assert.Equal(("CID", "2:05"), (Text("Name3"), Text("Time3")));
        Assert.Equal(("JON", "8:50"), (Text("Name10"), Text("Time10")));
        // The screen has let go of the file, so the finish can write it again.
        File.Open("jewels_Data/tcj-scores.txt", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
    }
}
