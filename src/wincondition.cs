/*
 * Detects when both players stand in this trigger at the same time and then ends the level.
 * OnTriggerEnter and OnTriggerExit set one static flag per player, and FixedUpdate reads those
 * flags on every physics step. In the intro scene it starts the game music and loads the next
 * level straight away. In other scenes except level6 it plays the finish sound and loads
 * nextLevelName about one second before that clip ends. In level6 it shows the final time, adds a
 * ten-second penalty per death, records the time once in a ten-entry list on disk through
 * LoadScores then AddScore, and enables the Blockers collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System.IO; //voor file loading

public class wincondition : MonoBehaviour {

    public string nextLevelName;
    /// <summary>
    /// These flags are static, so every wincondition shares them and they survive a scene load;
    /// Start resets them so a finished level does not count as met in the next one.
    /// </summary>
    private static bool player2met;
    private static bool levelFinished;
    public AudioSource levelDone;
    /// <summary>
    /// This is the moment both players first met; the next level loads once Time.time reaches
    /// startTime plus the finish clip length minus one second.
    /// </summary>
    public static float startTime;

    //velden bij loading scores file
    private string[] _names = new string[10];
    private int[] _scores = new int[10];

    static bool player1met = false;

    public float minXedge;
    public float maxXedge;

    private bool gameFinishedSoundPlayed;
    private bool top10updated;
    // Start is called before the first frame update
    void Start () {
        player1met = false;
        player2met = false;
        startTime = 0;
        levelFinished = false;

        levelDone = GetComponent<AudioSource>();
    }

    // Update is called once per trigger physics update
    void FixedUpdate () {
        Scene scene = SceneManager.GetActiveScene();
        float clipLength;
        if (scene.name != "intro" && scene.name != "level6")
        {
            clipLength = levelDone.clip.length;
            // With a 3 s clip and a finish at Time.time 10, the load happens from 12 s on;
            // levelFinished stays true, so the check repeats until the scene changes.
            if (levelFinished && Time.time >= startTime + clipLength - 1)
            {
                SceneManager.LoadScene(nextLevelName); 
            }

            if (player1met == true && player2met == true)
            {
                // Only the first step with both players present sets startTime, so the countdown
                // is not pushed back on later steps.
                if (!levelFinished)
                {
                    levelFinished = true;
                    startTime = Time.time;
                }
                if (!levelDone.isPlaying) { levelDone.Play(); }
            }
        }
        
        if (scene.name == "intro" && player1met == true && player2met == true)
        {
            PersistentGameMgr.Instance.PlayGameMusic();
            SceneManager.LoadScene(nextLevelName);
        }

        if (scene.name == "level6" && player1met == true && player2met == true)
        {
            PersistentGameMgr.Instance.EndGame();
            GameObject durationObject = GameObject.Find("GameDuration");
            GameObject durationPenaltyObject = GameObject.Find("GameDurationPenalty");
            durationObject.GetComponent<MeshRenderer>().enabled = true;
            durationPenaltyObject.GetComponent<MeshRenderer>().enabled = true;
            
            // Each death adds 10 seconds: 125 s played with 2 deaths gives 145, shown as 2min,
            // 25sec.
            float gameDurationAndPenalty = PersistentGameMgr.Instance.gameDuration + (PersistentGameMgr.Instance.nrDies*10);
            int minutes = Mathf.FloorToInt(gameDurationAndPenalty / 60);
            int seconds = Mathf.FloorToInt(gameDurationAndPenalty % 60);
            durationObject.GetComponent<TextMesh>().text = minutes.ToString() + "min, " + seconds.ToString() + "sec";
            durationPenaltyObject.GetComponent<TextMesh>().text = "Die penalty: " + PersistentGameMgr.Instance.nrDies.ToString() + " *10sec";
            bool newHighscore = false;
            // This block runs on every physics step while both players stay inside, so
            // top10updated keeps the file from being read and rewritten more than once.
            if (!top10updated)
            {
                LoadScores();
                // The score is the penalised time in whole seconds, and a lower value ranks
                // higher.
                newHighscore = AddScore(minutes * 60 + seconds, PersistentGameMgr.Instance.playerInitials);
                top10updated = true;
                if (newHighscore == true)
                {
                    GameObject congratsTop10 = GameObject.Find("PlaneCongratsTop10");
                    congratsTop10.GetComponent<MeshRenderer>().enabled = true;
                }
                else
                {
                    GameObject congrats = GameObject.Find("PlaneCongrats");
                    congrats.GetComponent<MeshRenderer>().enabled = true;
                }
            }
            GameObject BlockersObject = GameObject.Find("Blockers");
            BlockersObject.GetComponent<BoxCollider>().enabled = true;
            if (!levelDone.isPlaying && !gameFinishedSoundPlayed) { levelDone.Play(); gameFinishedSoundPlayed = true; }
        }

    }

    void OnTriggerEnter (Collider other) {
		if (other.gameObject.CompareTag("Player")) {
            Player p = other.GetComponent<Player>();
            if (p.PlayerNR == 1) { player1met = true;}
            if (p.PlayerNR == 2) { player2met = true;}
        }
	}

    void OnTriggerExit(Collider other) {
        if (other.gameObject.CompareTag("Player")) {
            Player p = other.GetComponent<Player>();
            if (p.PlayerNR == 1) { player1met = false; }
            if (p.PlayerNR == 2) { player2met = false; }
        }
    }



    //https://stackoverflow.com/questions/15575212/read-a-file-and-return-as-array-c-sharp/15575308

    void LoadScores() {
        //1) load filex
        
        string inputFileName = "jewels_Data/tcj-scores.txt";

       // Expects a name line then a score line for each of the 10 places; int.Parse throws if a
       // score line is missing or not a number.
       StreamReader sr = new StreamReader(inputFileName);  

        //alle names en scores inlezen
        for (int i = 0; i < 10; i++)
        {
          _names[i] = sr.ReadLine();
          string scoreLine = sr.ReadLine();
          _scores[i] = int.Parse(scoreLine);
        }
  
        sr.Close();
    }

    bool AddScore(int pScore, string pInitials)
    {
        // The list runs from lowest to highest time, so a time above the tenth entry is not added;
        // a time equal to the tenth entry leaves i at 9 and takes that last place.
        if (pScore > _scores[9]) { return false; }
        int i = 9;
                                        // 1) zoek de eerste plaats waar de score hoger is dan pScore
        for(int j = 0; j < 10; j++)
        {
            // With stored times 100, 200, 400 and pScore 300, the loop stops at j = 2, so the new
            // entry goes in at index 2.
            if (pScore < _scores[j])   // kan nog net in Top10 komen
            {
                i = j;
                break;
            }
        }
        // 2) huidige score dient ingevoegd te worden op plaats i
        string inputFileName = "jewels_Data/tcj-scores.txt";
        StreamWriter sw = new StreamWriter(inputFileName);  

        // 3) zet nu de score-lijst in het bestand op schijf
        for (int j = 0; j < i; j++)
        {
            sw.WriteLine(_names[j]);    // alle namen
            sw.WriteLine(_scores[j]);   // en scores tot en met plaats i-1
        }
        sw.WriteLine(pInitials);        // plaats nu de nieuwe recordhouder
        sw.WriteLine(pScore);           // in de highscorelijst
        // This loop stops at index 8, so the old tenth entry drops off and the file still holds 10
        // name and score pairs.
        for (int j = i; j < 9; j++)     // kopieer de rest van de lijst
        {
            sw.WriteLine(_names[j]);    // alle namen
            sw.WriteLine(_scores[j]);   // en scores vanaf plaats i
        }
        sw.Close();
        return true;
    }
}
