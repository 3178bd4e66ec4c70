// The "Game Over" scene: one of the six endings with its caption, the Endless best, then the main menu.
using System.Linq;
using TMPro;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        private static void GameOver()
        {
            GameJoltObjects();
            var gameover = Build.Comp<Gameover>("Gameover");
            gameover.playerDataMan = DataManager();
            string[] endings = { "Playtime", "Gotta Sweep", "1st Prize", "the principal", "a BSODA", "Baldi", "Endless" };
            // One hidden-or-shown object is built per name, seven in all, so index 6 is the
            // Endless one; the third argument of Build.Obj is false for every one of them.
            gameover.gameoverObject = endings.Select((e, i) => Build.Obj("GameOver" + i, null, false)).ToArray();
            // Only the first six get a caption; the seventh, Endless, instead holds the
            // EndlessBest text built on the next line.
            for (int i = 0; i < 6; i++) Label(gameover.gameoverObject[i], "Caught by " + endings[i]);
            gameover.tmpMeshText = new TextMeshPro[] { Build.Comp<TextMeshPro>("Caption"), Build.Comp<TextMeshPro>("EndlessBest", gameover.gameoverObject[6].transform) };
            gameover.gameoverAudioClips = new[] { Clip("gameOverSting", 3), Clip("gameOverVoice", 4) };
            Build.Fill(gameover);
        }
    }
}
