using UnityEngine;

/// <summary>
/// The top trigger puts a player into sliding with input off; the bottom trigger (zipBottom) gives
/// control back.
/// </summary>
public class Zipline : MonoBehaviour
{

    private Player[] playerRef = new Player[2];
    public bool zipBottom = false; //zipbottom is een marker object dat op de onderste object gezet moet worden wanner de speler die volledig heeft moeten vervoeren
    private GameObject invisibleSlope; //hulp object onder de zipline
    private GameObject hookModelRef; // ref naar het hook 3d img voor dat de player deze kan bekijken

    //deze 2 bepalen of beide spelers weergekeerd zijn
    private bool p1down;
    private bool p2down;


    void Awake(){
        invisibleSlope = GameObject.Find("InvisibleSlope");
        hookModelRef = GameObject.Find("HookModel");
    }

    void Start()
    {
        // Assumes exactly two Player-tagged objects exist; fewer throws, and each is slotted by
        // PlayerNR rather than find order.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        if(players[0].GetComponent<Player>().PlayerNR == 1){
            playerRef[0] = players[0].GetComponent<Player>();
        }

        if(players[0].GetComponent<Player>().PlayerNR == 2){
            playerRef[1] = players[0].GetComponent<Player>();
        }

        if(players[1].GetComponent<Player>().PlayerNR == 1){
            playerRef[0] = players[1].GetComponent<Player>();
        }

        if(players[1].GetComponent<Player>().PlayerNR == 2){
            playerRef[1] = players[1].GetComponent<Player>();
        }

        invisibleSlope.SetActive(false);
        hookModelRef.SetActive(false);
    
        p1down = false;
        p2down = false;
    }

    private void OnTriggerEnter(Collider other){
        if(other.gameObject.CompareTag("Player")){
            int id = other.gameObject.GetComponent<Player>().PlayerNR;            
            
            
            // Only the top trigger shows the slope and the hook; the bottom trigger never hides
            // the hook.
            if(zipBottom == false){ //beginnn dus niet op onderste punt is 
                
                invisibleSlope.SetActive(true);


                if(hookModelRef != null)
                    hookModelRef.SetActive(true);
                
                // PlayerNR must be 1 or 2, since it indexes playerRef directly.
                playerRef[id-1].isSliding = true;
                playerRef[id-1].processHIDInput = false;

            }else{

                playerRef[id-1].isSliding = false;
                playerRef[id-1].processHIDInput = true;

                if(id == 1){
                    p1down = true;
                }

                if(id == 2){
                    p2down = true;
                }

                // The helper slope stays active until both players have reached the bottom, so the
                // second player can still slide.
                if(p1down && p2down){//als beide spelers down zijn dan schakelen we terug om
                    invisibleSlope.SetActive(false);
                    
                }

                
            }
            
            
        }
    }
}
