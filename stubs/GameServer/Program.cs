// Plain stand-in for the game's server (not the real one): players, rooms and rounds in memory, songs/items/accounts from data.json.
// Usage: GameServer [--port 8899] [--http-port 8900] [--data data.json] [--begin-delay 3000]
// Each line typed on stdin is pushed to every client as an announcement (9009).
using System;
using System.Globalization;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8899, httpPort = 8900, beginDelay = 3000;
            string dataFile = Server.DefaultDataFile;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port": port = Number(value); i++; break;
                    case "--http-port": httpPort = Number(value); i++; break;
                    case "--data": dataFile = value; i++; break;
                    case "--begin-delay": beginDelay = Number(value); i++; break;
                    default:
                        Console.Error.WriteLine("usage: GameServer [--port N] [--http-port N] [--data FILE] [--begin-delay MS]");
                        return 2;
                }
            }

            Server server = new Server(dataFile, beginDelay);
            server.Start(port, httpPort);
            Console.WriteLine("type a line to announce it to every client (9009)");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    server.Broadcast(line);
                }
            }
            // stdin closed: keep serving until the process is killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static int Number(string value)
        {
            int n;
            if (value == null || !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) || n < 0)
            {
                throw new ArgumentException("expected a number, got: " + value);
            }
            return n;
        }
    }
}
