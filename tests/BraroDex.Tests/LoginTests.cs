using System;
using System.IO;
using BraroDex.Phone;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class LoginTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        static PhoneHost LogIn(string userName, string password, bool rememberMe = false)
        {
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", userName);
            phone.Type("txtPassword", password);
            if (rememberMe)
                phone.Tap("chkRememberMe");
            phone.Tap("btnLogin");
            return phone;
        }

        /// <summary>After a real-money player's login the notifications popup opens over the Home tab: close it.</summary>
        static void CloseNotifications(PhoneHost phone)
        {
            // The popup must be closed before the Home tab can be read or tapped.
            Assert.True(phone.WaitFor(s => s.StartsWith("== NotificationBaners"), Timeout), phone.Screen());
            phone.Tap("ImgClosePopup");
        }

        [Fact]
        public void APlayerLogsInAndTheHomeTabShowsTheNicknameAndChips()
        {
            using var phone = LogIn("alice", "alice123");
            CloseNotifications(phone);

            Assert.True(phone.WaitFor(s => s.StartsWith("== HomeLobby") && s.Contains("#lblNickName \"alice\"")
                && s.Contains("#lblPlayerChip \"5000\"") && s.Contains("#lblPlayerPlayChip \"10000\""), Timeout), phone.Screen());
        }

        [Theory]
        [InlineData("alice", "wrong", "Invalid login")]
        [InlineData("", "alice123", "Enter username")]
        [InlineData("alice", "", "Enter password")]
        public void ARefusedLoginShowsTheMessageAndStaysOnTheLoginPage(string userName, string password, string message)
        {
            using var phone = LogIn(userName, password);

            // The message check comes first; a refused login must still end on the login page.
            Assert.True(phone.WaitFor(s => s.Contains(message), Timeout), phone.Screen());
            Assert.True(phone.WaitFor(s => s.StartsWith("== LoginPage"), Timeout), phone.Screen());
        }

        [Fact]
        public void AfterARememberMeLoginTheNextStartFillsTheEntries()
        {
            // A new settings file, so nothing remembered by an earlier test shows. The variable
            // stays set for every later launch in this process.
            Environment.SetEnvironmentVariable("BRARODEX_SETTINGS_FILE", Path.Combine(Path.GetTempPath(), "brarodex-test-" + Guid.NewGuid().ToString("N") + ".json"));
            using (var first = LogIn("bob", "bob123", rememberMe: true))
                Assert.True(first.WaitFor(s => s.StartsWith("== HomeLobby"), Timeout), first.Screen());

            // The first phone is disposed before this launch, so the entries can only come from
            // the saved settings.
            using var next = PhoneHost.Launch();
            string screen = next.Screen();
            Assert.Contains("#txtUserName \"bob\"", screen);
            // The remembered password shows masked.
            Assert.Contains("#txtPassword \"******\"", screen);
            Assert.Contains("#chkRememberMe [x]", screen);
        }
    }
}
