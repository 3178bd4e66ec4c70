/*
 * Hands the maze generator the corn maze's prefabs from Resources: the goal flag (tagged
 * "MazeGoal", which FarmingManager looks up) and the signs scattered through the maze. Either
 * returns null when the prefab is missing, and the generator then places none.
 */
using UnityEngine;

namespace RalviNor
{
    public static class TheBCMHT_Helper
    {
        public static GameObject getCornMazeFlag()
        {
            return Resources.Load<GameObject>("CornMazeFlag");
        }

        public static GameObject getCornMazeSign()
        {
            return Resources.Load<GameObject>("CornMazeSign");
        }
    }
}
