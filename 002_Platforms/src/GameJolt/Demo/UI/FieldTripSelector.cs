/*
 * Drives the field-trip menu. It loads saved player data and shows the selected trip's name, best
 * result and description. It also swaps the 3D environment, skybox, ambient light and leaderboard
 * to match the trip. PreviousFieldTrip and NextFieldTrip step fieldTripId around the two trips and
 * start GetFieldTripInfo. That coroutine hides the menu, rotates the camera down, updates the text
 * while the view is turned away, then rotates back and restores the menu and cursor. PlayFieldTrip
 * loads the scene for whichever trip fieldTrip holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

namespace GameJolt.Demo.UI
{
    public class FieldTripSelector : MonoBehaviour
    {
        public Material skyboxDay;

        public Material skyboxNight;

        //Which field trip is currently selected?
        public SelectedFieldTrip fieldTrip;

        public enum SelectedFieldTrip { Camping, Farming }

        public GameObject campingEnvironment;

        public GameObject farmingEnvironment;

        public UITest gamejoltUi;

        public CursorController cursorCon;

        public PlayerDataManager playerDataMan;

        /// <summary>
        /// Index of the shown trip: 0 is camping and 1 is farming. The step methods wrap it, so
        /// Next from 1 gives 0 and Previous from 0 gives 1.
        /// </summary>
        public int fieldTripId;

        public TMP_Text fieldTripName;

        public TMP_Text fieldTripDesc;

        public GameObject fieldTripUi;

        public Animator mainCamAnim;

        /// <summary>
        /// Only the clip's length is used, as the wait after playing the animator state named
        /// FieldTripCamRotateDown. It needs to match that state's duration, or the text changes
        /// before or after the camera finishes turning.
        /// </summary>
        public AnimationClip camRotateDown;

        public AnimationClip camRotateUp;

        //When the title is first activated, setup all the buttons, camera positions, UI elements, etc...
        public void Start()
        {
            // WaitForSeconds in GetFieldTripInfo uses scaled time, so a timeScale left at 0 would
            // stall the transition. The volume comes from the data just loaded, so LoadPlayerData
            // must run first.
            Time.timeScale = 1;
            playerDataMan.LoadPlayerData();
            AudioListener.volume = playerDataMan.playerData.volumeLevel;
            Cursor.lockState = CursorLockMode.None;
            cursorCon.ShowCursor();
            Setup();
        }

        //Set up all the menu elements we'll need to display.
        public void Setup()
        {
            // Shows the camping text directly, with no camera transition.
            fieldTrip = SelectedFieldTrip.Camping;
            fieldTripName.text = "<color=yellow><u>CAMPING</u>\n<size=35>Best Score: " + playerDataMan.playerData.campingBestScore.ToString() + " Points</size></color>";
            fieldTripDesc.text = "<color=yellow>Keep The Fires Going While Camping With Baldi And Joe!</color>";
            SetCurrentFieldTrip(fieldTrip);
        }

        //Handler function for the selected field trip.
        public void SetCurrentFieldTrip(SelectedFieldTrip trip)
        {
            // Both environments are turned off first so that exactly one is active afterwards. A
            // value matching neither trip leaves both off.
            campingEnvironment.SetActive(false);
            farmingEnvironment.SetActive(false);

            if (trip == SelectedFieldTrip.Camping)
            {
                campingEnvironment.SetActive(true);
                RenderSettings.skybox = skyboxNight;
                RenderSettings.ambientLight = Color.grey;

                // The leaderboard UI is optional; without it, only the scene visuals change.
                if (gamejoltUi != null)
                {
                    gamejoltUi.boardToShow = UITest.LeaderboardToShow.Camping;
                }
            }
            else if (trip == SelectedFieldTrip.Farming)
            {
                farmingEnvironment.SetActive(true);
                RenderSettings.skybox = skyboxDay;
                RenderSettings.ambientLight = Color.white;

                if (gamejoltUi != null)
                {
                    gamejoltUi.boardToShow = UITest.LeaderboardToShow.Farming;
                }
            }
        }

        //Gets a field trip's info based off of its number in the array/map list.
        public IEnumerator GetFieldTripInfo(int tripId)
        {
            // The menu is hidden and the cursor hidden and locked for the whole transition, then
            // restored at the end.
            fieldTripUi.SetActive(false);
            cursorCon.HideCursor();
            Cursor.lockState = CursorLockMode.Locked;
            mainCamAnim.Play("FieldTripCamRotateDown");

            yield return new WaitForSeconds(camRotateDown.length);

            // An id other than 0 or 1 leaves fieldTrip and the text unchanged.
            if (tripId == 0)
            {
                fieldTrip = SelectedFieldTrip.Camping;
                fieldTripName.text = "<color=yellow><u>CAMPING</u>\n<size=35>Best Score: " + playerDataMan.playerData.campingBestScore.ToString() + " Points</size></color>";
                fieldTripDesc.text = "<color=yellow>Keep The Fires Going While Camping With Baldi And Joe!</color>";
            }
            else if (tripId == 1)
            {
                fieldTrip = SelectedFieldTrip.Farming;
                // Farming shows a best time in seconds, while camping shows a best score in
                // points.
                fieldTripName.text = "<color=white><u>FARMING</u>\n<size=35>Best Time: " + playerDataMan.playerData.farmingBestTime.ToString() + " Seconds</size></color>";
                fieldTripDesc.text = "<color=white>Navigate The Corn Maze And Reach The Goal In The Shortest Time Possible!</color>";
            }

            SetCurrentFieldTrip(fieldTrip);

            mainCamAnim.Play("FieldTripCamRotateUp");

            yield return new WaitForSeconds(camRotateUp.length);

            fieldTripUi.SetActive(true);
            cursorCon.ShowCursor();
            Cursor.lockState = CursorLockMode.None;
        }

        public void PreviousFieldTrip()
        {
            fieldTripId--;

            if (fieldTripId < 0)
                fieldTripId = 1;

            StartCoroutine(GetFieldTripInfo(fieldTripId));
        }

        public void NextFieldTrip()
        {
            fieldTripId++;

            if (fieldTripId > 1)
                fieldTripId = 0;

            StartCoroutine(GetFieldTripInfo(fieldTripId));
        }

        public void PlayFieldTrip()
        {
            if (fieldTrip == SelectedFieldTrip.Camping)
            {
                // LoadScene by name needs a scene with exactly this name in the build settings.
                SceneManager.LoadScene("Camping");
            }
            else if (fieldTrip == SelectedFieldTrip.Farming)
            {
                SceneManager.LoadScene("Farming");
            }
        }

        public void ReturnToTitle()
        {
            SceneManager.LoadScene("Main Menu");
        }
    }
}
