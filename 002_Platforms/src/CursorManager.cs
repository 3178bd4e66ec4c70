using GameJolt.API;
using UnityEngine;
using UnityEngine.UI;

public class CursorManager : MonoBehaviour
{
    public Texture2D[] cursorScrAppTextures; // Array of TEMPORARY textures while changing cursor
    public Texture2D[] cursorScrColTextures;
    public Vector2 hotSpot = Vector2.zero;
    public CursorMode cursorMode = CursorMode.Auto;
    public CursorController cursorCon;
    public int cursorGpAppId;
    public int cursorScrAppId;
    public int cursorGpColId;// Get temporary cursor id
    public int cursorScrColId;
    public int screenId;
    public bool changingColor; // Bools for changing cursor appearance and color
    public bool changingApperance;
    public GameObject[] cursorColScreens; // Cursor color screens
    public Button[] cursorAppButtons; // Buttons for player to toggle

    ///////////////////
    /// Core Coding ///
    ///////////////////

    // Get player cursor ids
    public void GetCursor()
	{
        cursorGpAppId = cursorCon.playerDataMan.playerData.cursorGameplayApp;
        cursorScrAppId = cursorCon.playerDataMan.playerData.cursorScreenApp;
        cursorGpColId = cursorCon.playerDataMan.playerData.cursorGameplayCol;
        cursorScrColId = cursorCon.playerDataMan.playerData.cursorScreenCol;

        // Switch to these cursors
        cursorCon.SetCursor();
	}

    // This name is self explanatory, use pls
    public void SetScreenId(int id)
	{
        screenId = id;
	}

    // Toggle appearance changing options
    public void ToggleChangingApperance(bool isTrue)
	{
        changingApperance = isTrue;

        // This will check buttons according to the screen Id. Stops you from changing back to same cursor, so I figured why not make it more visual cute?
        if(screenId == 0 && cursorGpAppId == 0)
		{
            cursorAppButtons[0].interactable = false;
            cursorAppButtons[1].interactable = true;
		}

        if (screenId == 0 && cursorGpAppId == 1)
        {
            cursorAppButtons[0].interactable = true;
            cursorAppButtons[1].interactable = false;
        }

        if (screenId == 1 && cursorScrAppId == 0)
        {
            cursorAppButtons[0].interactable = false;
            cursorAppButtons[1].interactable = true;
        }

        if (screenId == 1 && cursorScrAppId == 1)
        {
            cursorAppButtons[0].interactable = true;
            cursorAppButtons[1].interactable = false;
        }
    }

    // Toggle color changing options
    public void ToggleChangingColor(bool isTrue)
    {
        changingColor = isTrue;
    }

    // Get apperance or color screen according to your choice
    public void OpenScreen()
	{
        // Cursor Gameplay Apperance
        if (cursorGpAppId == 0 && screenId == 2)
        {
            cursorColScreens[0].SetActive(true);
        }
        else if (cursorGpAppId == 1 && screenId == 2)
        {
            cursorColScreens[1].SetActive(true);
        }
        // Cursor Screen Apperance
        if (cursorScrAppId == 0 && screenId == 3)
        {
            cursorColScreens[0].SetActive(true);
        }
        else if (cursorScrAppId == 1 && screenId == 3)
        {
            cursorColScreens[1].SetActive(true);
        }
    }

    // change cursor
    public void ChangeCursor(int cursorId)
    {
        // Mouse
        if (cursorCon.showHardwareCursor)
        {
            // Changing Appearance
            if (changingApperance)
            {
                // Change Cursor Apperance (GAMEPLAY)
                if (screenId == 0)
                {
                    cursorGpAppId = cursorId;
                    changingApperance = false;

                    cursorCon.playerDataMan.playerData.cursorGameplayApp = cursorGpAppId;
                    cursorCon.playerDataMan.SavePlayerData();
                }
                // Change Cursor Apperance (SCREEN)
                else if (screenId == 1)
                {
                    Cursor.SetCursor(cursorScrAppTextures[cursorId], hotSpot, cursorMode);
                    cursorScrAppId = cursorId;
                    changingApperance = false;

                    cursorCon.playerDataMan.playerData.cursorScreenApp = cursorScrAppId;
                    cursorCon.playerDataMan.SavePlayerData();
                }

                // Unlock Something Fresh
                Trophies.TryUnlock(167087);
            }

            // Changing Color
            if (changingColor)
            {
                // Change Cursor Color (Gameplay)
                if (screenId == 2)
                {
                    cursorGpColId = cursorId;
                    changingColor = false;

                    cursorCon.playerDataMan.playerData.cursorGameplayCol = cursorGpColId;
                    cursorCon.playerDataMan.SavePlayerData();
                }
                // Change Cursor Color (Screen)
                else if (screenId == 3)
                {
                    Cursor.SetCursor(cursorScrColTextures[cursorId], hotSpot, cursorMode);
                    cursorScrColId = cursorId;
                    changingColor = false;

                    cursorCon.playerDataMan.playerData.cursorScreenCol = cursorScrColId;
                    cursorCon.playerDataMan.SavePlayerData();
                }

                // Unlock Something Fresh
                Trophies.TryUnlock(167087);
            }
        }

        // Fake Cursor
        else
        {
            // Changing Appearance
            if (changingApperance)
            {
                // Change Cursor Apperance (GAMEPLAY)
                if (screenId == 0)
                {
                    cursorGpAppId = cursorId;
                    changingApperance = false;

                    cursorCon.playerDataMan.playerData.cursorGameplayApp = cursorGpAppId;
                    cursorCon.playerDataMan.SavePlayerData();
                }
                // Change Cursor Apperance (SCREEN)
                else if (screenId == 1)
                {
                    cursorCon.playerCursor.GetComponent<RawImage>().texture = cursorScrAppTextures[cursorId];
                    cursorScrAppId = cursorId;
                    changingApperance = false;

                    cursorCon.playerDataMan.playerData.cursorScreenApp = cursorScrAppId;
                    cursorCon.playerDataMan.SavePlayerData();
                }

                // Unlock Something Fresh
                Trophies.TryUnlock(167087);
            }

            // Changing Color
            if (changingColor)
            {
                // Change Cursor Color (Gameplay)
                if (screenId == 2)
                {
                    cursorGpColId = cursorId;
                    changingColor = false;

                    cursorCon.playerDataMan.playerData.cursorGameplayCol = cursorGpColId;
                    cursorCon.playerDataMan.SavePlayerData();
                }
                // Change Cursor Color (Screen)
                else if (screenId == 3)
                {
                    cursorCon.playerCursor.GetComponent<RawImage>().texture = cursorScrColTextures[cursorId];
                    cursorScrColId = cursorId;
                    changingColor = false;

                    cursorCon.playerDataMan.playerData.cursorScreenCol = cursorScrColId;
                    cursorCon.playerDataMan.SavePlayerData();
                }

                // Unlock Something Fresh
                Trophies.TryUnlock(167087);
            }
        }
    }

    public void OnDisable()
    {
        changingApperance = false;
        changingColor = false;
    }

}
