/*
 * Shows a hidden pumpkin sprite that matches the game's day or night setting, and grants a
 * one-time achievement when the player touches it. Start hides both sprites, and a moment later
 * CheckForGc turns one on based on the controller's dayNightMode. It shows neither if the
 * controller is missing or the mode is not Day, Night or Auto. The trigger saves the achievement
 * flag through the same controller.
 */
using UnityEngine;

public class JSPumpkin : MonoBehaviour
{
    public SpriteRenderer dayPumpkin;
    public SpriteRenderer nightPumpkin;

    public GameController gc;

    // Start is called before the first frame update
    void Start()
    {
        // Disable both
        dayPumpkin.enabled = false;
        nightPumpkin.enabled = false;

        // The delay lets the check read dayNightMode a hundredth of a second after Start instead
        // of during it.
        Invoke("CheckForGc", 0.01f);
    }

    public void CheckForGc()
    {
        // With no controller, both sprites stay hidden. In Auto mode the local clock hour decides:
        // 7 through 19 shows the day sprite and 20 through 6 the night one, so 19:59 gives day and
        // 20:00 gives night.
        if (gc != null)
        {
            // Logic
            if (gc.dayNightMode == "Day")
            {
                // Enable day
                dayPumpkin.enabled = true;
            }
            else if (gc.dayNightMode == "Night")
            {
                // Enable night
                nightPumpkin.enabled = true;
            }
            else if (gc.dayNightMode == "Auto")
            {
                // Check for non-nighttime
                if (System.DateTime.Now.Hour == 7 ||
                    System.DateTime.Now.Hour == 8 ||
                    System.DateTime.Now.Hour == 9 ||
                    System.DateTime.Now.Hour == 10 ||
                    System.DateTime.Now.Hour == 11 ||
                    System.DateTime.Now.Hour == 12 ||
                    System.DateTime.Now.Hour == 13 ||
                    System.DateTime.Now.Hour == 14 ||
                    System.DateTime.Now.Hour == 15 ||
                    System.DateTime.Now.Hour == 16 ||
                    System.DateTime.Now.Hour == 17 ||
                    System.DateTime.Now.Hour == 18 ||
                    System.DateTime.Now.Hour == 19)
                {
                    dayPumpkin.enabled = true;
                }

                // Check for nighttime
                if (System.DateTime.Now.Hour == 20 ||
                    System.DateTime.Now.Hour == 21 ||
                    System.DateTime.Now.Hour == 22 ||
                    System.DateTime.Now.Hour == 23 ||
                    System.DateTime.Now.Hour == 0 ||
                    System.DateTime.Now.Hour == 1 ||
                    System.DateTime.Now.Hour == 2 ||
                    System.DateTime.Now.Hour == 3 ||
                    System.DateTime.Now.Hour == 4 ||
                    System.DateTime.Now.Hour == 5 ||
                    System.DateTime.Now.Hour == 6)
                {
                    nightPumpkin.enabled = true;
                }
            }
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (gc != null)
            {
                // The flag is stored in player data, so the save, EarnAchievement(6) and clip 6
                // happen only the first time across sessions; later touches do nothing.
                if (gc.playerDataMan.playerData.achTheOddPumpkin == false)
                {
                    // Earn achievement
                    gc.playerDataMan.playerData.achTheOddPumpkin = true;

                    // Save player data
                    gc.playerDataMan.SavePlayerData();

                    // Announce
                    gc.achievementManager.EarnAchievement(6);
                    // Audio
                    gc.gcAudioSources[0].PlayOneShot(gc.gcAudioClips[6]);
                }
            }
            else
            {
                Debug.Log("No GameController found to give the achievement.");
            }
        }
    }
}
