/*
 * Runs the jewel pickup trap. When a Player enters this trigger, it reveals the win condition and
 * alarm lights, plays sounds, and starts lowering a cage and a door block. Once the block is down,
 * a fail panel appears and a voice line plays once. Awake finds these objects by name and hides
 * them, so they must exist and be active at that point, since GameObject.Find skips inactive
 * objects.
 */
using UnityEngine;

public class pickupjewels : MonoBehaviour
{
    bool blocksFalling;
    bool cageDown;
    bool blockerDown;
    bool voPlayed;
    private AudioSource pickupJewelsSound;
    private AudioSource alarmSound;
    private AudioSource voNotGonnaWorkTryAgain;
    private AudioSource spotsOnSound;
    
    private GameObject winCondition;
    private GameObject alarmLight1;
    private GameObject alarmLight2;
    private GameObject cageRef;
    private GameObject doorblockRef;
    private GameObject introFailRef;

    void Awake()
    {
        // This object needs four AudioSources, ordered as pickup, alarm, try-again voice and
        // spotlight sound.
        AudioSource[] audioSources = GetComponents<AudioSource>();
        pickupJewelsSound = audioSources[0];
        alarmSound = audioSources[1];
        voNotGonnaWorkTryAgain = audioSources[2];
        spotsOnSound = audioSources[3];
        voPlayed = false;

        cageRef = GameObject.Find("Cage");
        doorblockRef = GameObject.Find("Doorblock");
        introFailRef = GameObject.Find("PlaneFailed");
        winCondition = GameObject.Find("WinCondition");
        alarmLight1 = GameObject.Find("AlarmLight1");
        alarmLight2 = GameObject.Find("AlarmLight2");
        winCondition.SetActive(false);
        alarmLight1.SetActive(false);
        alarmLight2.SetActive(false);
        introFailRef.SetActive(false);

        blocksFalling = false;
        cageDown = false;
        blockerDown = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(blocksFalling)
        {
            if(!cageDown)
            {
                Vector3 tempv = cageRef.transform.position;
                // The cage drops 5 units per second until it is at or below y 2.7, and it can pass
                // that height by one step. For example, from 2.75 with a 0.02 s frame it lands at
                // 2.65.
                if (tempv.y > 2.7f)
                {
                    tempv.y -= 5.0f * Time.deltaTime;
                } else
                {
                    cageDown = true;
                }
                cageRef.transform.position = tempv;
            }
            if(!blockerDown)
            {
                Vector3 tempv = doorblockRef.transform.position;
                // The door block lowers more slowly, at 1.75 units per second, down to y 1.8.
                if (tempv.y > 1.8)
                {
                    
                    tempv.y -= 1.75f * Time.deltaTime;
                } else
                {
                    blockerDown = true;
                }
                doorblockRef.transform.position = tempv;

                
            }


        }

        // blockerDown never clears, so this runs every frame afterward, while voPlayed limits the
        // voice line to one play.
        if (blockerDown)
        {
            if(!introFailRef.activeSelf)
            {
                introFailRef.SetActive(true);
            }
            if(!voPlayed)
            {
                voNotGonnaWorkTryAgain.Play();
                voPlayed = true;
            }
        }
    }

     void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.CompareTag("Player"))
        {

            winCondition.SetActive(true);
            spotsOnSound.Play();
            alarmLight1.SetActive(true);
            alarmLight2.SetActive(true);

            blocksFalling = true;
            pickupJewelsSound.Play();
            alarmSound.Play();

            // Hiding the mesh and disabling the collider stops the pickup from being seen or
            // triggered again.
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }
}
