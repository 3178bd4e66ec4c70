/*
 * Runs the main menu. Start loads saved player data, hides the save-file button on mobile and web,
 * and applies the saved volume, platform logo and seasonal decor. It also reconciles the
 * all-achievements award with the seven others. Menu buttons call the public methods, which save
 * choices to player data at once, switch screens behind a scaling transition, page through
 * gamemode and option buttons, and hand level loads to LoadingScreenManager. gamemodePage and
 * optionsPageId are shared between the methods that show and hide button groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using GameJolt.API;

public class MainMenu : MonoBehaviour
{
    public Image logoImage;
    public Sprite[] logoSprites;
    public Transform[] cameraTransforms;
    public GameObject[] mainMenuScreens;
    public AudioSource mainMenuAudio;
    public AudioClip mainMenuMusic;
    public GameObject[] modeButtons;
    public GameObject[] playerButtons;
    public TMP_Text chooseText;
    public float showDelay;
    public Animator menuCamAnim;
    public AudioClip achievementEarn;
    public Achievement achievementManager;
    public GameObject transitionScreen;
    public RawImage transitionImage;
    public TMP_Text transitionText;
    public int gamemodePage;
    public bool classicModeOn;
    public bool partyModeOn;
    public CursorManager cursorMan;
    public GameObject[] optionButtons;
    public int optionsPageId;
    public GameObject saveFileButton;
    public LoadingScreenManager loadingScreenMan;
    public GameObject halloweenDecor;
    public PlayerDataManager playerDataMan;
    public void Start()
    {
        // Player data is loaded first because every later step in Start reads it.
        playerDataMan.LoadPlayerData();
        if (Application.isMobilePlatform == true)
        {
            saveFileButton.SetActive(false);
        } else if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            saveFileButton.SetActive(false);
        }

        if (playerDataMan.playerData.controllerInput == true)
        {
            // With controller input saved, the mode button at index 10 stays visible but cannot be
            // clicked.
            modeButtons[10].GetComponent<Button>().interactable = false;
        }

        AudioListener.volume = playerDataMan.playerData.volumeLevel;
        UpdatePlatformLogo();
        Cursor.lockState = CursorLockMode.None;

        Cursor.visible = true;
        // The transitions below grow with scaled delta time, so they would stall if time scale
        // stayed at 0.
        Time.timeScale = 1f;
        // The eighth award depends on the other seven. When all seven are set, it is granted once:
        // saved, shown as achievement 7 and played with a sound. The online trophy unlock is tried
        // on every such start.
        if (playerDataMan.playerData.achStartingOut == true && playerDataMan.playerData.achNotebookCollectingMachine == true && playerDataMan.playerData.achBaldiIsBroken == true && playerDataMan.playerData.achPlaytimeScissorsSad == true && playerDataMan.playerData.achCampingIsFun == true && playerDataMan.playerData.achFasterThanTime == true && playerDataMan.playerData.achTheOddPumpkin == true)
        {
            if (playerDataMan.playerData.achYouFoundThemAll == false)
            {
                playerDataMan.playerData.achYouFoundThemAll = true;
                playerDataMan.SavePlayerData();
                achievementManager.EarnAchievement(7);
                mainMenuAudio.PlayOneShot(achievementEarn);
            }

            Trophies.TryUnlock(162584, null);
        } else
        {
            // If any of the seven is missing but the eighth is stored, the eighth is taken back
            // locally and its trophy removed, keeping the two in step.
            if (playerDataMan.playerData.achYouFoundThemAll == true)
            {
                playerDataMan.playerData.achYouFoundThemAll = false;
                playerDataMan.SavePlayerData();
                Trophies.Remove(162584, null);
            }
        }
        // Invoke delays GetCursor by 0.01 s, so it runs on a later frame than this Start.
        cursorMan.Invoke("GetCursor", 0.01f);

        if (playerDataMan.playerData.spookyMode)
        {
            halloweenDecor.SetActive(true);
        }
        else
        {
            halloweenDecor.SetActive(false);
        }
    }

    public void Update()
    {
        // isPlaying also covers one-shot sounds, so the music is replayed only once this source,
        // including any achievement sound, has gone quiet.
        if (!mainMenuAudio.isPlaying)
        {
            mainMenuAudio.PlayOneShot(mainMenuMusic);
        }
    }

    public void UpdatePlatformLogo()
    {
        // Index 0 serves both the Windows player and the editor. Platforms not listed keep
        // whatever sprite the scene set.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            this.logoImage.sprite = logoSprites[0];
        } else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            this.logoImage.sprite = logoSprites[1];
        } else if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            this.logoImage.sprite = logoSprites[2];
        } else if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            this.logoImage.sprite = logoSprites[3];
        } else if (Application.platform == RuntimePlatform.Android)
        {
            this.logoImage.sprite = logoSprites[4];
        } else if (Application.platform == RuntimePlatform.XboxOne)
        {
            this.logoImage.sprite = logoSprites[5];
        } else if (Application.platform == RuntimePlatform.PS4)
        {
            this.logoImage.sprite = logoSprites[6];
        } else if (Application.platform == RuntimePlatform.Switch)
        {
            this.logoImage.sprite = logoSprites[7];
        }
    }

    public void SetScreenId(int id)
    {
        StartCoroutine(ShowScreenDelay(id));
    }

    public void SetScreenIdAlt(int id)
    {
        StartCoroutine(ShowScreenDelayAlt(id));
    }

    public void PlayCamAnimation(string animClipName)
    {
        StartCoroutine(PlayCamAnimDelay(animClipName));
    }

    public IEnumerator PlayCamAnimDelay(string animClipName)
    {
        // This is a scaled one-second wait, so it stalls while time scale is 0.
        yield return new WaitForSeconds(1f);
        menuCamAnim.Play(animClipName);
    }

    public void SetShowDelay(float seconds)
    {
        showDelay = seconds;
    }

    /// <summary>
    /// Hides the cursor and grows the transition image from 0 to full size over about one second.
    /// While the screen is covered, it swaps from screen 0 to screenId. It then waits showDelay
    /// plus one second, shrinks the image back and restores the cursor. Screen ids other than 2, 3
    /// and 4 keep the previous transition text.
    /// </summary>
    public IEnumerator ShowScreenDelay(int screenId)
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;

        cursorMan.cursorCon.HideCursor();
        transitionScreen.SetActive(true);
        if (screenId == 2)
        {
            transitionText.text = "GOING TO BALDI CUSTOMIZER";
        } else if (screenId == 3)
        {
            transitionText.text = "GOING TO ACHIEVEMENTS";
        } else if (screenId == 4)
        {
            transitionText.text = "GOING TO SETTINGS";
        }
        // size rises by delta time each frame, so at 60 fps it takes about 60 frames to reach 1.
        // It is then set to exactly 1 because the last step can overshoot.
        float size = 0f;
        while (size < 1f)
        {
            size += 1f * Time.deltaTime;
            transitionImage.transform.localScale = Vector3.one * size;
            yield return null;
        }
        size = 1f;
        transitionImage.transform.localScale = Vector3.one * size;
        mainMenuScreens[0].SetActive(false);
        mainMenuScreens[screenId].SetActive(true);
        // showDelay is whatever SetShowDelay last stored, so buttons can lengthen the covered
        // pause.
        yield return new WaitForSeconds(this.showDelay + 1f);
        while (size > 0f)
        {
            size -= 1f * Time.deltaTime;
            transitionImage.transform.localScale = Vector3.one * size;
            yield return null;
        }
        size = 0f;
        transitionImage.transform.localScale = Vector3.one * size;
        transitionScreen.SetActive(false);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        cursorMan.cursorCon.ShowCursor();
    }

    /// <summary>
    /// Runs the same transition in reverse: it hides screenId and returns to screen 0 under fixed
    /// text.
    /// </summary>
    public IEnumerator ShowScreenDelayAlt(int screenId)
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;

        cursorMan.cursorCon.HideCursor();
        transitionScreen.SetActive(true);
        transitionText.text = "GOING TO MAIN MENU";
        float size = 0f;
        while (size < 1f)
        {
            size += 1f * Time.deltaTime;
            transitionImage.transform.localScale = Vector3.one * size;
            yield return null;
        }
        size = 1f;
        transitionImage.transform.localScale = Vector3.one * size;
        mainMenuScreens[screenId].SetActive(false);
        mainMenuScreens[0].SetActive(true);
        yield return new WaitForSeconds(this.showDelay + 1f);
        while (size > 0f)
        {
            size -= 1f * Time.deltaTime;
            transitionImage.transform.localScale = Vector3.one * size;
            yield return null;
        }
        size = 0f;
        transitionImage.transform.localScale = Vector3.one * size;
        transitionScreen.SetActive(false);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        cursorMan.cursorCon.ShowCursor();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ResetData()
    {
        // The save file is deleted before quitting. In the editor, Application.Quit does nothing,
        // so the session goes on.
        playerDataMan.DeleteSaveFile();
        Application.Quit();
    }

    public void SetGamemode(string gamemode)
    {
        // The choice is saved at once. The panel then hides the current page's mode buttons and
        // shows the player buttons, turning the same panel into the player picker.
        playerDataMan.playerData.gamemode = gamemode;
        playerDataMan.SavePlayerData();
        chooseText.text = "Choose A Player!";
        // gamemodePage, set by SetGamemodePage, picks which group to hide. Page 0 holds entries 0
        // to 6, page 1 entries 7 to 13 (this method also hides 16 and 17 for it), and page 2
        // entries 14 to 17.
        if (gamemodePage == 0)
        {
            modeButtons[0].SetActive(false);
            modeButtons[1].SetActive(false);
            modeButtons[2].SetActive(false);
            modeButtons[3].SetActive(false);
            modeButtons[4].SetActive(false);
            modeButtons[5].SetActive(false);
            modeButtons[6].SetActive(false);
        }
        else if (gamemodePage == 1)
        {
            modeButtons[7].SetActive(false);
            modeButtons[8].SetActive(false);
            modeButtons[9].SetActive(false);
            modeButtons[10].SetActive(false);
            modeButtons[11].SetActive(false);
            modeButtons[12].SetActive(false);
            modeButtons[13].SetActive(false);
            modeButtons[16].SetActive(false);
            modeButtons[17].SetActive(false);
        } else if (gamemodePage == 2)
        {
            modeButtons[14].SetActive(false);
            modeButtons[15].SetActive(false);
            modeButtons[16].SetActive(false);
            modeButtons[17].SetActive(false);
        }
        for (int i = 0; i < playerButtons.Length; i++)
        {
            playerButtons[i].SetActive(true);
        }
    }
    public void SetPlayer(string playerName)
    {
        // Stored and saved at once, like the gamemode.
        playerDataMan.playerData.chosenPlayer = playerName;
        playerDataMan.SavePlayerData();
    }
    public void LoadLevel(string levelName)
    {
        // Classic mode is checked first, so with both toggles on the classic scene wins, and
        // levelName is ignored in both cases.
        if (classicModeOn == true)
        {
            levelName = "School Classic";
        } else if (partyModeOn == true)
        {
            levelName = "School Classic Party";
        }
        // Scene names containing School get a still loading background; every other scene gets the
        // scrolling one.
        if (levelName.Contains("School"))
        {
            loadingScreenMan.LoadALevel(levelName, false);
        }
        else
        {
            loadingScreenMan.LoadALevel(levelName, true);
        }
    }
    public void EnableLoadingScreen(int loadScreenId)
    {
        // Only turns this screen on; nothing here turns the others off.
        this.mainMenuScreens[loadScreenId].SetActive(true);
    }
    public void ResetPlayScreen()
    {
        // Undoes SetGamemode for the same page: it shows that page's mode buttons again, hides the
        // player buttons and restores the prompt.
        if (this.gamemodePage == 0)
        {
            this.modeButtons[0].SetActive(true);
            this.modeButtons[1].SetActive(true);
            this.modeButtons[2].SetActive(true);
            this.modeButtons[3].SetActive(true);
            this.modeButtons[4].SetActive(true);
            this.modeButtons[5].SetActive(true);
            this.modeButtons[6].SetActive(true);
        }
        else if (this.gamemodePage == 1)
        {
            this.modeButtons[7].SetActive(true);
            this.modeButtons[8].SetActive(true);
            this.modeButtons[9].SetActive(true);
            this.modeButtons[10].SetActive(true);
            this.modeButtons[11].SetActive(true);
            this.modeButtons[12].SetActive(true);
            this.modeButtons[13].SetActive(true);
        }
        else if (this.gamemodePage == 2)
        {
            this.modeButtons[14].SetActive(true);
            this.modeButtons[15].SetActive(true);
            this.modeButtons[16].SetActive(true);
            this.modeButtons[17].SetActive(true);
        }
        for (int i = 0; i < playerButtons.Length; i++)
        {
            playerButtons[i].SetActive(false);
        }
        this.chooseText.text = "Select A Gamemode!";
    }

    public void OpenLink(string url)
    {
        Application.OpenURL(url);
    }

    public void SetGamemodePage(int page)
    {
        this.gamemodePage = page;
    }

    public void ToggleClassicMode(bool isOn)
    {
        this.classicModeOn = isOn;
    }

    public void ToggleCelebrationMode(bool isOn)
    {
        this.partyModeOn = isOn;
    }

    public void SetGenuineMode(bool val)
    {
        playerDataMan.playerData.playingGenuineMode = val;
        playerDataMan.SavePlayerData();
    }

    public void IncreaseOptionPage()
    {
        // The page is clamped to 0..5 and then used directly as an index into optionButtons.
        optionsPageId += 1;
        if (optionsPageId >= 5)
        {
            this.optionsPageId = 5;
        }
        // Every entry but the last two is hidden, then the current page's entry is shown. Entry 6
        // shows on any page past 0, and entry 7 on any page up to 4. For example, Increase from
        // page 4 gives page 5, which hides 7 and shows 6.
        for (int i = 0; i < optionButtons.Length - 2; i++)
        {
            optionButtons[i].SetActive(false);
        }
        optionButtons[optionsPageId].SetActive(true);
        if (optionsPageId > 0)
        {
            optionButtons[6].SetActive(true);
        }
        else
        {
            optionButtons[6].SetActive(false);
        }
        if (optionsPageId > 4)
        {
            optionButtons[7].SetActive(false);
        }
        else
        {
            optionButtons[7].SetActive(true);
        }
    }

    public void DecreaseOptionPage()
    {
        // Mirrors IncreaseOptionPage but clamps at 0; from page 0 the page stays 0 and entry 6 is
        // hidden.
        optionsPageId -= 1;
        if (optionsPageId <= 0)
        {
            this.optionsPageId = 0;
        }
        for (int i = 0; i < optionButtons.Length - 2; i++)
        {
            optionButtons[i].SetActive(false);
        }
        optionButtons[optionsPageId].SetActive(true);
        if (optionsPageId > 0)
        {
            optionButtons[6].SetActive(true);
        }
        else
        {
            optionButtons[6].SetActive(false);
        }
        if (optionsPageId > 4)
        {
            optionButtons[7].SetActive(false);
        }
        else
        {
            optionButtons[7].SetActive(true);
        }
    }
}
