/*
 * Logs alice in and checks what the home tab takes from the server: the notification page, the top
 * banner, and a reward page added to the server's Lobby just for this test. Each home shortcut is
 * then tapped from the home lobby, its page awaited by the header of the screen dump, and the way
 * back taken. A shortcut without a back button returns by switching to tab "2", since every round
 * first waits for the home lobby again. The menu button is checked last.
 */
using System;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class HomeTests
    {
        /// <summary>
        /// Bound for each WaitFor; the test fails with the screen dump when it runs out.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        readonly ProgramFixture fixture;

        public HomeTests(ProgramFixture fixture) => this.fixture = fixture;

        [Fact]
        public void TheHomeTabShowsTheServersBannerAndRewardsAndEachShortcutOpensItsTabOrPage()
        {
            var server = fixture.Server;
            // Server threads read Lobby while serving the app, so the reward page is added under
            // its lock.
            lock (server.Lobby)
                server.Lobby.RewardPages.Add(new HomeItem { Id = 7, SkinId = 1, Title = "Weekend Rewards", Page = "app/weekend-rewards.asp" });

            using var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "alice");
            phone.Type("txtPassword", "alice123");
            phone.Tap("btnLogin");
            Assert.True(phone.WaitFor(s => s.StartsWith("== NotificationBaners") && s.Contains(server.BaseUrl + "app/AppNotification.asp"), Timeout), phone.Screen());
            phone.Tap("ImgClosePopup");
            // The top banner's address is built from the server's BaseUrl, so the app must have
            // loaded it from this server.
            Assert.True(phone.WaitFor(s => s.StartsWith("== HomeLobby") && s.Contains("#CV_TopAdvertiseBanner " + server.BaseUrl + "APP/mobile/topbanner-android.asp"), Timeout), phone.Screen());

            phone.Tap("imgGift");
            // The gift pop-up must show the added reward's title and load its page under BaseUrl.
            Assert.True(phone.WaitFor(s => s.StartsWith("== GiftPopup") && s.Contains("#lblNotifiHeader \"Weekend Rewards\"")
                && s.Contains("#WV_AppGift " + server.BaseUrl + "app/weekend-rewards.asp"), Timeout), phone.Screen());
            phone.Tap("ImgClosePopup");

            (string Tap, string Opens, string Back)[] shortcuts =
            {
                ("btnbrarodex", "== NewGameLobby", null), ("btnplayFreeGames", "== NewGameLobby", null), ("btnTournies", "== NewTourneyLobby", null),
                ("imgBell", "== NotificationBaners", "ImgClosePopup"), ("lblNickName", "== ProfilePage", "imgCashierBack"),
            };
            foreach (var (tap, opens, back) in shortcuts)
            {
                // Each round starts from the home lobby, so a return that misses it fails here and
                // names the shortcut that led there.
                Assert.True(phone.WaitFor(s => s.StartsWith("== HomeLobby"), Timeout), tap + "\n" + phone.Screen());
                phone.Tap(tap);
                Assert.True(phone.WaitFor(s => s.StartsWith(opens), Timeout), tap + "\n" + phone.Screen());
                // A null back entry switches to tab "2", which the next round expects to be the
                // home lobby.
                if (back == null) phone.Tab("2"); else phone.Tap(back);
            }

            Assert.True(phone.WaitFor(s => s.StartsWith("== HomeLobby"), Timeout), phone.Screen());
            phone.Tap("imgMenuOption");
            Assert.True(phone.WaitFor(s => s.Contains("MenuOption #MenuOption"), Timeout), phone.Screen());
        }
    }
}
