/*
 * Fills a ten-row high-score table on Start from a text file, showing each name with its time as
 * minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class scoreloader : MonoBehaviour
{
    private string[] names = new string[10];
    private string[] scores = new string[10];
    private GameObject[] namesVisual = new GameObject[10];
    private GameObject[] scoresVisual = new GameObject[10];

    void Awake()
    {
        for (int i = 0; i < 10; ++i)
        {
            // The scene must contain Name1 to Name10 and Time1 to Time10, each with a Text
            // component.
            namesVisual[i] = GameObject.Find("Name" + (i + 1));
            scoresVisual[i] = GameObject.Find("Time" + (i + 1));
        }
    }
    void Start()
    {
        LoadScores();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void LoadScores()
    {
        // The relative path resolves against the working directory. The file must hold at least 20
        // lines alternating a name and a whole number of seconds.
        string pathTemp = "jewels_Data/tcj-scores.txt";
        StreamReader inStreamTemp = new StreamReader(pathTemp);
        for (int i = 0; i < 10; ++i)
        {
                names[i] = inStreamTemp.ReadLine();
                scores[i] = inStreamTemp.ReadLine();
			namesVisual[i].GetComponent<Text>().text= names[i];
			int seconds=int.Parse(scores[i]);
            // Integer division already floors here. For example, 75 shows as 1:15 and 9 as 0:09.
            int minutes = Mathf.FloorToInt(seconds / 60);
            int remainingSeconds = Mathf.FloorToInt(seconds % 60);
            if (remainingSeconds < 10)
            {
				scoresVisual[i].GetComponent<Text>().text= minutes.ToString() + ":0" + remainingSeconds.ToString();
            }
            else
            {
				scoresVisual[i].GetComponent<Text>().text= minutes.ToString() + ":" + remainingSeconds.ToString();
            }
        }
        inStreamTemp.Close();
    }
}
