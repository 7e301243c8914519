/*
 * Creates a player from a prefab at this spawn point during Awake, then sets its player number,
 * mouse aiming, starting hook and Fat flag before the player's own Start runs.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
    public GameObject player;
    public int playerID;

    public bool SpawnGun;

    public bool lovesBurgers;
    public bool mouseShoot;

    //we are spawning a player based on the prefab player
    void Awake()
    {
        GameObject spawnedPlayer = Instantiate(player, this.transform.position, transform.rotation);
        // Without the persistent manager, the inspector values of playerID and mouseShoot are used
        // unchanged.
        if (PersistentGameMgr.Instance == null)
        {
            //Only for dev scene testing
            spawnedPlayer.GetComponent<Player>().PlayerNR = playerID;
            if (mouseShoot)
            {
                spawnedPlayer.GetComponent<Player>().MouseShoot = true;
            }
        }
        else
        {
            // Instantiate names copies with a (Clone) suffix, and a match picks the manager's id.
            // Any other prefab keeps the inspector playerID. For example, JakePlayerId 2 with
            // playerUsesMouseKbd 2 gives Jake PlayerNR 2 and mouse aim.
            if (spawnedPlayer.GetComponent<Player>().name == "Jake(Clone)")
            {
                playerID = PersistentGameMgr.Instance.JakePlayerId;
            }
            if (spawnedPlayer.GetComponent<Player>().name == "Ollie(Clone)")
            {
                playerID = PersistentGameMgr.Instance.OlliePlayerId;
            }
            spawnedPlayer.GetComponent<Player>().PlayerNR = playerID;
            if (playerID == PersistentGameMgr.Instance.playerUsesMouseKbd)
            {
                spawnedPlayer.GetComponent<Player>().MouseShoot = true;
            }
        }
        if (SpawnGun)
        {
            // Passing false equips the hook without playing pickup sounds.
            spawnedPlayer.GetComponent<Player>().EquipHook(false);
        }
        if (lovesBurgers)
        {
            spawnedPlayer.GetComponent<Player>().Fat = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
