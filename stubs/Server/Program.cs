// Stand-in game server: not the real server, only enough of one for the library to run.
using System;
using System.Threading;

namespace TheInfiniteBlack.StandIn
{
    public static class Program
    {
        /// <summary>
        /// Settings: the port (first argument or TIB_PORT, default 7777) and the 16-byte login key
        /// as 32 hex digits (second argument or TIB_KEY). It listens on 127.0.0.1 only.
        /// </summary>
        public static int Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("TIB_PORT") ?? "7777";
            string key = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("TIB_KEY");
            if (key == null || key.Length != 32)
            {
                Console.Error.WriteLine("usage: Server [port] <key: 32 hex digits>  (or TIB_PORT / TIB_KEY)");
                return 2;
            }
            StandInServer server = new StandInServer(int.Parse(port), Convert.FromHexString(key), Console.Out);
            Console.WriteLine("Stand-in server listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
