using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.StandIn;
using Xunit;

namespace TheInfiniteBlack.Library.Tests
{
    /// <summary>
    /// Starts the stand-in server inside the test process on a free loopback port, and logs
    /// GameStates with their own ClientNet in to it.
    /// </summary>
    public abstract class StandInTests : IDisposable
    {
        protected readonly byte[] _key = RandomNumberGenerator.GetBytes(16);
        protected readonly StandInServer _server;

        protected StandInTests()
        {
            _server = new StandInServer(0, _key, TextWriter.Null);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        internal static void Pump(GameState state, Func<bool> until)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (!until() && DateTime.UtcNow < end)
            {
                state.OnUpdate();
                Thread.Sleep(5);
            }
            Assert.True(until(), "timed out");
        }

        internal GameState Start(RecordingUI ui, AccountManager accounts, string name, string password, bool isNew)
        {
            LoginRequest login = new LoginRequest
            {
                ServerIP = "127.0.0.1", ServerPort = _server.Port, Name = name, Password = password, IsNewAccount = isNew,
                DeviceID = "device-0001", DeviceOS = "Linux", DeviceModel = "Test", DeviceName = "Bench",
                FaceByte = 3, AttributeByte = 4, HairByte = 5
            };
            GameState state = new GameState(ui, accounts, login);
            state.Connect((sbyte[])(Array)_key);
            return state;
        }

        internal GameState LogIn(RecordingUI ui, AccountManager accounts, string name, string password, bool isNew)
        {
            GameState state = Start(ui, accounts, name, password, isNew);
            Pump(state, () => state.IsLoggedIn);
            return state;
        }

        /// <summary>
        /// A new account that waits until it has arrived in the start sector.
        /// </summary>
        internal GameState LogIn(RecordingUI ui, string name)
        {
            GameState state = Start(ui, new AccountManager(), name, "secret", true);
            Pump(state, () => state.MyLoc != null);
            return state;
        }
    }
}
