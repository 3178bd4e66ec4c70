/*
 * Checks the startup path through the Play harness: a seeded save with controller input on, a
 * restart, the warning screen turning that setting off, then the loading screen with its music and
 * tip, and finally the main menu.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void WarningScreenLoadsTheMainMenuThroughTheLoadingScreen()
        {
            using var play = new Play();
            File.WriteAllText(Path.Combine(play.Data, "BFNSRSaveFile.txt"), "{\"controllerInput\":true}");
            // The save is written before Restart so that the restarted game begins from it.
            play.Restart();
            play.Run("wait 0.1");
            Assert.Contains("\"controllerInput\":false", play.SaveFile); // the warning screen turns controller input off
            string loading = play.Run("call Warning.StartPlaying", "look");
            Assert.Contains("[sound] loadingMusic", loading);
            Assert.Contains("loadingTipText: ", loading);
            string menu = play.Run("wait 30", "look");
            Assert.Contains("[scene] Main Menu", menu);
            Assert.Contains("[sound] mainMenuMusic", menu);
            Assert.Contains("ChooseText: Select A Gamemode!", menu);
        }
    }
}
