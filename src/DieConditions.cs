/*
 * On each physics step, checks whether either of the two Player-tagged objects has left the
 * vertical band between deathMinY and deathMaxY. The first time one has, it records a death, plays
 * the try-again voice line and reloads levelName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DieConditions : MonoBehaviour
{
    public float deathMinY;
    public float deathMaxY;
    public string levelName;
    private bool retrying;

    void FixedUpdate()
    {
        // Both players get identical checks, so it does not matter which of the two found objects
        // is called jake or ollie.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        GameObject jake = players[0];
        GameObject ollie = players[1];

        bool shouldRetry = false;

        // The band is inclusive: a y exactly equal to deathMinY or deathMaxY does not trigger a
        // retry.
        if (jake.transform.position.y < deathMinY)
        {
            shouldRetry = true;
        }

        if (jake.transform.position.y > deathMaxY)
        {
            shouldRetry = true;
        }

        if (ollie.transform.position.y < deathMinY)
        {
            shouldRetry = true;
        }

        if (ollie.transform.position.y > deathMaxY)
        {
            shouldRetry = true;
        }

        //Start this level from beginning
        if (shouldRetry == true && !retrying)
        {
            retrying = true;
            PersistentGameMgr.Instance.AddDie();
            PersistentGameMgr.Instance.PlayVoTryAgain();
            // The check runs every physics step until the reload takes effect; only the first counts.
            SceneManager.LoadScene(levelName);
        }
    }
}
