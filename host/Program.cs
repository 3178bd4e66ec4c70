// The example program: does the Unity player's part for the game's scripts. It starts the first
// scene, "Warning", then reads one command a line (see README.md) and prints what happens.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = null, platform = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--platform") platform = args[i + 1];
                else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
                else { Console.Error.WriteLine("unknown option " + args[i] + " (options: --data DIR, --platform NAME, --seed N)"); return 2; }
            }
            if (args.Length % 2 == 1) { Console.Error.WriteLine("options: --data DIR, --platform NAME, --seed N"); return 2; }
            var session = new Session(data, platform, Console.WriteLine);
            string line;
            while (!session.Ended && (line = Console.ReadLine()) != null) session.Execute(line);
            return 0;
        }
    }
}
