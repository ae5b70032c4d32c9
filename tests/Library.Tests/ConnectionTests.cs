/*
 * Runs whole client sessions against the server held in `_server` by the StandInTests base. Each
 * test logs in through LogIn or Start and calls Pump to run the client until a condition holds. It
 * then checks the events captured by RecordingUI, the fields of GameState and the requests listed
 * in `_server.Received`. Several tests first log in with the new-account flag true and disconnect,
 * then log in again with it false. Each test uses a fresh AccountManager, unless it keeps one in a
 * variable to read back what the session stored.
 */
using System;
using System.Linq;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;
using Xunit;

namespace TheInfiniteBlack.Library.Tests
{
    /// <summary>
    /// Logging in, refusals, keep-alive, disconnecting and accounts: a GameState with its own
    /// ClientNet against the stand-in server on a free loopback port.
    /// </summary>
    public class ConnectionTests : StandInTests
    {
        [Fact]
        public void LogIn_SetsPlayerShipAndAccount()
        {
            // Creates the account and closes that session, so the login below goes out with
            // new=False, which the last assertion checks.
            LogIn(new RecordingUI(), new AccountManager(), "Nova", "secret", true).Disconnect("done");
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, new AccountManager(), "Nova", "secret", false);

            // Pump keeps running the client until the predicate holds, so every assertion below
            // reads only events received up to that point.
            Pump(state, () => ui.Events.OfType<InventoryChangedEventArgs>().Any(e => e.Entity == state.MyShip));
            LoginSuccessEventArgs success = ui.Events.OfType<LoginSuccessEventArgs>().Single();
            Assert.Equal("Nova", state.MyPlayer.Name);
            Assert.Same(state.MyPlayer, success.Player);
            Assert.Same(state.MyShip, success.Ship);
            Assert.Equal("Nova", state.MyAccount.Name);
            // The last inventory event for the player's own ship must list exactly one item.
            Assert.Single(ui.Events.OfType<InventoryChangedEventArgs>().Last(e => e.Entity == state.MyShip).Items);
            Assert.Contains(_server.Received, r => r.Name == "Login" && r.Fields.Contains("name=Nova") && r.Fields.Contains("new=False"));
        }

        [Fact]
        public void NewAccount_SendsLookBytesAndKeepsHardcore()
        {
            // The extra true argument is used only here; the Login request must then carry
            // new=True and the look fields face, attribute and hair.
            GameState state = LogIn(new RecordingUI(), new AccountManager(), "Rookie", "pass", true, true);
            // A second client, logged in as Watcher, shows how Rookie is described to another
            // player.
            GameState other = LogIn(new RecordingUI(), "Watcher");
            ClientPlayer rookie = other.Players.Get(state.MyPlayer.ID);
            // Waiting for the name means the Hardcore flag checked below has been filled in from
            // the server's data rather than read from a bare entry looked up by ID.
            Pump(other, () => rookie.Name == "Rookie");

            Assert.True(rookie.Hardcore);
            Assert.True(state.MyPlayer.Hardcore);
            Assert.Contains(_server.Received, r => r.Name == "Login" && r.Fields.Contains("new=True") && r.Fields.Contains("face=3 attribute=4 hair=5"));
        }

        [Fact]
        public void ServerRefusal_ShowsReasonAndDisconnects()
        {
            string reason = "Login Failed - Wrong password!";
            LogIn(new RecordingUI(), new AccountManager(), "Taken", "secret", true).Disconnect("done");
            RecordingUI ui = new RecordingUI();
            // Start is used here rather than LogIn, and the test then pumps until a disconnect
            // event appears instead of waiting for success.
            GameState state = Start(ui, new AccountManager(), "Taken", "wrong", false);
            Pump(state, () => ui.Events.OfType<DisconnectEventArgs>().Any());

            // The refusal text becomes both the disconnect reason and the text of a closable
            // popup, and the connection ends up closed.
            Assert.Equal(reason, ui.Events.OfType<DisconnectEventArgs>().Single().Reason);
            Assert.Contains(ui.Events.OfType<PopupWindowEventArgs>(), p => p.Text == reason && p.CanClose);
            Assert.False(state.IsLoggedIn);
            Assert.False(state.Net.Connected);
        }

