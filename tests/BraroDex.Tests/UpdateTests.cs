/*
 * Checks the two server switches that end the app. With Maintenance set while a logged-in phone is
 * on the home lobby, the app shows the maintenance notice and closes from its button. With
 * AppVersion raised, login leads to the update notice, whose button opens the server's
 * BraroDex.apk address and closes the app. The server's old version and maintenance flag are put
 * back in finally, since the fixture's server outlives the test.
 */
using System;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class UpdateTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        readonly ProgramFixture fixture;

        public UpdateTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            // milo is added once, as a play-money user.
            if (fixture.Server.Accounts.ByNameOrEmail("milo") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "milo", Password = "milo1234", Email = "milo@example.com", Mobile = "9876500062", IsPlayMoneyUser = true });
        }

        static void WaitFor(PhoneHost phone, Func<string, bool> onScreen) => Assert.True(phone.WaitFor(onScreen, Timeout), phone.Screen());

        /// <summary>
        /// Launches the app, types milo's login and taps the button without waiting, leaving each
        /// caller to wait for the screen it expects and to dispose of the phone.
        /// </summary>
        static PhoneHost LogIn()
        {
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "milo");
            phone.Type("txtPassword", "milo1234");
            phone.Tap("btnLogin");
            return phone;
        }

        [Fact]
        public void MaintenanceShowsItsNoticeAndANewerVersionTheUpdateNoticeBothEndTheApp()
        {
            var server = fixture.Server;
            // Kept so finally can restore it.
            string version = server.AppVersion;
            try
            {
                using (var phone = LogIn())                                                     // maintenance begins while she plays
                {
                    WaitFor(phone, s => s.StartsWith("== HomeLobby"));
                    // Switched on only after the home lobby shows, so the notice comes while she
                    // is logged in.
                    server.Maintenance = true;
                    WaitFor(phone, s => s.StartsWith("== UpdateAppVersion") && s.Contains("#lblMessage \"BraroDex is under maintanance!\""));
                    phone.Tap("ImgMaintanance");
                    WaitFor(phone, s => s.StartsWith("== (app closed)"));
                }
                // Maintenance goes off before the second launch, so only the version differs this
                // time.
                server.Maintenance = false;
                server.AppVersion = "1.0.1";
                using (var phone = LogIn())                                                     // a newer version: the update notice after login
                {
                    WaitFor(phone, s => s.StartsWith("== UpdateAppVersion") && s.Contains("#lblMessage \"BraroDex has a new version,Please update it!\""));
                    phone.Tap("ImgUpdate");
                    // The opened address is the server's BaseUrl with BraroDex.apk appended.
                    WaitFor(phone, s => s.StartsWith("== (app closed)") && s.Contains("!! opened: " + server.BaseUrl + "BraroDex.apk"));
                }
            }
            finally
            {
                server.Maintenance = false;
                server.AppVersion = version;
            }
        }
    }
}
