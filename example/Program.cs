using System;
using System.Threading;
using System.Threading.Tasks;

using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Settings;

namespace Example
{
    /// <summary>
    /// dotnet run --project example -- SERVER PORT NAME PASSWORD KEY [new]
    /// KEY is the 16-byte login key as 32 hex digits. Once logged in, each typed line is sent as
    /// sector chat; the end of input disconnects.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: Example SERVER PORT NAME PASSWORD KEY [new]");
                return 2;
            }
            LoginRequest login = new LoginRequest();
            login.ServerIP = args[0];
            login.ServerPort = int.Parse(args[1]);
            login.Name = args[2];
            login.Password = args[3];
            login.IsNewAccount = args.Length > 5 && args[5] == "new";
            login.Distribution = DistributionType.Desktop;
            login.VersionIdentity = "example";
            login.DeviceID = Environment.MachineName + "000000";
            login.DeviceOS = Environment.OSVersion.Platform.ToString();
            login.DeviceModel = "console";
            login.DeviceName = "example";
            sbyte[] key = (sbyte[])(Array)Convert.FromHexString(args[4]);

            GameState state = new GameState(new ConsoleUserInterface(), new AccountManager(), login);
            state.Connect(key);

            // Lines are read on their own thread, so the game keeps updating while waiting; they are
            // taken only once logged in, so piped input waits for the login too.
            Task<string> line = Task.Run(() => Console.ReadLine());
            while (state.Net.Connected)
            {
                state.OnUpdate();
                if (state.IsLoggedIn && line.IsCompleted)
                {
                    if (line.Result == null)
                    {
                        state.Disconnect("Bye");
                        break;
                    }
                    state.DoChat(line.Result, ChatType.SECTOR);
                    line = Task.Run(() => Console.ReadLine());
                }
                Thread.Sleep(20);
            }
            return 0;
        }
    }
}
