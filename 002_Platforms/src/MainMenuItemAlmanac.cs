/*
 * Runs the item almanac on the main menu. Once saved player data is loaded, each item button whose
 * found flag is still zero is made non-interactable, and a prompt is chosen for touch or pointer
 * input. ShowItemStats then replaces that prompt with a fixed description for a given item number.
 * Button i and found flag i are paired by position, so the order of the button array has to match
 * the order of the saved flags.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainMenuItemAlmanac : MonoBehaviour
{
    /// <summary>
    /// Indexed in step with playerData.itemFound. It needs at least as many entries as that array,
    /// or the loop in CheckIfItemFound reads past its end and throws.
    /// </summary>
    public Button[] itemButtons;
    /// <summary>
    /// Shared by the start-up prompt and every item description; each write replaces the whole
    /// text.
    /// </summary>
    public TMP_Text itemStatsText;
    public PlayerDataManager playerDataMan;
    public void Start()
    {
        // Loading comes first because CheckIfItemFound reads itemFound from the loaded data.
        playerDataMan.LoadPlayerData();
        CheckIfItemFound();

        // Mobile builds say Tap and all others say Click; the rest of the prompt is the same.
        if(!Application.isMobilePlatform)
            itemStatsText.text = "Click On A Found Item (Non-Blacked Out Ones) To See It's Information!";
        else
            itemStatsText.text = "Tap On A Found Item (Non-Blacked Out Ones) To See It's Information!";
    }
    /// <summary>
    /// Only ever turns buttons off. A flag of 0 disables the button, and any other value leaves it
    /// as it was set in the scene. Calling this again after an item is found does not re-enable a
    /// button that was already disabled.
    /// </summary>
    public void CheckIfItemFound()
    {
        for(int i = 0; i < playerDataMan.playerData.itemFound.Length; i++)
        {
            if(playerDataMan.playerData.itemFound[i] == 0)
            {
                itemButtons[i].interactable = false;
            }
        }
    }
    /// <summary>
    /// Maps item numbers 0 to 15 to a four-line description split by \n. Any other number falls
    /// through every branch and leaves the current text unchanged. Example: 6 shows the Quarter
    /// entry with an amount of 5.
    /// </summary>
    public void ShowItemStats(int itemVal)
    {
        if(itemVal == 0)
            itemStatsText.text = "Name: Nothing \nFound In: ? \nAbout: How Did You Access This? \nAmount In School: ?";
        else if(itemVal == 1)
            itemStatsText.text = "Name: Alarm Clock \nFound In: Classrooms, Cafeteria \nAbout: Attracts Baldi To Where The Clock Rings \nAmount In School: 2";
        else if(itemVal == 2)
            itemStatsText.text = "Name: Bsoda \nFound In: Classrooms, Cafeteria \nAbout: Pushes Back Characters \nAmount In School: 2";
        else if(itemVal == 3)
            itemStatsText.text = "Name: Handy Dollar \nFound In: Classrooms \nAbout: Lets You Buy Teleporters From The Rare Machine \nAmount In School: 1";
        else if(itemVal == 4)
            itemStatsText.text = "Name: Swinging Door Lock \nFound In: Classrooms, Faculty Rooms \nAbout: Locks Swinging Doors \nAmount In School: 2";
        else if(itemVal == 5)
            itemStatsText.text = "Name: Principal's Key \nFound In: Faculty Rooms \nAbout: Unlocks Locked Regular Doors \nAmount In School: 1";
        else if(itemVal == 6)
            itemStatsText.text = "Name: Quarter \nFound In: Starting Area, Classrooms, Cafeteria, Playground \nAbout: Used On Vending Machines To Buy Items \nAmount In School: 5";
        else if(itemVal == 7)
            itemStatsText.text = "Name: Safety Scissors \nFound In: Starting Area, Classrooms, Playground \nAbout: Can Cut Playtime's Jumprope And 1st Prize's Wires \nAmount In School: 3";
        else if(itemVal == 8)
            itemStatsText.text = "Name: Baldi's Least Favorite Tape \nFound In: Faculty Rooms \nAbout: Distracts Baldi With A Loud Noise \nAmount In School: 2";
        else if(itemVal == 9)
            itemStatsText.text = "Name: Dangerous Teleporter \nFound In: Mystery Room, Principal's Office (During Party Event) \nAbout: Teleports You To A Random Location \nAmount In School: 1 (2 During Party Event)";
        else if(itemVal == 10)
            itemStatsText.text = "Name: WD-NoSquee (Door Type) \nFound In: Classrooms, Principal's Office \nAbout: Makes Regular Doors Silent When Opened \nAmount In School: 2";
        else if(itemVal == 11)
            itemStatsText.text = "Name: Energy Flavored Zesty Bar \nFound In: Classrooms \nAbout: Increases Your Stamina To 200% \nAmount In School: 2";
        else if(itemVal == 12)
            itemStatsText.text = "Name: Big Ol' Boots \nFound In: Gotta Sweep's Closet \nAbout: Lets You Walk Through 1st Prize And Gotta Sweep Without Being Affected \nAmount In School: 1";
        else if(itemVal == 13)
            itemStatsText.text = "Name: An Apple For Baldi \nFound In: Principal's Office \nAbout: Makes Baldi Stop And Eat The Apple For 20 Seconds \nAmount In School: 1";
        else if(itemVal == 14)
            itemStatsText.text = "Name: Chewsi Speedy Bar \nFound In: Faculty Rooms \nAbout: Makes You 2x Faster For 15 Seconds \nAmount In School: 1";
        else if(itemVal == 15)
            itemStatsText.text = "Name: Principal Banner \nFound In: Principal's Office \nAbout: Bans The Principal By Temporarily Removing Him From The Schoolhouse For Between 30 And 45 Seconds. \nAmount In School: 1";
    }
}
