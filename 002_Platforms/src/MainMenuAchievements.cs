/*
 * Shows the achievement gallery. Start loads player data, changes the hint text on mobile and
 * calls CheckIfUnlocked. That method copies the eight saved achievement flags into
 * unlockedAchievements and turns the matching images white. GetAchievementInfo then uses that
 * array to choose between the unlocked and locked description for the selected entry.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainMenuAchievements : MonoBehaviour
{
    public TMP_Text achievementText;
    public bool[] unlockedAchievements;
    public Image[] achievementImages;
    public TMP_Text achievementInfo;
    public TMP_Text unlockedStatus;
    public string[] achInfoStringUnlocked;
    public string[] achInfoStringLocked;
    public PlayerDataManager playerDataMan;
    public void Start()
    {
        playerDataMan.LoadPlayerData();
        if (Application.isMobilePlatform == true)
        {
            achievementText.text = "Tap On An Achievement Below To View It!";
        }
        CheckIfUnlocked();
    }

    public void CheckIfUnlocked()
    {
        // Index order matches the flags: 0 to 6 are the seven regular achievements and 7 is the
        // award for all of them. Flags are only ever set, never cleared, so a locked image keeps
        // whatever color the scene gave it.
        if (playerDataMan.playerData.achStartingOut == true)
        {
            unlockedAchievements[0] = true;
            achievementImages[0].color = Color.white;
        }
        if (playerDataMan.playerData.achNotebookCollectingMachine == true)
        {
            unlockedAchievements[1] = true;
            achievementImages[1].color = Color.white;
        }
        if (playerDataMan.playerData.achBaldiIsBroken == true)
        {
            unlockedAchievements[2] = true;
            achievementImages[2].color = Color.white;
        }
        if (playerDataMan.playerData.achPlaytimeScissorsSad == true)
        {
            unlockedAchievements[3] = true;
            achievementImages[3].color = Color.white;
        }
        if (playerDataMan.playerData.achCampingIsFun == true)
        {
            unlockedAchievements[4] = true;
            achievementImages[4].color = Color.white;
        }
        if (playerDataMan.playerData.achFasterThanTime == true)
        {
            unlockedAchievements[5] = true;
            achievementImages[5].color = Color.white;
        }
        if (playerDataMan.playerData.achTheOddPumpkin == true)
        {
            unlockedAchievements[6] = true;
            achievementImages[6].color = Color.white;
        }
        if (playerDataMan.playerData.achYouFoundThemAll == true)
        {
            unlockedAchievements[7] = true;
            achievementImages[7].color = Color.white;
        }
    }

    public void GetAchievementInfo(int achievementNumber)
    {
        // achievementNumber must be a valid index in unlockedAchievements and in both description
        // arrays.
        if (unlockedAchievements[achievementNumber])
        {
            achievementInfo.text = achInfoStringUnlocked[achievementNumber];
            unlockedStatus.text = "Unlocked? <color=yellow>Yes</color>";
        }
        else
        {
            achievementInfo.text = achInfoStringLocked[achievementNumber];
            unlockedStatus.text = "Unlocked? <color=blue>No</color>";
        }
    }
    
}
