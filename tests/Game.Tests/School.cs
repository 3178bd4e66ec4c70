// The way into the school that the school's tests share, and what they look at there.
using UnityEngine;

namespace Game.Tests
{
    internal static class School
    {
        /// <summary>
        /// From the start through the menu into the school; Halloween mode (on in a new save) is
        /// turned off on the settings screen unless kept, and the menu calls run there too.
        /// </summary>
        public static Play Enter(string mode = "Story", bool halloween = false, string player = "Johnny", params string[] menuCalls)
        {
            var play = new Play();
            play.Run("call Warning.StartPlaying");
            play.WaitForScene("Main Menu");
            play.Run("call MainMenu.SetScreenId 4", "wait 4");
            if (!halloween) play.Run("call MainMenuSettings.ToggleHalloweenMode");
            foreach (string call in menuCalls) play.Run("call " + call);
            play.Run("call MainMenu.SetGamemode \"" + mode + "\"", "call MainMenu.SetPlayer \"" + player + "\"", "call MainMenu.LoadLevel \"School Remastered\"");
            play.WaitForScene("School Remastered");
            play.Run("wait 0.5");
            return play;
        }

        public static GameController Gc => Object.FindObjectOfType<GameController>();
        public static bool Active(string name) => GameObject.Find(name) != null;
    }
}
