/*
 * Sends the gun back to GunSpawnPos, rotated 90 degrees about z, whenever it falls to the
 * DieCondition object's deathMinY, and plays its clip.
 */
using UnityEngine;

public class DroppedGun : MonoBehaviour
{
    private GameObject spawnPosRef;
    private GameObject dieConditionsRef;
    private AudioSource voTryAgain;

    private void Awake()
    {
        voTryAgain = GetComponent<AudioSource>();
    }

    void Start()
    {
        spawnPosRef = GameObject.Find("GunSpawnPos");
        dieConditionsRef = GameObject.Find("DieCondition");
    }

    void Update()
    {
        // Without a DieCondition object in the scene, the gun is never respawned.
        if (dieConditionsRef != null)
        {
            float minY = dieConditionsRef.GetComponent<DieConditions>().deathMinY;
            if (transform.position.y <= minY)
            {
                transform.position = spawnPosRef.transform.position;
                transform.rotation = Quaternion.Euler(0, 0, 90);
                voTryAgain.Play();
            }
        }
    }
}
