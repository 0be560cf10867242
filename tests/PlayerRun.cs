using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Tests
{
    /// <summary>
    /// Runs the player as a user would: a fresh process with its own prefs folder and its own game
    /// server port, fed commands, its printed screen returned.
    /// </summary>
    public sealed class PlayerRun : IDisposable
    {
        /// <summary>From the start to the stage map, as a guest.</summary>
        public const string ToMap = "wait 2\npress IntroScene.LoginServer\nwait 3\n";

        /// <summary>From the map into the game of stage 1.</summary>
        public const string MapToStageOne = "drag \"Stage Button(Clone)#0\"\nwait 1\npress StartPopup.StartGame\nwait 3\n";

        public const string ToStageOne = ToMap + MapToStageOne;

        public readonly string PrefsDir = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly string serverUrl = "http://127.0.0.1:" + FreePort();

        /// <summary>The phone's locale (LC_ALL of the player process), or null for the machine's own.</summary>
        public string Locale;

        /// <summary>Runs the commands in a new player process and returns what it printed.</summary>
        public string Run(string commands, bool serverOn = true)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.Environment["GAME_PREFS_DIR"] = PrefsDir;
            info.Environment["GAME_SERVER_URL"] = serverUrl;
            info.Environment["GAME_SERVER"] = serverOn ? "on" : "off";
            if (Locale != null)
            {
                info.Environment["LC_ALL"] = Locale;
            }
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>One drag a line, each line its cell numbers: Drags("0 1 2") is drag "Cell 0" "Cell 1" "Cell 2".</summary>
        public static string Drags(params string[] lines)
        {
            string commands = "";
            foreach (string line in lines)
            {
                commands += "drag \"Cell " + line.Replace(" ", "\" \"Cell ") + "\"\n";
            }
            return commands;
        }

        /// <summary>The text from the first start up to the next end (or to the text's end).</summary>
        public static string Between(string text, string start, string end)
        {
            int from = text.IndexOf(start, StringComparison.Ordinal);
            int to = text.IndexOf(end, from + start.Length, StringComparison.Ordinal);
            return text.Substring(from, (to < 0 ? text.Length : to) - from);
        }

        /// <summary>The text from the last start on.</summary>
        public static string After(string text, string start)
        {
            return text.Substring(text.LastIndexOf(start, StringComparison.Ordinal));
        }

        public void Dispose()
        {
            if (Directory.Exists(PrefsDir))
            {
                Directory.Delete(PrefsDir, true);
            }
        }
    }
}
