/*
 * Picks the scene to load when the player touches the exit during finale mode. The choice depends
 * on the map type, on party mode and its level, and on whether the saved data says the player is
 * playing as the hacker.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameJolt;
using GameJolt.API;

public class ElevatorTrigger : MonoBehaviour
{
    public GameController gameController;

    public bool isClassicMap;
    public bool inPartyMode;
    public int partyModeLvl; //1=middle school. 2+=all other levels

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player" && gameController.finaleMode == true)
        {
            if(inPartyMode==false)
            {
                // Non-classic maps always load Ending and, in genuine mode, request a trophy
                // first. The classic map loads Win unless playingAsHacker is set.
                if(isClassicMap==false)
                {
                    if(gameController.inGenuineMode==true)
                    {
                        gameController.UnlockGamejoltTrophy(167089, true, false);
                    }
                    SceneManager.LoadScene("Ending");
                }
                else
                {
                    if(gameController.playerDataMan.playerData.playingAsHacker==false)
                    {
                        SceneManager.LoadScene("Win");
                    }
                    else
                    {
                        SceneManager.LoadScene("Ending");
                    }
                }
            }
            else
            {
                // A party level below 1 matches neither branch, so in that case touching the exit
                // loads nothing.
                if(partyModeLvl==1)
                {
                    gameController.UnlockGamejoltTrophy(168896, true, false);
                    SceneManager.LoadScene("School Remastered Party");
                }
                else if(partyModeLvl >= 2)
                {
                    gameController.UnlockGamejoltTrophy(168897, true, false);
                    SceneManager.LoadScene("CakeEnding");
                }
            }
        }
    }
}
