    /*
     * Runs the hub menu for the maze mode. Start loads saved player data, applies its volume,
     * frees the cursor, loops the music, and fills the progress text and buttons from that data.
     * Button handlers change flags in the shared playerData, save it, then load the maze scene.
     * That scene learns from these flags whether to continue, replay a stored seed or play the
     * null maze. A small selector cycles through previously played seeds, and reset wipes progress
     * and reloads this scene so the menu rebuilds.
     */
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.SceneManagement;
    using UnityEngine.Serialization;

    public class MazetasticHubManager : MonoBehaviour
    {
        [Header("Music")]
        public AudioSource audioPlayer;
        public AudioClip musicClip;

        [Header("UI Elements")]
        public TMP_Text progressText;
        public GameObject startNewButton;
        public GameObject continueButton;
        public GameObject restartButton;
        public GameObject nullMazeButton;
        /// <summary>
        /// Shown and hidden together as one group, only once at least one maze is completed.
        /// </summary>
        public GameObject[] seedSelectorObjects;
        /// <summary>
        /// Index into playedMazeSeeds, not the seed value itself; the label shows the value at this
        /// index.
        /// </summary>
        public int selectedSeedId;
        public TMP_Text selectedSeedText;

        [Header("Other Stuff")]
        public CursorController cursorCon;
        public PlayerDataManager playerDataMan;

        public void Start()
        {
            Time.timeScale = 1f;
            
            // Data must be loaded here first, because every later step in Start reads playerData.
            playerDataMan.LoadPlayerData();
            AudioListener.volume = playerDataMan.playerData.volumeLevel;

            // Cursor
            Cursor.lockState = CursorLockMode.None;
            // Unlocking first lets the pointer move freely over the menu buttons.
            cursorCon.ShowCursor();

            // Start Music
            audioPlayer.clip = musicClip;
            audioPlayer.loop = true;
            audioPlayer.Play();
            
            // Update UI
            UpdateProgressText();
            CheckForActiveButtons();
        }

        void UpdateProgressText()
        {
            string mazeString = "Mazes Completed";
            string lifeString = "Lives Left";
            
            // Fix grammar if only one maze has been completed/one life left
            if (playerDataMan.playerData.totalMazesCompleted == 1)
            {
                mazeString = "Maze Completed";
            }
            if (playerDataMan.playerData.mazeLivesLeft == 1)
            {
                lifeString = "Life Left";
            }
            
            // Display progress
            progressText.text = "<color=green>" + playerDataMan.playerData.totalMazesCompleted.ToString() + "</color> " + mazeString + "\n" + "<color=green>" + playerDataMan.playerData.totalNotebooksCollected.ToString() + "</color> Notebooks Collected\n<color=green>" + playerDataMan.playerData.mazeLivesLeft.ToString() + "</color> " + lifeString;
        }

        /// <summary>
        /// Exactly one of the start or continue sets is shown for a non-negative total, while the
        /// null maze button depends only on its unlock flag. A negative total shows neither set.
        /// </summary>
        public void CheckForActiveButtons()
        {
            // Hide all buttons before proceeding
            for (int i = 0; i < seedSelectorObjects.Length; i++)
            {
                seedSelectorObjects[i].SetActive(false);
            }
            startNewButton.SetActive(false);
            continueButton.SetActive(false);
            restartButton.SetActive(false);
            nullMazeButton.SetActive(false);
            
            // Start new file if player has no progress
            if (playerDataMan.playerData.totalMazesCompleted == 0)
            {
                startNewButton.SetActive(true);
            }
            // Otherwise check for maze seeds
            else if (playerDataMan.playerData.totalMazesCompleted >= 1)
            {
                for (int i = 0; i < seedSelectorObjects.Length; i++)
                {
                    seedSelectorObjects[i].SetActive(true);
                }
                
                selectedSeedId = 0;
                // Selection returns to the first played seed on each call; this assumes
                // playedMazeSeeds is not empty once a maze is completed.
                selectedSeedText.text = playerDataMan.playerData.playedMazeSeeds[selectedSeedId].ToString();
                continueButton.SetActive(true);
                restartButton.SetActive(true);
            }

            // Check for null maze unlocked
            if (playerDataMan.playerData.unlockedNullMaze)
            {
                nullMazeButton.SetActive(true);
            }
        }

        public void StartNewMazetasticProgress()
        {
            // Unlike ResetProgress, this leaves playedMazeSeeds, unlockedNullMaze and
            // playingNullMaze as they were.
            playerDataMan.playerData.totalMazesCompleted = 0;
            playerDataMan.playerData.totalNotebooksCollected = 0;
            playerDataMan.playerData.mazeLivesLeft = 3;
            playerDataMan.playerData.replayingMaze = false;
            playerDataMan.SavePlayerData();
            
            SceneManager.LoadScene("Mazetastic");
        }

        public void ResetMazetasticProgress()
        {
            ResetProgress();
            // Reloading the active scene reruns Start, so the text and buttons reflect the wiped
            // data.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        
        public void ContinueMazetasticProgress()
        {
            // Clearing both mode flags makes the maze scene take the normal next-maze path.
            playerDataMan.playerData.replayingMaze = false;
            playerDataMan.playerData.playingNullMaze = false;
            playerDataMan.SavePlayerData();
            
            SceneManager.LoadScene("Mazetastic");
        }
        
        public void ReplayMaze()
        {
            // With no stored seeds there is nothing to replay, so the click is ignored.
            if (playerDataMan.playerData.playedMazeSeeds.Count > 0)
            {
                playerDataMan.playerData.replayingMaze = true;
                // Saves the list index, which the maze scene must resolve against playedMazeSeeds.
                playerDataMan.playerData.selectedMazeSeed = selectedSeedId;
                playerDataMan.SavePlayerData();
            
                SceneManager.LoadScene("Mazetastic");
            }
        }

        public void PlayNullMaze()
        {
            if (playerDataMan.playerData.unlockedNullMaze)
            {
                playerDataMan.playerData.replayingMaze = false;
                // Replay is cleared so that only the null maze flag selects the mode.
                playerDataMan.playerData.playingNullMaze = true;
                playerDataMan.SavePlayerData();
            
                SceneManager.LoadScene("Mazetastic");
            }
        }

        public void ReturnToMainMenu()
        {
            SceneManager.LoadScene("Main Menu");
        }

        /// <summary>
        /// A full wipe: counters return to a fresh three-life state, and seed history and null maze
        /// access are removed before saving.
        /// </summary>
        public void ResetProgress()
        {
            // Reset progress stats
            playerDataMan.playerData.totalMazesCompleted = 0;
            playerDataMan.playerData.totalNotebooksCollected = 0;
            playerDataMan.playerData.mazeLivesLeft = 3;

            // Reset Maze Stats
            playerDataMan.playerData.replayingMaze = false;
            playerDataMan.playerData.selectedMazeSeed = 0;
            playerDataMan.playerData.playedMazeSeeds.Clear();
            playerDataMan.playerData.unlockedNullMaze = false;
            playerDataMan.playerData.playingNullMaze = false;
            
            playerDataMan.SavePlayerData();
        }
        
        /// <summary>
        /// Paired with HoverExitText to highlight a label while the pointer is over it and restore
        /// white afterwards.
        /// </summary>
        public void HoverEnterText(TMP_Text text)
        {
            text.color = Color.green;
        }
        
        public void HoverExitText(TMP_Text text)
        {
            text.color = Color.white;
        }

        public void IncreaseSelectedSeed()
        {
            // Wraps around: with 3 seeds, stepping past index 2 returns to 0.
            selectedSeedId += 1;
            if (selectedSeedId > playerDataMan.playerData.playedMazeSeeds.Count - 1)
            {
                selectedSeedId = 0;
            }
            selectedSeedText.text = playerDataMan.playerData.playedMazeSeeds[selectedSeedId].ToString();
        }
        
        public void DecreaseSelectedSeed()
        {
            // Wraps around: with 3 seeds, stepping below 0 goes to index 2.
            selectedSeedId -= 1;
            if (selectedSeedId < 0)
            {
                selectedSeedId = playerDataMan.playerData.playedMazeSeeds.Count - 1;
            }
            selectedSeedText.text = playerDataMan.playerData.playedMazeSeeds[selectedSeedId].ToString();
        }
    }
