/*
 * When the object named GearTrigger enters this trigger, it marks the gear script, drops the
 * visible gear under physics, and starts raising the door block. Update then lifts the block at a
 * steady rate until it reaches raiseBlockTop, playing a voice line once and a repeating raise
 * sound.
 */
using UnityEngine;

public class stashtrigger : MonoBehaviour
{
    Gearscript gearRef;
    GameObject visibleGearRef;
    GameObject doorBlockRef;
    bool removingBlock;
    bool blockGone;
    bool voPlayed;

    public float raiseBlockTop;
    private AudioSource dropSound;
    private AudioSource blockRaiseSound;
    private AudioSource voGateOpening;

    void Awake () 
    {
        gearRef = GameObject.Find("GearTrigger").GetComponent<Gearscript>();
        visibleGearRef = GameObject.Find("Gear");
        doorBlockRef = GameObject.Find("Doorblock");

        // This object needs three AudioSources, ordered as drop, block raise and gate-opening
        // voice.
        AudioSource[] audioSources = GetComponents<AudioSource>();
        dropSound = audioSources[0];
        blockRaiseSound = audioSources[1];
        voGateOpening = audioSources[2];

        removingBlock = false;
        blockGone = false;
        voPlayed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(removingBlock)
        {
            // voPlayed limits the voice line to one play for the lifetime of this object.
            if(removingBlock && !blockGone && !voPlayed)
            {
                voGateOpening.Play();
                voPlayed = true;
            }
             // The raise sound restarts whenever it ends, so it repeats while the block is moving.
             if (!blockRaiseSound.isPlaying)
            {
                blockRaiseSound.Play();
            }
            Vector3 tempv = doorBlockRef.transform.position;
            // The block rises at 0.7 units per second. For example, from y 1.8 to a raiseBlockTop
            // of 4.6 takes 4 seconds.
            if(tempv.y< raiseBlockTop )
            {
                tempv.y += 0.7f * Time.deltaTime;
                doorBlockRef.transform.position = tempv;
            } else
            {
                blockGone = true;
                removingBlock = false;
                blockRaiseSound.Stop();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        //Check if this is the gearbox
        if (other.gameObject.name == "GearTrigger")
        {
            gearRef.pickedUp = false;
            gearRef.finished = true;

            // Turning the gear and enabling its collider and non-kinematic body lets it fall under
            // physics.
            visibleGearRef.transform.Rotate(new Vector3(-90.0f, 0.0f, 0.0f));
            dropSound.Play();
            visibleGearRef.GetComponent<BoxCollider>().enabled = true;
            visibleGearRef.GetComponent<Rigidbody>().isKinematic = false;

            //Remove block
            if(!blockGone)
            {
                // Once blockGone is set, later entries still drop the gear but never raise the
                // block again.
                removingBlock = true;
            }
            

            

        }
    }
}
