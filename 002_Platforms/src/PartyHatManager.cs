/*
 * Counts the found party hats in player data at Start and enables the celebration mode button only
 * once all of them are found. Until then it shows the remaining count on gamemode page 2.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class PartyHatManager : MonoBehaviour
{
    public Button partyModeButton;
    public int partyHatsFound;
    public GameObject partyHatBox;
    public bool allFound;
    public TMP_Text partyHatText;
    public MainMenu mainMenu;

    public void Start()
    {
        CheckProgress();
    }

    public void Update()
    {
        // The count comes only from CheckProgress, so a hat found later is shown only after
        // CheckProgress runs again.
        if(!allFound)
        {
           if (mainMenu.gamemodePage == 2)
            {
                partyHatBox.SetActive(true);
                // For example, with 10 hats and 7 found the text reads 3 left and (7/10 Found).
                partyHatText.text = "Only <size=44><color=yellow><u>" + Mathf.RoundToInt(mainMenu.playerDataMan.playerData.partyHatFound.Length - partyHatsFound) + "</u></color></size> More Party Hat(s) Left To Find Before You Unlock Celebration Mode! <color=green>(" + Mathf.RoundToInt(partyHatsFound) + "/" + mainMenu.playerDataMan.playerData.partyHatFound.Length + " Found)</color>"; 
            } 
            else
            {
                partyHatBox.SetActive(false);
                partyHatText.text = "";
            } 
        }
    }

    public void CheckProgress()
    {
        partyHatsFound = 0;
        
        for(int i = 0; i < mainMenu.playerDataMan.playerData.partyHatFound.Length; i++)
        {
            // Only an entry of exactly 1 counts as found.
            if(mainMenu.playerDataMan.playerData.partyHatFound[i] == 1)
            {
                partyHatsFound++;
            }
        }

        // An empty array also passes, because 0 is at least 0, and this unlocks the mode.
        if(partyHatsFound >= mainMenu.playerDataMan.playerData.partyHatFound.Length)
        {
            partyModeButton.interactable = true;
            partyHatBox.SetActive(false);
            allFound = true;
        }
        else
        {
            partyModeButton.interactable = false;
            allFound = false;
        }
    }
}
