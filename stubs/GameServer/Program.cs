// Stand-in for the game's server: the command line. `--port P` (6688 unless given, 0 picks a free one) and
// `--version V` (the client version it accepts, 0.1 unless given); it then serves until the process ends.
using System;
using System.Globalization;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 6688;
            float version = 0.1f;
            for (int i = 0; i < args.Length; i++)
            {
                bool hasValue = i + 1 < args.Length;
                if (args[i] == "--port" && hasValue && int.TryParse(args[i + 1], out port)) i++;
                else if (args[i] == "--version" && hasValue
                    && float.TryParse(args[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out version)) i++;
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port P] [--version V]");
                    return 2;
                }
            }
            Server server = new Server(port, version);
            server.Start();
            Console.WriteLine("listening on 127.0.0.1:" + server.Port + ", client version "
                + version.ToString(CultureInfo.InvariantCulture));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
