/*
 * Shows a loading screen and then switches scenes. LoadALevel starts the LoadScene coroutine,
 * which hides the cursor, spawns the loading prefab and freezes game time. It then waits a random
 * real-time span, loads the named scene and restores the cursor. While the screen is up, Update
 * silences every listed audio source each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour
{
    public bool debugMode;
    private bool loadingScreenActive;
    public GameObject loadingScreenPrefab;
    public CursorController cursorCon;
    public AudioSource[] audioSources;
    public void Start()
    {
        loadingScreenActive = false;
    }

    public void LoadALevel(string levelName, bool moveBG)
    {
        StartCoroutine(LoadScene(levelName, moveBG));
    }

    public void Update()
    {
        // With debugMode on, M loads the main menu with a scrolling background and N loads it with
        // a still one.
        if (Input.GetKeyDown(KeyCode.M) && debugMode)
        {
            LoadALevel("Main Menu", true);
        } else if (Input.GetKeyDown(KeyCode.N) && debugMode)
        {
            LoadALevel("Main Menu", false);
        }

        if (loadingScreenActive == true)
        {
            foreach (AudioSource audioSource in audioSources)
            {
                if (audioSource.isPlaying)
                {
                    audioSource.Stop();
                }
            }
        }
    }

    public IEnumerator LoadScene(string sceneName, bool moveBackground)
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;

        cursorCon.HideCursor();
        GameObject loadScreenInstance = Instantiate(loadingScreenPrefab);
        LoadingTip lt = loadScreenInstance.GetComponentInChildren<LoadingTip>();
        lt.moveBg = moveBackground;
        loadingScreenActive = true;
        // Game time is frozen from here on, so every wait below must be real-time. The short first
        // wait lets the new LoadingTip run its Start, which sets nullLoading, before that flag is
        // read.
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(0.01f);
        // Normal screens last between 10 seconds and the length of the loading clip. The null
        // screen lasts 9 to 19 seconds.
        if (lt.nullLoading == false)
        {
            yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(10f, lt.loadingAudio.clip.length));
        }
        else
        {
            yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(9f, 19f));
        }
        // Time scale goes back to 1 before the scene load so the next scene does not start frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene(sceneName);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        cursorCon.ShowCursor();
    }
}
