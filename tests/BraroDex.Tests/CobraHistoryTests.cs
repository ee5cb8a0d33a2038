/*
 * Plays one short Cobra Free game on the phone with the server's elimination points and declare
 * limit changed, then opens each history, hand-detail and final-report entry, first from the table
 * and then from the home lobby menu. For each entry, Open pulls the URL the web view shows out of
 * the screen dump and fetches it with HttpClient. Page asserts status 200 and the expected
 * fragments, among them a link whose sid joins the game number and the player's UserId with '|'. A
 * request with the sid NOTACIPHER must get a 400 error page. The test ends by switching the lobby
 * back to the full games list.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    /// <summary>
    /// Runs in series with the other "Program" classes, since it changes the shared Cobra server's
    /// settings.
    /// </summary>
    [Collection("Program")]
    public class CobraHistoryTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        readonly ProgramFixture fixture;
        CobraServer Cobra => fixture.Server.CobraServer;

        public CobraHistoryTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            // The account is added only if missing, so each new test instance reuses it.
            if (fixture.Server.Accounts.ByNameOrEmail("cleo") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "cleo", Password = "cleo1234", Email = "cleo@example.com", Mobile = "9876500032", PlayerChip = 5000 });
        }

        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        static void WaitFor(PhoneHost phone, Func<string, bool> onScreen) => Assert.True(phone.WaitFor(onScreen, Timeout), phone.Screen());

        /// <summary>Taps the entry, takes the address the web view then shows (WebView #name url) and fetches it: the page's status and text.</summary>
        static (string Url, int Status, string Body) Open(PhoneHost phone, string tap, string page)
        {
            string url = null;
            Do(phone, phone.Tap(tap));
            // Captures a URL that starts with "http", runs up to the page name and carries "?sid="
            // with a non-space value, optionally after the web view's "#name"; an empty group
            // means no match yet, so waiting continues.
            WaitFor(phone, s => (url = Regex.Match(s, @"WebView(?: #\S+)? (http\S*" + page + @"\?sid=\S+)").Groups[1].Value) != "");
            using var http = new HttpClient();
            // Blocks on the request, since the test method is synchronous.
            var r = http.GetAsync(url).Result;
            return (url, (int)r.StatusCode, r.Content.ReadAsStringAsync().Result);
        }

        static void Page((string Url, int Status, string Body) page, params string[] shows)
        {
            // Failures report the URL, status and body so the page can be read in the test output.
            Assert.True(page.Status == 200, page.Url + " " + page.Status + "\n" + page.Body);
            foreach (var text in shows) Assert.True(page.Body.Contains(text), page.Url + " lacks " + text + "\n" + page.Body);
        }

        [Fact]
        public void AfterACobraGameEachHistoryPageOpensAtASidTheServerReadsBackToHerAndThatGame()
        {
            // These three settings are restored in finally so later tests get the server's usual
            // pacing.
            Cobra.HouseThink = TimeSpan.FromMilliseconds(100);
            Cobra.EliminationPoints = 1;                 // the first declare puts a player out: a one-round game
            Cobra.DeclareLimit = 200;                    // any hand may declare
            try { PlayAndOpen(); }
            finally
            {
                Cobra.HouseThink = TimeSpan.FromMilliseconds(500);
                Cobra.EliminationPoints = 100;
                Cobra.DeclareLimit = 10;
            }
        }

        void PlayAndOpen()
        {
            using var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "cleo");
            phone.Type("txtPassword", "cleo1234");
            phone.Tap("btnLogin");
            WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
            phone.Tap("ImgClosePopup");
            Do(phone, phone.Tap("btnplayFreeGames"));                                                       // Cobra Free, play money: no other test plays there
            WaitFor(phone, s => s.StartsWith("== NewGameLobby"));
            TableTests.OpenLobbyTable(phone, "Cobra Free");
            WaitFor(phone, s => s.StartsWith("== CobraGameTable") && s.Contains("CSTCobraPlayerControl #Player3") && s.Contains("EmptyPosition.png [tap]"));
            Do(phone, phone.Tap("Player3"));
            // Polls one second at a time until the new-game panel appears. She rejects any offer
            // that has a Reject button; when both Declare and Discard are tappable she declares
            // and starts the next round.
            while (!phone.WaitFor(s => s.Contains("#btnStartNewgame"), TimeSpan.FromSeconds(1)))       // she declares on her turn, or the house does
            {
                var s = phone.Screen();
                if (s.Contains("#BtnReject")) Do(phone, phone.Tap("BtnReject"));
                else if (s.Contains("CSTCustomButton #BtnDeclare [tap]") && s.Contains("CSTCustomButton #BtnDiscard [tap]"))
                {
                    Do(phone, phone.Tap("BtnDeclare"));
                    WaitFor(phone, x => x.Contains("#BtnStartGame"));
                    Do(phone, phone.Tap("BtnStartGame"));
                }
            }
            CobraGameRecord game;
            // The server adds to Games while it runs, so it is read under its lock; Last picks the
            // newest game that includes her.
            lock (Cobra.Games) game = Cobra.Games.Last(g => g.Players.Any(e => e.User == "cleo"));
            Assert.NotNull(game.Ended);
            // link ends with a quote, so it matches only a complete sid attribute value in the
            // page HTML.
            string no = "Cobra game " + game.GameNo, her = ">cleo", link = "DateWiseGameHistory.asp?sid=" + game.GameNo + "|" + fixture.Server.Accounts.ByNameOrEmail("cleo").UserId + "\"";
            // Declining a new game leaves the table screen open for the history icons.
            Do(phone, phone.Tap("btnCancleNewgame"));

            Page(Open(phone, "IconCobraHandHistory", "DateWiseGameHistory.asp"), "<title>" + no + "<", ">cleo (you)<");     // the table's: that game's score sheet
            var details = Open(phone, "IconHandHistoryDetails", "cobraHH.asp");                                 // its last hand
            // The detail page is for the game's last round, and it must link back to the game
            // history by its sid.
            Page(details, "<title>Hand " + game.Rounds[^1].HandNo + "<", link, her);
            Do(phone, phone.Tap("IconUser"));                                                                 // the table menu's final report
            Page(Open(phone, "\"Final Report\"", "cobrafinalreport.asp"), "<title>Final report of " + no + "<", her);
            using (var http = new HttpClient())                                                                // a sid it cannot read: the error page
            {
                // Everything from "sid=" on is replaced, so only the sid differs from a working
                // detail request.
                var bad = http.GetAsync(Regex.Replace(details.Url, "sid=.*", "sid=NOTACIPHER")).Result;
                Assert.Equal(400, (int)bad.StatusCode);
                Assert.StartsWith("Error: the sid 'NOTACIPHER' cannot be read.", bad.Content.ReadAsStringAsync().Result);
            }

            TableTests.Leave(phone);                                                                          // the lobby menu's pages
            WaitFor(phone, s => s.StartsWith("== NewGameLobby"));
            Do(phone, phone.Back());
            WaitFor(phone, s => s.StartsWith("== HomeLobby"));
            // Each row opens the menu, taps the entry, checks the page and goes back to the home
            // lobby before the next row.
            foreach (var (row, page, shows) in new[] { ("ImgCobraHistory", "DateWiseGameHistory.asp", new[] { "game history of cleo<", link }),
                ("ImgCobraSessionHistory", "SessionHistoryReport.asp", new[] { "Session history of cleo<", "<td>Cobra Free</td>", link }),
                ("ImgFinalReport", "cobrafinalreport.asp", new[] { "<title>Final report of " + no + "<", her }) })
            {
                Do(phone, phone.Tap("imgMenuOption"));
                Page(Open(phone, row, page), shows);
                Do(phone, phone.Back());
                WaitFor(phone, s => s.StartsWith("== HomeLobby"));
            }
            Do(phone, phone.Tap("btnbrarodex"));                                                              // the lobby back to real money, as the other tests find it
            WaitFor(phone, s => s.StartsWith("== NewGameLobby"));
            Do(phone, phone.Tap("BtnAllGames"));
            // Seeing "Texas Starter" in the list confirms the lobby shows the real-money games
            // again.
            WaitFor(phone, s => s.Contains("] \"Texas Starter\""));
        }
    }
}
