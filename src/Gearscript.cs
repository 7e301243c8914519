/*
 * Gear pickup. The first player to enter the trigger becomes the carrier, and each frame both this
 * object and the separate Gear object are placed 2.5 above and 0.2 along z from that player. This
 * continues until finished is set.
 */
using UnityEngine;

public class Gearscript : MonoBehaviour
{
    public bool pickedUp;
    public bool finished;
    private Player playerRef;
    private GameObject visibleGearRef;
    private AudioSource pickupSound;

    void Awake()
    {
        visibleGearRef = GameObject.Find("Gear");
        pickedUp = false;
        pickupSound = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (pickedUp && !finished)
        {
            Vector3 pos = playerRef.transform.position;
            pos.y += 2.5f;
            pos.z += 0.2f;
            visibleGearRef.transform.position = pos;
            gameObject.transform.position = pos;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!pickedUp && !finished)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                playerRef = other.gameObject.GetComponent<Player>();
                pickedUp = true;
                pickupSound.Play();
                // Turning off the collider and making the body kinematic stop physics from
                // fighting the position written each frame.
                visibleGearRef.GetComponent<BoxCollider>().enabled = false;
                visibleGearRef.GetComponent<Rigidbody>().isKinematic = true;
            }
        }
    }
}
