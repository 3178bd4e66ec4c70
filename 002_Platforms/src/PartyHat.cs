/*
 * Shows a hidden party hat only if it has not been found yet and, when gamemodeApperance is set,
 * only in that game mode. Aiming at it from within 8 units and interacting hides it, credits it to
 * the achievement manager and plays a sound. When updatePlayerPref is set, the hat is also marked
 * found in player data and saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartyHat : MonoBehaviour
{
    public int partyHatId;
    public GameObject partyHatObject;
    public GameController gameController;
    public Transform player;
    public string gamemodeApperance;

    public bool updatePlayerPref;

    public void Start()
    {
        StartCoroutine(CheckPartyHatStatus());
    }

    public IEnumerator CheckPartyHatStatus()
    {
        // Waiting until the end of the first frame lets every other object's Start run before
        // player data and mode are read.
        yield return new WaitForEndOfFrame();

        // A value of 0 means not found, and partyHatId must be a valid index into partyHatFound.
        if(gameController.playerDataMan.playerData.partyHatFound[partyHatId] == 0)
        {
            // An empty gamemodeApperance shows the hat in every mode.
            if(gamemodeApperance == "")
            {
                partyHatObject.SetActive(true);
            }
            else if(gameController.mode == gamemodeApperance)
            {
                partyHatObject.SetActive(true);
            }
            else
            {
                partyHatObject.SetActive(false);
            }
        }
        else
        {
            partyHatObject.SetActive(false);
        }

        StopCoroutine(CheckPartyHatStatus());
    }

    public void Update()
    {
        if(!Application.isMobilePlatform)
        {
            if((Input.GetMouseButtonDown(0) && Time.timeScale != 0f || gameController.playerScript.controllerInteract && Time.timeScale != 0f))
            {
                RaycastHit hit;
                if(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit) && hit.transform == transform && hit.transform.tag == "PartyHat" & Vector3.Distance(player.position, transform.position) <= 8)
                {
                    // Without updatePlayerPref the hat still vanishes and counts for the
                    // achievement, but stays unfound in saved data and shows again on the next
                    // load.
                    if(updatePlayerPref)
                    {
                        gameController.playerDataMan.playerData.partyHatFound[partyHatId] = 1;
                        gameController.playerDataMan.SavePlayerData();
                    }
                    partyHatObject.SetActive(false);
                    gameController.achievementManager.EarnPartyHat();
                    gameController.gcAudioSources[0].PlayOneShot(gameController.gcAudioClips[17]);
                }
            }
        }
        else
        {
            RaycastHit hit;
            // On mobile the player's isInteracting flag replaces click and controller input.
            if(gameController.playerScript.isInteracting && Time.timeScale != 0f && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit) && hit.transform == transform && hit.transform.tag == "PartyHat" & Vector3.Distance(player.position, transform.position) <= 8)
                {
                    if(updatePlayerPref)
                    {
                        gameController.playerDataMan.playerData.partyHatFound[partyHatId] = 1;
                        gameController.playerDataMan.SavePlayerData();
                    }
                    partyHatObject.SetActive(false);
                    gameController.achievementManager.EarnPartyHat();
                    gameController.gcAudioSources[0].PlayOneShot(gameController.gcAudioClips[17]);
                }
        }
    }
}