        [Fact]
        public void AliveReply_SetsPing()
        {
            GameState state = LogIn(new RecordingUI(), new AccountManager(), "Pinger", "secret", true);
            ClientNet net = (ClientNet)state.Net;
            // Waits until Ping is zero or more, by which point the server must have recorded a
            // RequestAlive.
            Pump(state, () => net.Ping >= 0);

            Assert.Contains(_server.Received, r => r.Name == "RequestAlive");
        }

        [Fact]
        public void Disconnect_RefreshesAccountAndShowsReason()
        {
            AccountManager accounts = new AccountManager();
            // RememberPassword is turned on, so the account written back on disconnect still holds
            // the password.
            accounts.System.RememberPassword = true;
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, accounts, "Leaver", "secret", true);
            state.Disconnect("Going home");

            Assert.Equal("Going home", ui.Events.OfType<DisconnectEventArgs>().Single().Reason);
            Assert.False(state.IsLoggedIn);
            Assert.Null(state.MyPlayer);
            Assert.Equal("secret", accounts.Values.Single().Password);
        }

        [Fact]
        public void Reconnect_FliesTheCourseSetBefore()
        {
            LogIn(new RecordingUI(), new AccountManager(), "Rover", "secret", true).Disconnect("done");
            GameState state = LogIn(new RecordingUI(), new AccountManager(), "Rover", "secret", false);
            Pump(state, () => state.MyLoc != null);
            // Sets a course to the sector at 40, 39 and resumes it. After the disconnect,
            // Connect(null) reconnects the same GameState, and the client carries on the course
            // until it reaches that sector, sending a RequestMove east on the way.
            state.Course.Set(At(state, 40, 39));
            state.Course.Resume();
            state.Disconnect("Away");
            state.Connect(null);
            Pump(state, () => state.MyLoc == At(state, 40, 39));

            Assert.Contains(_server.Received, r => r.ToString() == "RequestMove direction=E");
        }

        [Fact]
        public void LostConnection_Disconnects()
        {
            RecordingUI ui = new RecordingUI();
            GameState state = LogIn(ui, new AccountManager(), "Dropped", "secret", true);
            // Disposing the server closes the connection from the far side; the client must notice
            // this by itself and report "Connection Lost".
            _server.Dispose();
            Pump(state, () => ui.Events.OfType<DisconnectEventArgs>().Any());

            Assert.Equal("Connection Lost", ui.Events.OfType<DisconnectEventArgs>().First().Reason);
        }

        [Fact]
        public void AccountKeepsPasswordOnlyWhenRemembered_TutorialShownOnce()
        {
            AccountManager accounts = new AccountManager();
            RecordingUI first = new RecordingUI();
            // Both sessions share one AccountManager, and RememberPassword is left as it is, so
            // the stored account ends with an empty password.
            LogIn(first, accounts, "Settler", "secret", true).Disconnect("done");
            RecordingUI second = new RecordingUI();
            LogIn(second, accounts, "Settler", "secret", false).Disconnect("done");

            Account account = accounts.Values.Single();
            Assert.Equal(string.Empty, account.Password);
            // Only the first, account-creating session raises a ShowUrl event; the second login
            // with the same account raises none.
            Assert.Single(first.Events.OfType<ShowUrlEventArgs>());
            Assert.Empty(second.Events.OfType<ShowUrlEventArgs>());
        }

        [Fact]
        public void LocalColumns_FollowAccountSettings()
        {
            GameState state = LogIn(new RecordingUI(), new AccountManager(), "Viewer", "secret", true);
            // The entities are added straight to Local with no server involved; with default
            // account settings the npc lands in column B, the asteroid in column D, and column A
            // stays empty.
            Npc npc = new Npc(state, 900);
            Asteroid asteroid = new Asteroid(state, 901);
            state.Local.Add(npc);
            state.Local.Add(asteroid);

            Assert.Empty(state.Local.ColumnA);
            Assert.Equal(new Entity[] { npc }, state.Local.ColumnB);
            Assert.Equal(new Entity[] { asteroid }, state.Local.ColumnD);
        }
    }
}
