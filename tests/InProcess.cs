using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// For the few tests that must make their own call inside the game (a paid store answer, a
    /// board built by hand): the player runs in the test process, started once, with its own prefs
    /// folder and server port. Tests of this collection never run at the same time.
    /// </summary>
    public static class InProcess
    {
        private static Player.Commands commands;
        private static readonly StringWriter Output = new StringWriter();

        /// <summary>Runs player commands in this process and returns what they printed.</summary>
        public static string Run(string lines)
        {
            if (commands == null)
            {
                Environment.SetEnvironmentVariable("GAME_PREFS_DIR", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")));
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + PlayerRun.FreePort());
                Player.Program.Start();
                commands = new Player.Commands(Output);
            }
            Output.GetStringBuilder().Clear();
            foreach (string line in lines.Replace("\r", "").Split('\n'))
            {
                commands.Run(line);
            }
            return Output.ToString();
        }
    }

    [CollectionDefinition("InProcess", DisableParallelization = true)]
    public class InProcessCollection
    {
    }
}
