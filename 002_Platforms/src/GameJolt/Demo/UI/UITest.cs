/*
 * The field-trip menu's leaderboard panel. FieldTripSelector sets boardToShow whenever the shown
 * trip changes, so the leaderboard button opens the board of the trip on screen.
 */
using UnityEngine;

namespace GameJolt.Demo.UI
{
    public class UITest : MonoBehaviour
    {
        public enum LeaderboardToShow { Camping, Farming }

        //Which trip's leaderboard the button shows.
        public LeaderboardToShow boardToShow;
    }
}
