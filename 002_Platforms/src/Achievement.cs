/*
 * Shows the pop-up of an earned achievement or a found party hat. The callers set and save the
 * achievement's flag and play its sound themselves; ids 0 to 7 follow the order of PlayerData's
 * ach* fields. The pop-up hides itself after popupTime seconds, and a newer one replaces it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Achievement : MonoBehaviour
{
    public GameObject achievementPopup;                     //Panel shown when something is earned
    public TMP_Text achievementTitle;                       //Name of the earned achievement
    public TMP_Text achievementDescription;                 //Line under the name
    public Image achievementIcon;
    public Sprite[] achievementIcons;                       //One per achievement id, then the party hat's
    public string[] achievementNames = { "Starting Out", "Notebook Collecting Machine", "Baldi Is Broken", "Playtime Scissors Sad", "Camping Is Fun", "Faster Than Time", "The Odd Pumpkin", "You Found Them All" };
    public float popupTime = 5f;
    public PlayerDataManager playerDataMan;                 //Save file, also read by CampingManager through this
    private Coroutine popupRoutine;

    public void EarnAchievement(int id)
    {
        ShowPopup(achievementNames[id], "Achievement Unlocked!", id);
    }

    public void EarnPartyHat()
    {
        int found = 0;
        foreach (int hat in playerDataMan.playerData.partyHatFound)
        {
            if (hat == 1)
                found++;
        }
        ShowPopup("Party Hat Found!", found + "/" + playerDataMan.playerData.partyHatFound.Length + " Found", achievementNames.Length);
    }

    private void ShowPopup(string title, string description, int iconId)
    {
        achievementTitle.text = title;
        achievementDescription.text = description;
        if (iconId < achievementIcons.Length)
            achievementIcon.sprite = achievementIcons[iconId];
        achievementPopup.SetActive(true);
        if (popupRoutine != null)
            StopCoroutine(popupRoutine);
        popupRoutine = StartCoroutine(HidePopup());
    }

    private IEnumerator HidePopup()
    {
        yield return new WaitForSecondsRealtime(popupTime);
        achievementPopup.SetActive(false);
        popupRoutine = null;
    }
}
