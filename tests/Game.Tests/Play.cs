using System;
using System.IO;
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
        public static string NewData()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Start(string dataDir = null)
        {
            Runner.Start(dataDir ?? NewData());
            return Runner.Exec("wait 2");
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
