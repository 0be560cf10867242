// Stand-in for Unity's engine (UnityEngine): SystemInfo. A made-up phone; the device id is stable for a
// machine and a prefs folder (GAME_PREFS_DIR), so separate prefs folders act as separate devices.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string prefs = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_PREFS_DIR") ?? "prefs");
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + prefs));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceModel { get { return "Generic Android Phone"; } }
        public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
    }
}
