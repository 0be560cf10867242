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
        public readonly string PrefsDir = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly string serverUrl = "http://127.0.0.1:" + FreePort();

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

        public void Dispose()
        {
            if (Directory.Exists(PrefsDir))
            {
                Directory.Delete(PrefsDir, true);
            }
        }
    }
}
