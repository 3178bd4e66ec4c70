// Runs the host as a player would: a fresh data folder, typed commands, and what was printed.
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class Play : IDisposable
    {
        public readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Output = new List<string>();
        public Session Session { get; private set; }

        /// <summary>Each test starts the random numbers from its own seed, whatever ran before it, so that it plays the same game every run.</summary>
        public Play(string platform = null) { UnityEngine.Random.InitState(0); Restart(platform); }

        /// <summary>
        /// From the start through the menu to the scene its button loads: a save file written first
        /// if given, and the commands run at the menu before the button.
        /// </summary>
        public static Play FromMenu(string scene, string save = null, string platform = null, params string[] atMenu)
        {
            var play = new Play(platform);
            if (save != null) File.WriteAllText(Path.Combine(play.Data, "BFNSRSaveFile.txt"), save);
            play.Run("call Warning.StartPlaying");
            play.WaitForScene("Main Menu");
            play.Run(atMenu);
            play.Run("call MainMenu.LoadLevel \"" + scene + "\"");
            play.WaitForScene(scene);
            return play;
        }

        /// <summary>Starts the program again on the same data folder.</summary>
        public void Restart(string platform = null)
        {
            Output.Clear();
            Session = new Session(Data, platform, Output.Add);
        }

        /// <summary>Runs the commands; returns what they printed.</summary>
        public string Run(params string[] commands)
        {
            int from = Output.Count;
            foreach (string c in commands) Session.Execute(c);
            return string.Join("\n", Output.GetRange(from, Output.Count - from));
        }

        /// <summary>Runs half seconds until the scene has loaded (at most a minute); returns what was printed.</summary>
        public string WaitForScene(string scene) => WaitFor("[scene] " + scene);

        /// <summary>Runs half seconds until the text is printed (at most the given number); returns what was printed.</summary>
        public string WaitFor(string text, int halfSeconds = 120)
        {
            string printed = "";
            for (int i = 0; i < halfSeconds && !printed.Contains(text); i++) printed += Run("wait 0.5") + "\n";
            return printed;
        }

        public string SaveFile => File.ReadAllText(Path.Combine(Data, "BFNSRSaveFile.txt"));

        public void Dispose() { if (Directory.Exists(Data)) Directory.Delete(Data, true); }
    }
}
