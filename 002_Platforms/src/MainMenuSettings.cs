/*
 * Runs the main menu settings screen. At start it loads player data and copies each saved option
 * into a matching field here. It writes a Yes/No or On/Off label using TextMeshPro rich-text
 * colour tags, disables the keybinds button on mobile and sets both sliders from saved values.
 * After that, each button handler flips its field, writes the new value into playerData, saves at
 * once and rewrites its label, while the slider handlers copy the slider value across and save.
 * The toggles flip the fields kept here rather than reading playerData, so Start must have run
 * first to bring them in line with saved data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainMenuSettings : MonoBehaviour
{
    //Slider Values//
    public Slider sensitivitySlider;
    /// <summary>
    /// Both sliders are read in their Set methods and written in Start.
    /// </summary>
    public Slider volumeSlider;

    //FPS//
    public bool fpsEnabled;
    /// <summary>
    /// Disabled in Start on mobile platforms; nothing here turns it back on.
    /// </summary>
    public Button keybindsButton;

    //Other Things//
    public int curDayNightMode;
    /// <summary>
    /// curDayNightMode is the cycle index: 0 Auto, 1 Day, 2 Night. This label shows the saved
    /// string itself, not the index.
    /// </summary>
    public TMP_Text dayNightModeText;
    public bool minimapEnabled;
    public TMP_Text minimapStatusText;
    public TMP_Text fpsStatusText;
    public bool updatedFp;
    public TMP_Text updatedFpText;
    public bool playerPortrait;
    public TMP_Text playerPortraitText;
    public bool closeRenderDist;
    public TMP_Text renderDistText;
    public bool baldi2d;
    public TMP_Text baldi2dText;
    public bool yctpDisabled;
    public TMP_Text yctpDisabledText;
    public bool guestNotifs;
    public TMP_Text guestNotifsText;
    public bool spookyMode;
    public TMP_Text spookyModeText;
    /// <summary>
    /// In the shown code this object is shown or hidden only when the Halloween toggle is pressed,
    /// following spookyMode.
    /// </summary>
    public GameObject halloweenDecor;

    public PlayerDataManager playerDataMan;

    public void Start()
    {
        // Every field and label set below is derived from the loaded playerData, so the load has
        // to come first.
        playerDataMan.LoadPlayerData();

        //FPS//
        if(playerDataMan.playerData.fpsEnabled == true)
        {
            fpsEnabled = true;
            fpsStatusText.text = "Show FPS?\n<color=green>Yes</color>";
        }
        else
        {
            fpsEnabled = false;
            fpsStatusText.text = "Show FPS?\n<color=red>No</color>";
        }

        //Minimap//
        if(playerDataMan.playerData.minimapEnabled == true)
        {
            minimapEnabled = true;
            minimapStatusText.text = "Show Minimap?\n<color=green>Yes</color>";
        }
        else
        {
            minimapEnabled = false;
            minimapStatusText.text = "Show Minimap?\n<color=red>No</color>";
        }

        //Day/Night Mode//
        if(playerDataMan.playerData.dayNightMode == "Auto")
            curDayNightMode = 0;
        else if(playerDataMan.playerData.dayNightMode == "Day")
            curDayNightMode = 1;
        else if(playerDataMan.playerData.dayNightMode == "Night")
            curDayNightMode = 2;
        // A saved string other than Auto, Day or Night leaves curDayNightMode unchanged, yet the
        // label still prints that string as is. The label and the cycle index can then disagree
        // until the next toggle.
        dayNightModeText.text = "Day Night Mode?\n<color=blue>" + playerDataMan.playerData.dayNightMode + "</color>";

        //Updated FP//
        if(playerDataMan.playerData.updatedFpSprites == true)
        {
            updatedFp = true;
            updatedFpText.text = "Updated First Prize?\n<color=green><size=45>Yes</size></color>";
        }
        else
        {
            updatedFp = false;
            updatedFpText.text = "Updated First Prize?\n<color=red><size=45>No</size></color>";
        }

        //Player Portrait//
        if(playerDataMan.playerData.yctpPlayerPortrait == true)
        {
            playerPortrait = true;
            playerPortraitText.text = "YCTP Player Portrait?\n<color=green><size=40>Yes</size></color>";
        }
        else
        {
            playerPortrait = false;
            playerPortraitText.text = "YCTP Player Portrait?\n<color=red><size=40>No</size></color>";
        }

        //Render Distance//
        if(playerDataMan.playerData.renderDistanceClose == true)
        {
            closeRenderDist = true;
            renderDistText.text = "<u>Render Distance</u>\nClose";
        }
        else
        {
            closeRenderDist = false;
            renderDistText.text = "<u>Render Distance</u>\nNormal";
        }

        //2D Baldi//
        if(playerDataMan.playerData.baldiIn2d == true)
        {
            baldi2d = true;
            baldi2dText.text = "<u>Baldi In 2D?</u>\n<color=green>Yes</color>";
        }
        else
        {
            baldi2d = false;
            baldi2dText.text = "<u>Baldi In 2D?</u>\n<color=red>No</color>";
        }

        //YCTP Disabled//
        if(playerDataMan.playerData.yctpDisabled == true)
        {
            yctpDisabled = true;
            yctpDisabledText.text = "<u>YCTP Disabled?</u>\n<color=green>Yes</color>";
        }
        else
        {
            yctpDisabled = false;
            yctpDisabledText.text = "<u>YCTP Disabled?</u>\n<color=red>No</color>";
        }

        //Guest Notifications//
        if(playerDataMan.playerData.gjGuestNotifs == true)
        {
            guestNotifs = true;
            guestNotifsText.text = "<u>Guest Notifications?</u>\n<color=green>On</color>";
        }
        else
        {
            guestNotifs = false;
            guestNotifsText.text = "<u>Guest Notifications?</u>\n<color=red>Off</color>";
        }

        //Halloween Mode//
        if(playerDataMan.playerData.spookyMode == true)
        {
            spookyMode = true;
            spookyModeText.text = "<u>SPOOKY MODE?</u>\n<color=green>On</color>";
        }
        else
        {
            spookyMode = false;
            spookyModeText.text = "<u>SPOOKY MODE?</u>\n<color=red>Off</color>";
        }

        //Platform Checks//
        if(Application.isMobilePlatform == true)
        {
            // Bindings are stored as keyboard key names, so the button is greyed out on mobile.
            // Other platforms keep whatever state the scene set.
            keybindsButton.interactable = false;
        }

        //Sliders//
        sensitivitySlider.value = playerDataMan.playerData.turnSensitivity;
        // Setting Slider.value raises the slider's onValueChanged event when the value differs, so
        // any handler on that event runs during Start.
        volumeSlider.value = playerDataMan.playerData.volumeLevel;
    }
    public void SetSensitivity()
    {
        // Saves on every call, so calling it for each step of a drag writes the data each time.
        playerDataMan.playerData.turnSensitivity = sensitivitySlider.value;
        playerDataMan.SavePlayerData();
    }
    public void SetVolume()
    {
        playerDataMan.playerData.volumeLevel = volumeSlider.value;
        playerDataMan.SavePlayerData();

        // The new volume also takes effect at once through the global AudioListener.volume, which
        // Unity treats as a 0 to 1 scale. Sensitivity gets no such live effect here.
        AudioListener.volume = playerDataMan.playerData.volumeLevel;
    }
    public void ToggleFps()
    {
        // The field is flipped first and then decides what is saved and shown, so it must already
        // match playerData, as Start ensures. The other toggles below follow the same order.
        fpsEnabled = !fpsEnabled;

        if(fpsEnabled == true)
        {
            playerDataMan.playerData.fpsEnabled = true;
            playerDataMan.SavePlayerData();
            fpsStatusText.text = "Show FPS?\n<color=green>Yes</color>";
        }
        else
        {
            playerDataMan.playerData.fpsEnabled = false;
            playerDataMan.SavePlayerData();
            fpsStatusText.text = "Show FPS?\n<color=red>No</color>";
        }
    }
    public void ToggleMinimap()
    {
        minimapEnabled = !minimapEnabled;

        if(minimapEnabled == true)
        {
            playerDataMan.playerData.minimapEnabled = true;
            playerDataMan.SavePlayerData();
            minimapStatusText.text = "Show Minimap?\n<color=green>Yes</color>";
        }
        else
        {
            playerDataMan.playerData.minimapEnabled = false;
            playerDataMan.SavePlayerData();
            minimapStatusText.text = "Show Minimap?\n<color=red>No</color>";
        }
    }
    public void ToggleDayNightMode()
    {
        // Cycle trace: 0 (Auto) becomes 1 and Day, 1 becomes 2 and Night, and 2 becomes 3, which
        // the last check wraps to 0 and Auto. The == 0 branch runs only if the index was -1 before
        // the increment.
        curDayNightMode++;
        //If Current Day Night Mode Is Auto//
        if(curDayNightMode == 0)
        {
            playerDataMan.playerData.dayNightMode = "Auto";
            playerDataMan.SavePlayerData();
        }
        //If Current Day Night Mode Is Day//
        else if(curDayNightMode == 1)
        {
            playerDataMan.playerData.dayNightMode = "Day";
            playerDataMan.SavePlayerData();
        }
        //If Current Day Night Mode Is Night//
        else if(curDayNightMode == 2)
        {
            playerDataMan.playerData.dayNightMode = "Night";
            playerDataMan.SavePlayerData();
        }
        //Check Day Night Mode//
        if(curDayNightMode >= 3)
        {
            // Using >= also catches any index above 3, such as one set in the Inspector, and
            // resets it to Auto.
            curDayNightMode = 0;
            playerDataMan.playerData.dayNightMode = "Auto";
            playerDataMan.SavePlayerData();
        }

        // The label is rebuilt from the saved string after every step of the cycle.
        dayNightModeText.text = "Day Night Mode?\n<color=blue>" + playerDataMan.playerData.dayNightMode + "</color>";
    }
    /// <summary>
    /// Same flip, save and relabel pattern as ToggleFps, for updatedFpSprites.
    /// </summary>
    public void ToggleFpSprites()
    {
        updatedFp = !updatedFp;

        if(updatedFp == true)
        {
            playerDataMan.playerData.updatedFpSprites = true;
            playerDataMan.SavePlayerData();
            updatedFpText.text = "Updated First Prize?\n<color=green><size=45>Yes</size></color>";
        }
        else
        {
            playerDataMan.playerData.updatedFpSprites = false;
            playerDataMan.SavePlayerData();
            updatedFpText.text = "Updated First Prize?\n<color=red><size=45>No</size></color>";
        }
    }
    /// <summary>
    /// Same pattern, for yctpPlayerPortrait.
    /// </summary>
    public void TogglePlayerPortrait()
    {
        playerPortrait = !playerPortrait;

        if(playerPortrait == true)
        {
            playerDataMan.playerData.yctpPlayerPortrait = true;
            playerDataMan.SavePlayerData();
            playerPortraitText.text = "YCTP Player Portrait?\n<color=green><size=40>Yes</size></color>";
        }
        else
        {
            playerDataMan.playerData.yctpPlayerPortrait = false;
            playerDataMan.SavePlayerData();
            playerPortraitText.text = "YCTP Player Portrait?\n<color=red><size=40>No</size></color>";
        }
    }
    /// <summary>
    /// Same pattern, but the label reads Close or Normal instead of Yes or No.
    /// </summary>
    public void ToggleRenderDistance()
    {
        closeRenderDist = !closeRenderDist;

        if(closeRenderDist == true)
        {
            playerDataMan.playerData.renderDistanceClose = true;
            playerDataMan.SavePlayerData();
            renderDistText.text = "<u>Render Distance</u>\nClose";
        }
        else
        {
            playerDataMan.playerData.renderDistanceClose = false;
            playerDataMan.SavePlayerData();
            renderDistText.text = "<u>Render Distance</u>\nNormal";
        }
    }
    public void Toggle2DBaldi()
    {
        baldi2d = !baldi2d;

        if(baldi2d == true)
        {
            playerDataMan.playerData.baldiIn2d = true;
            playerDataMan.SavePlayerData();
            baldi2dText.text = "<u>Baldi In 2D?</u>\n<color=green>Yes</color>";
        }
        else
        {
            playerDataMan.playerData.baldiIn2d = false;
            playerDataMan.SavePlayerData();
            baldi2dText.text = "<u>Baldi In 2D?</u>\n<color=red>No</color>";
        }
    }
    public void ToggleYCTP()
    {
        yctpDisabled = !yctpDisabled;

        if(yctpDisabled == true)
        {
            playerDataMan.playerData.yctpDisabled = true;
            playerDataMan.SavePlayerData();
            yctpDisabledText.text = "<u>YCTP Disabled?</u>\n<color=green>Yes</color>";
        }
        else
        {
            playerDataMan.playerData.yctpDisabled = false;
            playerDataMan.SavePlayerData();
            yctpDisabledText.text = "<u>YCTP Disabled?</u>\n<color=red>No</color>";
        }
    }
    public void ToggleGuestNotifications()
    {
        guestNotifs = !guestNotifs;

        // The branches test for false first, unlike the earlier toggles, but the result is the
        // same: the field's new value is saved and shown.
        if(guestNotifs == false)
        {
            playerDataMan.playerData.gjGuestNotifs = false;
            playerDataMan.SavePlayerData();
            guestNotifsText.text = "<u>Guest Notifications?</u>\n<color=red>Off</color>";
        }
        else
        {
            playerDataMan.playerData.gjGuestNotifs = true;
            playerDataMan.SavePlayerData();
            guestNotifsText.text = "<u>Guest Notifications?</u>\n<color=green>On</color>";
        }
    }
    public void ToggleHalloweenMode()
    {
        spookyMode = !spookyMode;
        // The decor follows the new value right away, before the value is saved.
        halloweenDecor.SetActive(spookyMode);

        if(spookyMode == false)
        {
            playerDataMan.playerData.spookyMode = false;
            playerDataMan.SavePlayerData();
            spookyModeText.text = "<u>SPOOKY MODE?</u>\n<color=red>Off</color>";
        }
        else
        {
            playerDataMan.playerData.spookyMode = true;
            playerDataMan.SavePlayerData();
            spookyModeText.text = "<u>SPOOKY MODE?</u>\n<color=green>On</color>";
        }
    }
}
