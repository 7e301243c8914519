/*
 * Menu button handlers: each one plays the select sound through the shared PersistentGameMgr
 * instance and then loads a scene by name or quits. Start blocks the New Game button on the main
 * menu when no controller is connected. SwitchInputBtn swaps which player id belongs to Jake and
 * Ollie and swaps their sprites' positions to match. NewGameBtn resets that pairing before the
 * new-game menu opens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{
    private RectTransform sprite1Transform;
    private RectTransform sprite2Transform;

    void Start()
    {
        int controllerCount = 0;

        string[] controllers = Input.GetJoystickNames();
        // Only entries with a non-empty name count as connected controllers.
        for (int i = 0; i < controllers.Length; ++i)
        {
            if (controllers[i].Length > 0)
            {
                controllerCount++;
            }
        }

        if (controllerCount < 1)
        {
            // Only the main menu scene gets the block; in other scenes the check has no effect.
            if (SceneManager.GetActiveScene().name == "menumain")
            {
                Button newGameButton = GameObject.Find("ButtonNewGame").GetComponent<Button>();
                // Disabling the Button component stops clicks, and the label on its first child
                // says why.
                newGameButton.enabled = false;
                Text txt = newGameButton.transform.GetChild(0).GetComponent<Text>();
                txt.text = "NO CONTROLLER FOUND";
            }
        }
    }

    public void NewGameBtn()
    {
        // Resets the pairing to Jake 1 and Ollie 2 so a swap stored on the shared instance from an
        // earlier visit does not carry over.
        PersistentGameMgr.Instance.JakePlayerId = 1;
        PersistentGameMgr.Instance.OlliePlayerId = 2;
        PersistentGameMgr.Instance.playerUsesMouseKbd = 2;
        PersistentGameMgr.Instance.PlayMenuSelectSound();
        SceneManager.LoadScene("menunewgame");
    }

    /// <summary>
    /// The caller passes in the scene name, so one handler can start any level. Game state is reset
    /// before the scene loads.
    /// </summary>
    public void ContinueBtn(string newGameLevel)
    {
        PersistentGameMgr.Instance.StartNewGame();
        PersistentGameMgr.Instance.PlayMenuSelectSound();
        PersistentGameMgr.Instance.PlayIntroLevelMusic();
        Cursor.visible = false;
        SceneManager.LoadScene(newGameLevel);
    }

    public void BackBtn()
    {
        PersistentGameMgr.Instance.PlayMenuSelectSound();
        SceneManager.LoadScene("menumain");
    }

    public void QuitGameBtn()
    {
        PersistentGameMgr.Instance.PlayMenuSelectSound();
        Application.Quit();
    }

    public void SwitchInputBtn()
    {
        // The sprites are looked up on each press, and SwitchPlayerSprites needs these fields set
        // here first.
        sprite1Transform = GameObject.Find("JakeSprite").GetComponent<RectTransform>();
        sprite2Transform = GameObject.Find("OllieSprite").GetComponent<RectTransform>();

        PersistentGameMgr.Instance.PlayMenuSelectSound();
        SwitchPlayerSprites();
        
        // The ids always end as a 1/2 pair. If Jake is 1 the two are flipped; otherwise they go
        // back to Jake 1 and Ollie 2.
        if (PersistentGameMgr.Instance.JakePlayerId == 1)
        {
            PersistentGameMgr.Instance.JakePlayerId = 2;
            PersistentGameMgr.Instance.OlliePlayerId = 1;
        }
        else
        {
            PersistentGameMgr.Instance.JakePlayerId = 1;
            PersistentGameMgr.Instance.OlliePlayerId = 2;
        }
    }

    private void SwitchPlayerSprites()
    {
        // Both positions are copied before either is written, so the second write does not read an
        // overwritten value. Assigning a Vector2 to position sets z to 0.
        Vector2 temp = new Vector2(sprite1Transform.position.x, sprite1Transform.position.y);
        Vector2 temp2 = new Vector2(sprite2Transform.position.x, sprite2Transform.position.y);

        sprite2Transform.position = temp;
        sprite1Transform.position = temp2;
    }

    public void ControlsButton()
    {
        PersistentGameMgr.Instance.PlayMenuSelectSound();
        SceneManager.LoadScene("menucontrols");
    }

    public void HighscoresButton()
    {
        PersistentGameMgr.Instance.PlayMenuSelectSound();
        SceneManager.LoadScene("menuhighscores");
    }

    public void ControlsBackButton()
    {
        PersistentGameMgr.Instance.PlayMenuSelectSound();
        SceneManager.LoadScene("menumain");
    }

    public void HighscoresBackButton()
    {
        PersistentGameMgr.Instance.PlayMenuSelectSound();
        SceneManager.LoadScene("menumain");
    }
}
