// The player: does the engine's part for the game's scripts. It starts the game server stand-in,
// registers the scene builders and prefabs, loads the Splash scene and then runs frames while it
// reads commands, one a line, from a file given as argument or from standard input.
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Start();
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            var commands = new Commands(Console.Out);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!commands.Run(line))
                {
                    break;
                }
            }
            EngineHost.Quit();
            GameServer.Server.Stop();
            return 0;
        }

        /// <summary>Starts the server stand-in (unless the setting leaves it off) and the Splash scene.</summary>
        public static void Start()
        {
            if (Environment.GetEnvironmentVariable("GAME_SERVER") != "off")
            {
                GameServer.Server.Start(Define.ServerUrl);
            }
            Prefabs.Register();
            Scenes.Register();
            EngineHost.LoadFirstScene("Splash");
        }
    }
}
