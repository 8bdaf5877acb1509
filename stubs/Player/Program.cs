// Stand-in for the Unity player: entry point. Starts the game on the engine stand-in and reads typed
// commands: show, tap NAME, type NAME TEXT, key NAME, wait N, quit (see README, "Run the game").
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Unity's player starts from its own native start-up, while here Main builds the Host from the
    /// --data, --server (split into host and port at the last colon), --resources and --scene
    /// options and runs the --frames count. It then reads one command per line until quit, end of
    /// input or Application.Quit.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var data = Option(args, "--data", "player-data");
            var server = Option(args, "--server", "127.0.0.1:7000");
            var resources = Option(args, "--resources", Host.FindResources());
            var split = server.LastIndexOf(':');
            var host = new Host(Path.GetFullPath(data), resources, server.Substring(0, split), int.Parse(server.Substring(split + 1)));
            var scene = Option(args, "--scene", Host.BootScene);
            MapEditorScene.LockCells = Option(args, "--lock", MapEditorScene.LockCells);
            host.Start(scene);
            host.Frames(int.Parse(Option(args, "--frames", "300")));
            if (scene == MapEditorScene.Name)
            {
                MapEditorScene.Run();
            }

            string line;
            while (!StandIn.QuitRequested && (line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                switch (words[0])
                {
                    case "show":
                        Console.Write(host.Show());
                        break;
                    case "tap":
                        Console.WriteLine(words.Length > 1 && host.Tap(string.Join(" ", words, 1, words.Length - 1)) ? "ok" : "no such object");
                        host.Frames(1);
                        break;
                    case "type":
                        Console.WriteLine(words.Length > 1 && host.TypeText(words[1], words.Length > 2 ? words[2] : "") ? "ok" : "no such input");
                        host.Frames(1);
                        break;
                    case "key":
                        if (words.Length > 1 && Enum.TryParse(words[1], out KeyCode key))
                        {
                            StandIn.PressKey(key);
                            Console.WriteLine("ok");
                        }
                        else
                        {
                            Console.WriteLine("no such key");
                        }
                        break;
                    case "wait":
                        host.Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
                        break;
                    case "quit":
                        return 0;
                    default:
                        Console.WriteLine("commands: show | tap NAME | tap NAME.Action | type NAME TEXT | type NAME.Property TEXT | key NAME | wait N | quit");
                        break;
                }
            }
            return 0;
        }

        static string Option(string[] args, string name, string fallback)
        {
            var i = Array.IndexOf(args, name);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
        }
    }
}
