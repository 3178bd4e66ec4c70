// The way into the school that the school's tests share, and what they look at there.
using System.Collections.Generic;
using System.Linq;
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
            var atMenu = new List<string> { "call MainMenu.SetScreenId 4", "wait 4" };
            if (!halloween) atMenu.Add("call MainMenuSettings.ToggleHalloweenMode");
            atMenu.AddRange(menuCalls.Select(call => "call " + call));
            atMenu.Add("call MainMenu.SetGamemode \"" + mode + "\"");
            atMenu.Add("call MainMenu.SetPlayer \"" + player + "\"");
            Play play = Play.FromMenu("School Remastered", null, null, atMenu.ToArray());
            play.Run("wait 0.5");
            return play;
        }

        public static GameController Gc => Object.FindObjectOfType<GameController>();
        public static bool Active(string name) => GameObject.Find(name) != null;
    }
}
