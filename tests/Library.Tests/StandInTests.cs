/*
 * Base for the integration tests: each test instance starts its own StandInServer with a fresh
 * random key and disposes it afterwards. Start builds a LoginRequest and connects a GameState
 * using that key; the LogIn overloads then pump the client until it is logged in or placed in a
 * sector. The remaining helpers read the events a RecordingUI recorded, and act on the
 * confirmation windows the way a host would.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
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
        /// <summary>
        /// A fresh 16-byte key per test instance, handed both to the server and to Connect so the
        /// two sides share it.
        /// </summary>
        protected readonly byte[] _key = RandomNumberGenerator.GetBytes(16);
        protected readonly StandInServer _server;

        protected StandInTests()
        {
            // Port 0 lets the system choose a free port, read back through _server.Port;
            // TextWriter.Null discards the server's output.
            _server = new StandInServer(0, _key, TextWriter.Null);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        internal static void Pump(GameState state, Func<bool> until)
        {
            // The loop calls OnUpdate to let the client process what has arrived, checking every 5
            // ms for at most ten seconds.
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (!until() && DateTime.UtcNow < end)
            {
                state.OnUpdate();
                Thread.Sleep(5);
            }
            // Checked once more after the loop, so a condition met in the last step still passes.
            Assert.True(until(), "timed out");
        }

        internal GameState Start(RecordingUI ui, AccountManager accounts, string name, string password, bool isNew, bool hardcore = false)
        {
            LoginRequest login = new LoginRequest
            {
                ServerIP = "127.0.0.1", ServerPort = _server.Port, Name = name, Password = password, IsNewAccount = isNew,
                DeviceID = "device-0001", DeviceOS = "Linux", DeviceModel = "Test", DeviceName = "Bench",
                FaceByte = 3, AttributeByte = 4, HairByte = 5, IsHardcore = hardcore
            };
            GameState state = new GameState(ui, accounts, login);
            // Casting through Array reinterprets the byte array as sbyte[] without copying, which
            // the runtime allows between these element types.
            state.Connect((sbyte[])(Array)_key);
            return state;
        }

        internal GameState LogIn(RecordingUI ui, AccountManager accounts, string name, string password, bool isNew, bool hardcore = false)
        {
            GameState state = Start(ui, accounts, name, password, isNew, hardcore);
            // Waits only for IsLoggedIn, unlike the LogIn below that waits for a location.
            Pump(state, () => state.IsLoggedIn);
            return state;
        }

        internal static Sector At(GameState state, int x, int y)
        {
            return state.Map.Get(false, x, y);
        }

        internal static void Fly(GameState state, int x, int y)
        {
            state.Course.Set(At(state, x, y));
            state.Course.Resume();
            Pump(state, () => state.MyLoc == At(state, x, y));
        }

        internal static bool Alerted(RecordingUI ui, string text)
        {
            return ui.Events.OfType<ChatEventArgs>().Any(c => c.Type == ChatType.ALERT && c.Text.Contains(text));
        }

        internal static AcceptDeclineWindowEventArgs[] Windows(RecordingUI ui)
        {
            return ui.Events.OfType<AcceptDeclineWindowEventArgs>().ToArray();
        }

        // The last popup the player can close (the login's progress popups are left out).
        internal static string Popup(RecordingUI ui)
        {
            return ui.Events.OfType<PopupWindowEventArgs>().Where(p => p.CanClose).Select(p => p.Text).LastOrDefault();
        }

        // The first line of the window the call opened, or else the popup it showed.
        internal static string Shown(RecordingUI ui, Action call)
        {
            int windows = Windows(ui).Length;
            call();
            // Comparing window counts tells whether the call opened a window; if not, the last
            // closable popup is returned, which may be older than the call.
            return Windows(ui).Length > windows ? Windows(ui).Last().Text.Split('\n')[0] : Popup(ui);
        }

        // Sends what the last confirmation window sends on accept, as a host would.
        internal static void Accept(GameState state, RecordingUI ui)
        {
            // Must follow the Do call whose window it answers, since only the last window is used.
            state.Net.Send(Windows(ui).Last().Accept);
        }

        internal static void CreateCorp(GameState state, RecordingUI ui, string name)
        {
            state.DoCorpCreate(name);
            Accept(state, ui);
            Pump(state, () => state.MyPlayer.IsCorpLeader && state.MyPlayer.MyCorporation.Name == name);
        }

        internal static void Deploy(GameState state, RecordingUI ui, Action deploy, Func<bool> deployed)
        {
            deploy();
            Accept(state, ui);
            Pump(state, deployed);
        }

        /// <summary>
        /// A new account that waits until it has arrived in the start sector.
        /// </summary>
        internal GameState LogIn(RecordingUI ui, string name)
        {
            // Every call uses a new AccountManager and a new account with the same password.
            GameState state = Start(ui, new AccountManager(), name, "secret", true);
            Pump(state, () => state.MyLoc != null);
            return state;
        }
    }
}
