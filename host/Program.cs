// Stand-in player: starts the game's menu scene and reads commands, one a line.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataDir = "data";
            TextReader input = Console.In;
            // Arguments are taken in pairs, so an unknown flag also swallows the argument after
            // it, a final lone flag is ignored, and a repeated flag keeps its last value.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data")
                    dataDir = args[i + 1];
                else if (args[i] == "--script")
                    input = new StreamReader(args[i + 1]);
            }
            Runner.Start(dataDir);
            string line;
            // QuitRequested is tested before ReadLine, so no further line is read once the game
            // asks to quit.
            while (!UnityEngine.Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                try
                {
                    Console.Write(Runner.Exec(line));
                }
                catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
                {
                    // Only argument, index and format errors are reported this way and the loop
                    // goes on; any other exception ends the program.
                    Console.WriteLine("error: " + e.Message);
                }
            }
            return 0;
        }
    }
}
