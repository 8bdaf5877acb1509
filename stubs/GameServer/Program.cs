// Stand-in for the game server: entry point. Usage: GameServer [--port N] [--data DIR]
// (the port also from FLIB_SERVER_PORT; 7000 when neither is given). Commands on standard input:
// "notify NAME [JSON]" pushes a notification to the connected clients, "quit" stops.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public const int DefaultPort = 7000;

        public static int Main(string[] args)
        {
            var port = DefaultPort;
            var portSetting = Environment.GetEnvironmentVariable("FLIB_SERVER_PORT");
            string dataFolder = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    portSetting = args[i + 1];
                }
                else if (args[i] == "--data")
                {
                    dataFolder = args[i + 1];
                }
            }
            if (!string.IsNullOrEmpty(portSetting) && !int.TryParse(portSetting, out port))
            {
                Console.Error.WriteLine("Bad port: " + portSetting);
                return 1;
            }

            var server = new Server(dataFolder);
            server.Start(port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Trim().Split(new[] { ' ' }, 3);
                if (parts[0] == "quit")
                {
                    break;
                }
                if (parts[0] == "notify" && parts.Length >= 2)
                {
                    var type = Server.NotificationType(parts[1]);
                    if (type == null)
                    {
                        Console.WriteLine("unknown notification: " + parts[1]);
                        continue;
                    }
                    var message = parts.Length == 3
                        ? System.Text.Json.JsonSerializer.Deserialize(parts[2], type, DataFiles.Options)
                        : Activator.CreateInstance(type);
                    server.Notify(parts[1], message);
                }
            }
            // Without standard input (run in the background) it serves until it is stopped.
            if (line == null)
            {
                Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
            return 0;
        }
    }
}
