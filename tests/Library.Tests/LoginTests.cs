/*
 * Checks how LoginRequest is validated on the client and which device strings it builds. A login
 * that fails validation must be refused inside GameState.Connect before anything is sent.
 * AssertRefused requires exactly three events in order: a disconnect, a closable popup and a chat
 * line, all carrying the same text, with no command sent. The device helpers are called directly
 * on LoginRequest, with no GameState.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Client.Settings;
using Xunit;

namespace TheInfiniteBlack.Library.Tests
{
    public class LoginTests
    {
        private const string NameText = "Name must be between 1 and 12 letters or numbers!";
        private const string PasswordText = "Password must be between 2 and 64 characters!";
        private const string DeviceIdText = "Device ID Invalid!\nPlease report error to Contact@support.example";
        private const string DeviceTypeText = "Device Type Invalid!\nPlease report error to Contact@support.example";

        private static LoginRequest Login(string name, int passwordLength, string deviceId, string os)
        {
            // No server listens here; a login that passed validation would try to connect.
            return new LoginRequest
            {
                ServerIP = "127.0.0.1", ServerPort = 1, Name = name, Password = new string('p', passwordLength),
                DeviceID = deviceId, DeviceOS = os, DeviceModel = "", DeviceName = ""
            };
        }

        private static void AssertRefused(RecordingUI ui, GameState state, string text)
        {
            Assert.Equal(3, ui.Events.Count);
            // The reason must reach the player three ways; the chat copy carries a "[y]" prefix in
            // front of the same text.
            Assert.Equal(text, Assert.IsType<DisconnectEventArgs>(ui.Events[0]).Reason);
            var popup = Assert.IsType<PopupWindowEventArgs>(ui.Events[1]);
            Assert.Equal(text, popup.Text);
            Assert.True(popup.CanClose);
            Assert.Equal("[y]" + text, Assert.IsType<ChatEventArgs>(ui.Events[2]).Text);
            Assert.Same(state, popup.State);
            Assert.False(state.Net.Connected);
            Assert.False(state.IsLoggedIn);
            // A CommandsSent count of zero proves the refusal happened before ClientNet sent
            // anything.
            Assert.Equal(0, ((ClientNet)state.Net).CommandsSent);
        }

        /// <summary>
        /// Each row sits just past one limit: a name of 13 letters (12 passes), passwords of 1 and
        /// 65 characters (2 and 64 pass), a device ID with punctuation, and an OS of "i-O-S".
        /// </summary>
        [Theory]
        [InlineData("!@#$ %", 8, "device123456", "Android 14", NameText, "")]
        [InlineData("abcdefghijklm", 8, "device123456", "Android 14", NameText, "abcdefghijklm")]
        [InlineData("abcdefghijkl", 1, "device123456", "Android 14", PasswordText, "abcdefghijkl")]
        [InlineData("Pilot", 65, "device123456", "Android 14", PasswordText, "Pilot")]
        [InlineData("Pilot", 64, "ab-c:d.e", "Android 14", DeviceIdText, "Pilot")]
        [InlineData("Ace.Of.Spades", 2, "abcdef", "i-O-S", DeviceTypeText, "AceOfSpades")]
        public void Connect_RefusesBadLoginBeforeConnecting(string name, int passwordLength, string deviceId, string os, string text, string cleanName)
        {
            var ui = new RecordingUI();
            LoginRequest login = Login(name, passwordLength, deviceId, os);
            var state = new GameState(ui, new AccountManager(), login);

            state.Connect(new sbyte[16]);

            AssertRefused(ui, state, text);
            // The name on the request is cleaned in place even when the login is refused:
            // characters other than letters and digits are dropped, so "Ace.Of.Spades" becomes
            // "AceOfSpades" and "!@#$ %" becomes empty.
            Assert.Equal(cleanName, login.Name);
        }

        [Theory]
        [InlineData("  Android   14 ", " Pixel  7 Pro!", "My  Phone", "android 14 pixel 7 pro my phone")]
        [InlineData("abcdefghijklmnopqrstuvwxyzabcdefghijklm", "M", "abcdefghijklmnopqrstuvwxyz",
            "abcdefghijklmnopqrstuvwxyzabcdefghi m abcdefghijklmnopqrstu")]
        public void GetDeviceType_FiltersCollapsesAndCaps(string os, string model, string name, string expected)
        {
            var login = new LoginRequest { DeviceOS = os, DeviceModel = model, DeviceName = name };

            // The OS, model and name are joined, lowercased, stripped of symbols such as '!' and
            // cut down to single spaces. In the second row the OS keeps 35 characters and the name
            // 21, so the result is 59 characters long.
            Assert.Equal(expected, login.GetDeviceType());
        }

        [Fact]
        public void GetDeviceID_CapsAt120()
        {
            var login = new LoginRequest { DeviceID = new string('A', 130) };

            // The ID is lowercased and cut to its first 120 characters.
            Assert.Equal(new string('a', 120), login.GetDeviceID());
        }
    }
}
