/*
 * Keeps one manager object alive across scene loads that holds player assignments, one-time voice
 * flags, music playback, the run timer and the death count. StartNewGame starts the clock, Update
 * writes it to an on-screen text and handles the R reset, and EndGame freezes the duration. Other
 * scripts reach it through Instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PersistentGameMgr : MonoBehaviour
{
    private float timeLastReset;
    private bool canReset;
    public static PersistentGameMgr Instance { get; private set; }

    private float lastTimeUpdate;

    public int JakePlayerId;
    public int OlliePlayerId;
    public int playerUsesMouseKbd; //This is the player with Mouse input
    public bool voGunPickup1Done;
    public bool voGunPickup2Done;

    private AudioSource gameMusic;
    private AudioSource menuMusic;
    private AudioSource voTryAgain;
    private AudioSource menuSelectSound;
    private AudioSource introLevelMusic;

    private float gameStartTime;
    public float gameDuration;
    private bool gameRunning;
    public int nrDies;
    public string playerInitials;

    void Start()
    {
        // The first instance survives scene loads, and any copy created when a scene reloads
        // destroys itself, so values such as nrDies carry over. Instance is assigned in Start, so
        // Awake methods in the first scene it loads in still see null.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            // This object needs at least five AudioSources, ordered as game music, menu music,
            // try-again voice, menu select and intro music.
            AudioSource[] audioSources = GetComponents<AudioSource>();
            gameMusic = audioSources[0];
            menuMusic = audioSources[1];
            DontDestroyOnLoad(gameMusic);
            DontDestroyOnLoad(menuMusic);
            voTryAgain = audioSources[2];
            menuSelectSound = audioSources[3];
            introLevelMusic = audioSources[4];

            playerInitials = "AAA";
            gameRunning = false;
            nrDies = 0;
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gameRunning)
        {
            // lastTimeUpdate is set to the current time, so the text refreshes on every frame in
            // which Time.time has advanced.
            if (Time.time > lastTimeUpdate)
            {
                // Realtimer is looked up by name on each refresh. Scenes without it skip the
                // drawing, but the clock keeps running.
                GameObject myText = GameObject.Find("Realtimer");
                float newTime = Time.time - gameStartTime;
                int minutes = Mathf.FloorToInt(newTime / 60f);
                // For example, 125.7 seconds gives 2 and 5, which the zero-padding branch shows as
                // 2:05.
                int seconds = Mathf.FloorToInt(newTime % 60f);

                if (myText)
                {
                    if (seconds < 10)
                    {
                        myText.GetComponent<UnityEngine.UI.Text>().text = minutes.ToString() + ":0" + seconds.ToString();
                    }
                    else
                    {
                        myText.GetComponent<UnityEngine.UI.Text>().text = minutes.ToString() + ":" + seconds.ToString();
                    }
                }

                lastTimeUpdate = Time.time;
            }
        }

        // Holding R reloads the scene at most once every 3 seconds. The reset stamps
        // timeLastReset, and the check below re-arms canReset once those 3 seconds have passed.
        if (Input.GetKey(KeyCode.R) && canReset)
        {
            timeLastReset = Time.time;
            canReset = false;
            Reset();
        }
        if (Time.time > timeLastReset + 3f)
        {
            canReset = true;
        }
    }

    public void PlayGameMusic()
    {
        // Each music method stops the other two tracks and starts its own only when it is silent,
        // so repeated calls don't restart it.
        if (menuMusic.isPlaying)
            menuMusic.Stop();
        if (introLevelMusic.isPlaying)
            introLevelMusic.Stop();
        if (!gameMusic.isPlaying)
        {
            gameMusic.Play();
        }
    }

    public void PlayMenuMusic()
    {
        if (gameMusic.isPlaying)
            gameMusic.Stop();
        if (introLevelMusic.isPlaying)
            introLevelMusic.Stop();
        if (!menuMusic.isPlaying)
        {
            menuMusic.Play();
        }
    }

    public void PlayIntroLevelMusic()
    {
        if (menuMusic.isPlaying)
            menuMusic.Stop();
        if (gameMusic.isPlaying)
            gameMusic.Stop();
        if (!introLevelMusic.isPlaying)
        {
            introLevelMusic.Play();
        }
    }

    public void StopMusic()
    {
        if (menuMusic.isPlaying)
            menuMusic.Stop();
        if (gameMusic.isPlaying)
            gameMusic.Stop();
        if (introLevelMusic.isPlaying)
            introLevelMusic.Stop();
    }

    public void PlayVoTryAgain()
    {
        if (!voTryAgain.isPlaying)
        {
            voTryAgain.Play();
        }
    }

    public void PlayMenuSelectSound()
    {
        if (!menuSelectSound.isPlaying)
        {
            menuSelectSound.Play();
        }
    }

    public void StartNewGame()
    {
        // This needs an object named EnterInitials with an InputField. The text is upper-cased,
        // and an empty entry becomes XXX.
        playerInitials = GameObject.Find("EnterInitials").GetComponent<UnityEngine.UI.InputField>().text.ToUpper();
        if (playerInitials == string.Empty)
        {
            playerInitials = "XXX";
        }
        gameStartTime = Time.time;
        gameRunning = true;
        nrDies = 0;
        timeLastReset = Time.time;
        canReset = true;
    }

    public void EndGame()
    {
        // Only a running game records its duration, so a second EndGame keeps the first value.
        if (gameRunning)
        {
            gameDuration = Time.time - gameStartTime;
        }
        gameRunning = false;
    }

    public void AddDie()
    {
        ++this.nrDies;
    }

    void Reset()
    {
        // The reset counts as a death, then the current scene is reloaded by build index in Single
        // mode, which replaces every loaded scene except objects kept with DontDestroyOnLoad.
        PersistentGameMgr.Instance.AddDie();

        int index = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(index, LoadSceneMode.Single);
    }
}
