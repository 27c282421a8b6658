using System;
using System.IO;
using System.Text.Json.Nodes;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Drives the host in-process: a fresh data folder per player, commands as a user types them.
    /// </summary>
    public static class Play
    {
        /// <summary>
        /// A fresh data folder; with settings, its Resources/gameconfig.json is the shipped one with
        /// those settings changed (how a run points the game at the server stand-in).
        /// </summary>
        public static string NewData(params (string key, string value)[] settings)
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Resources"));
            if (settings.Length > 0)
            {
                var config = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "gameconfig.json")));
                foreach (var (key, value) in settings)
                    config[key] = value;
                File.WriteAllText(Path.Combine(dir, "Resources", "gameconfig.json"), config.ToJsonString());
            }
            return dir;
        }

        public static string Start(string dataDir = null)
        {
            Runner.Start(dataDir ?? NewData());
            return Runner.Exec("wait 2");
        }

        /// <summary>What the game logs while run runs (Debug.Log prints to standard output).</summary>
        public static string Log(Action run)
        {
            var saved = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                run();
            }
            finally
            {
                Console.SetOut(saved);
            }
            return log.ToString();
        }

        public static string Do(params string[] commands)
        {
            var output = "";
            foreach (var command in commands)
                output += Runner.Exec(command);
            return output;
        }
    }
}
