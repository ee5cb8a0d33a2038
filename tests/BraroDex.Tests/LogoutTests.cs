using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class LogoutTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        readonly ProgramFixture fixture;

        public LogoutTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            // Lena is a play-money user, so no notifications popup opens and LogIn waits straight
            // for the Home tab.
            if (fixture.Server.Accounts.ByNameOrEmail("lena") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "lena", Password = "lena1234", Email = "lena@example.com", Mobile = "9876500061", IsPlayMoneyUser = true });
        }

        static void WaitFor(PhoneHost phone, Func<string, bool> onScreen) => Assert.True(phone.WaitFor(onScreen, Timeout), phone.Screen());

        /// <summary>A fresh start that logs lena in (the entries as the settings left them, remember me set to rememberMe) and waits for the Home tab.</summary>
        static PhoneHost LogIn(bool rememberMe, string expectedUserName = "")
        {
            var phone = PhoneHost.Launch();
            // An empty expected name means the user name entry must be blank and show its
            // placeholder.
            Assert.Contains("#txtUserName " + (expectedUserName == "" ? "(placeholder" : "\"" + expectedUserName + "\""), phone.Screen());
            phone.Type("txtUserName", "lena");
            phone.Type("txtPassword", "lena1234");
            // Tapping toggles the box, so it is tapped only when its state differs from
            // rememberMe.
            if (phone.Screen().Contains("#chkRememberMe [x]") != rememberMe) phone.Tap("chkRememberMe");
            phone.Tap("btnLogin");
            WaitFor(phone, s => s.StartsWith("== HomeLobby") && s.Contains("#lblNickName \"lena\""));
            return phone;
        }

        static void Answer(PhoneHost phone, string popup, string message, string button)
        {
            WaitFor(phone, s => s.StartsWith("== " + popup) && s.Contains(message));
            phone.Tap(button);
        }

        [Fact]
        public void LogOutSwitchAccountAndTheCloseQuestionEndTheAppAndALoginElsewhereOrAKickShowsTheLogoutPopup()
        {
            // A fresh settings file, so the first login finds empty entries.
            Environment.SetEnvironmentVariable("BRARODEX_SETTINGS_FILE", Path.Combine(Path.GetTempPath(), "brarodex-test-" + Guid.NewGuid().ToString("N") + ".json"));

            // The order matters: this login remembers lena, the next start shows her name, and
            // that login unticks remember me, so the later starts are blank again.
            using (var phone = LogIn(rememberMe: true))                                         // the back key on the Home tab: No keeps the app
            {
                phone.Back();
                Answer(phone, "CloseApplicationPopup", "#ImgYes", "ImgNo");
                WaitFor(phone, s => s.StartsWith("== HomeLobby"));
                phone.Back();
                Answer(phone, "CloseApplicationPopup", "#ImgYes", "ImgYes");
                WaitFor(phone, s => s.StartsWith("== (app closed)"));
            }
            using (var phone = LogIn(rememberMe: false, expectedUserName: "lena"))              // remembered; log out from the menu
            {
                phone.Tap("imgMenuOption");
                phone.Tap("icon_logout");
                Answer(phone, "SwitchAccountPopup", "Do you really want to Logout?", "ImgYes");
                WaitFor(phone, s => s.StartsWith("== (app closed)"));
            }
            using (var phone = LogIn(rememberMe: false))                                        // not remembered; switch account from the settings
            {
                phone.Tab("4");
                phone.Tap("ProfileSettings.png");
                WaitFor(phone, s => s.StartsWith("== SettingPopup"));
                // Item 8 of the settings menu opens the switch-user question.
                phone.Pick("SettingsMenu", 8);
                Answer(phone, "SwitchAccountPopup", "Do you really want to switch user?", "ImgYes");
                WaitFor(phone, s => s.StartsWith("== (app closed)"));
            }
            using (var phone = LogIn(rememberMe: false))                                        // lena logs in on another phone
            using (var other = new TcpClient("127.0.0.1", fixture.Server.DbPort))
            {
                // A CREDITINFO line for lena on a second connection counts as her logging in
                // elsewhere.
                other.GetStream().Write(Encoding.UTF8.GetBytes("CREDITINFO\tlena\n"));
                Answer(phone, "LogoutPopup", "Logged in elsewhere", "ImgYes");
                WaitFor(phone, s => s.StartsWith("== (app closed)"));
            }
            using (var phone = LogIn(rememberMe: false))                                        // the administrator kicks her
            {
                fixture.Server.Kick("lena");
                Answer(phone, "LogoutPopup", "lena, You are kicked by our administrator.", "ImgYes");
                WaitFor(phone, s => s.StartsWith("== (app closed)"));
            }
        }
    }
}
