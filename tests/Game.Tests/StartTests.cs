using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void WarningScreenLoadsTheMainMenuThroughTheLoadingScreen()
        {
            using var play = new Play();
            Assert.Contains("WARNING!", play.Run("look"));
            string loading = play.Run("call Warning.StartPlaying", "look");
            Assert.Contains("[sound] loadingMusic", loading);
            Assert.Contains("loadingTipText: ", loading);
            string menu = play.Run("wait 30", "look");
            Assert.Contains("[scene] Main Menu", menu);
            Assert.Contains("[sound] mainMenuMusic", menu);
            Assert.Contains("ChooseText: Select A Gamemode!", menu);
            Assert.Contains("\"controllerInput\":false", play.SaveFile);
        }
    }
}
