/*
 * Plays tournaments through from one phone against the in-process server held by the fixture. The
 * phone registers, joins the table from the start popup, and the tests read both the phone's
 * screen text and the server's lobby, accounts and tournament runs. The constructor adds an
 * account and a three-seat house-filled tournament only when they are missing. It also clears the
 * app's static lists of open games and player cards, as Dispose does again afterwards. Each test
 * first sets short timings on the server's tournament settings, then waits on screen text and
 * checks chip balances worked out from buy-in and fee.
 */
using System;
using System.Linq;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class TournamentTableTests : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);          // the table's animations run behind the lines
        const string Name = "Mona's Sit & Go";
        readonly ProgramFixture fixture;
        readonly Tourney tourney;

        public TournamentTableTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            BraroDex.UtilityClasses.ModCommon.ActiveGameList.Clear();                       // the tests share one process: a new one starts with no table open
            BraroDex.App.PlayerCardsList.Clear();
            // The account and the tournament are added only when missing, since xUnit builds a new
            // instance of this class for each test but the server lives on; mona starts with 100
            // chips, which every chip check below counts from.
            if (fixture.Server.Accounts.ByNameOrEmail("mona") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "mona", Password = "mona1234", Email = "mona@example.com", Mobile = "9876500050", PlayerChip = 100 });
            // Find and add run inside one lock on Lobby, the same lock the other test here takes
            // to add its tournament, and tourney ends up as the one entry with this name.
            lock (fixture.Server.Lobby)
            {
                tourney = fixture.Server.Lobby.Tourneys.FirstOrDefault(t => t.Name == Name);
                if (tourney == null)
                    fixture.Server.Lobby.Tourneys.Add(tourney = new Tourney
                    {
                        Id = 5090, Name = Name, GameId = 8, BuyIn = 10, Fee = 1, Prize = 30, StartChips = 1500, MaxPlayers = 3, StartUtc = DateTime.UtcNow.AddHours(1),
                        ReBuys = true, AddOns = true, Deal = true, HouseFill = true, RebuyLevels = 1,
                    });
            }
        }

        /// <summary>The tournament table this test's phone left open goes from the app's static list, as it would with its process.</summary>
        public void Dispose()
        {
            BraroDex.UtilityClasses.ModCommon.ActiveGameList.Clear();
            BraroDex.App.PlayerCardsList.Clear();
        }

        /// <summary>
        /// Takes the error string a phone action returns and passes only when it is null, otherwise
        /// failing with that error followed by the screen text.
        /// </summary>
        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        /// <summary>
        /// Fails with the last screen text when the predicate has not held within Timeout.
        /// </summary>
        static void WaitFor(PhoneHost phone, Func<string, bool> shown) => Assert.True(phone.WaitFor(shown, Timeout), phone.Screen());

        /// <summary>
        /// Reads mona's balance from the server's accounts under their lock, so chip checks do not
        /// rest on what the phone shows.
        /// </summary>
        double Chips() { lock (fixture.Server.Accounts) return fixture.Server.Accounts.ByNameOrEmail("mona").PlayerChip; }

        [Fact]
        public void ARegisteredPlayerIsTakenToTheSitAndGoWhenItStartsAndPlaysItToTheEnd()
        {
            // These timings go on the server's shared tournament settings and stay after the test;
            // the other test here sets its own values for most of them.
            var t = fixture.Server.Tourneys;
            t.LevelLength = TimeSpan.FromSeconds(4);
            t.TurnTimeout = TimeSpan.FromSeconds(1);
            t.HandPause = TimeSpan.FromMilliseconds(2500);              // the table's animations keep up
            t.HouseThink = TimeSpan.FromMilliseconds(100);
            t.StartDelay = TimeSpan.FromSeconds(1);
            t.HouseFillDelay = TimeSpan.FromMilliseconds(500);
            t.BreakLength = TimeSpan.FromSeconds(20);
            t.DealTime = TimeSpan.FromSeconds(20);

            using var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "mona");
            phone.Type("txtPassword", "mona1234");
            phone.Tap("btnLogin");
            WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
            phone.Tap("ImgClosePopup");
            Do(phone, phone.Tab("3"));
            // row is set inside the wait's predicate, so the index from the screen that matched is
            // the one picked.
            int row = -1;
            // The screen is split into lines, skipped up to the ListView #TourneyList1 line, two
            // more are dropped (that line and the count line under it), and the row is the index
            // of the line holding the quoted name; if this tournament is the list's first row the
            // index is 0, and -1 keeps the wait going.
            WaitFor(phone, s => s.StartsWith("== NewTourneyLobby")
                && (row = Array.FindIndex(s.Split('\n').SkipWhile(l => !l.Contains("ListView #TourneyList1")).Skip(2).ToArray(), l => l.Contains("] \"" + Name + "\""))) >= 0);
            Do(phone, phone.Pick("TourneyList1", row));
            WaitFor(phone, s => s.StartsWith("== TournamentGameDetails") && s.Contains("Button #BtnRegister"));
            Do(phone, phone.Tap("BtnRegister"));
            WaitFor(phone, s => s.StartsWith("== TournamentRegistration"));
            Do(phone, phone.Tap("\"OK\""));
            // 100 chips less a buy-in of 10 and a fee of 1 leaves 89.
            Assert.Equal(89, Chips());

            // the house players fill it, it starts: the popup takes her to its table
            WaitFor(phone, s => s.StartsWith("== AutoPopupTournament") && s.Contains(Name));
            // The wait that follows needs both her name and the first level's blinds on the
            // GameTable screen.
            Do(phone, phone.Tap("ImgJoin"));
            WaitFor(phone, s => s.StartsWith("== GameTable") && s.Contains("\"mona\"") && s.Contains("#lblTourneyLevel \"Level 1: blinds 10/20\""));
            Assert.DoesNotContain("GamePageLoading", phone.Screen());
            // The server's run of this tournament, read later for the deal result and the final
            // places.
            var run = fixture.Server.Tourneys.RunOf(tourney.Id);

            // a rebuy while at no more than the starting chips, in the rebuy period
            WaitFor(phone, s => s.Contains("#ImgRebuy1") && s.Contains("#lblChipsToAddValue \"1500\""));
            Do(phone, phone.Tap("ImgRebuy1"));
            // Chips() is polled inside the phone's wait so both sides are checked together: the
            // rebuy costs another 10 + 1, taking 89 to 78, and its button must be gone.
            Assert.True(phone.WaitFor(s => Chips() == 78 && !s.Contains("#ImgRebuy1"), Timeout), "rebuy not paid: " + Chips() + "\n" + phone.Screen());

            // the add-on at the break that ends the rebuy period
            WaitFor(phone, s => s.Contains("#ImgAddOn"));
            Do(phone, phone.Tap("ImgAddOn"));
            // The add-on costs the same 11, taking 78 to 67.
            Assert.True(phone.WaitFor(s => Chips() == 67, Timeout), "add-on not paid: " + Chips());

            // the deal at the final table: declined, the tournament goes on
            WaitFor(phone, s => s.Contains("#ImgReject") && s.Contains("mona"));
            Do(phone, phone.Tap("ImgReject"));
            WaitFor(phone, s => s.Contains("#lblTourneyStatus \"The deal was declined: the tournament goes on.\""));
            // The server's run must record no deal after the decline.
            Assert.False(run.DealAgreed);
            t.LevelLength = TimeSpan.FromSeconds(1.5);                                              // the blinds now rise fast, to the end

            // to the end: her place and prize, which reach her balance
            Assert.True(phone.WaitFor(s => s.Contains("You placed"), TimeSpan.FromSeconds(180)), phone.Screen());   // the table's animations may run well behind the server's fast last levels
            // Single fails unless exactly one place bears her name.
            var mine = run.Places.Single(p => p.Name == "mona");
            // Her balance is the 67 left after buy-in, rebuy and add-on plus her prize, rounded to
            // two places; with a prize of 15 it must read 82.
            Assert.Equal(Math.Round(67 + mine.Prize, 2), Chips());
        }

        [Fact]
        public void ARunningSitAndGosDetailsShowItsTableThePlayersChipsNowAndTheStacksAndItsLevelClockCountsDown()
        {
            // A second tournament with its own player, so the first test's run and balance stay
            // apart from this one; it sets no ReBuys or AddOns.
            const string Theirs = "Tobias's Sit & Go";
            var server = fixture.Server;
            if (server.Accounts.ByNameOrEmail("tobias") == null)
                server.Accounts.Add(new Account { UserName = "tobias", Password = "tobias1234", Email = "tobias@example.com", Mobile = "9876500053", PlayerChip = 100 });
            lock (server.Lobby)
                server.Lobby.Tourneys.Add(new Tourney { Id = 5091, Name = Theirs, GameId = 8, BuyIn = 10, Fee = 1, Prize = 30, StartChips = 1500, MaxPlayers = 3, StartUtc = DateTime.UtcNow.AddHours(1), HouseFill = true });
            var t = server.Tourneys;
            // Five-minute levels keep the level clock running through the whole test, while short
            // turns and pauses let hands follow one another quickly.
            t.LevelLength = TimeSpan.FromMinutes(5);
            t.TurnTimeout = TimeSpan.FromSeconds(1);
            t.HandPause = TimeSpan.FromMilliseconds(1500);
            t.HouseThink = TimeSpan.FromMilliseconds(100);
            t.StartDelay = TimeSpan.FromSeconds(1);
            t.HouseFillDelay = TimeSpan.FromMilliseconds(500);

            using var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "tobias");
            phone.Type("txtPassword", "tobias1234");
            phone.Tap("btnLogin");
            WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
            phone.Tap("ImgClosePopup");
            // Goes to the tournament tab and picks this tournament's row, found as in the first
            // test; used once to register and again from the lobby.
            void OpenDetails()
            {
                Do(phone, phone.Tab("3"));
                int row = -1;
                WaitFor(phone, s => s.StartsWith("== NewTourneyLobby")
                    && (row = Array.FindIndex(s.Split('\n').SkipWhile(l => !l.Contains("ListView #TourneyList1")).Skip(2).ToArray(), l => l.Contains("] \"" + Theirs + "\""))) >= 0);
                Do(phone, phone.Pick("TourneyList1", row));
            }
            OpenDetails();
            WaitFor(phone, s => s.StartsWith("== TournamentGameDetails") && s.Contains("Button #BtnRegister"));
            Do(phone, phone.Tap("BtnRegister"));
            WaitFor(phone, s => s.StartsWith("== TournamentRegistration"));
            Do(phone, phone.Tap("\"OK\""));
            WaitFor(phone, s => s.StartsWith("== AutoPopupTournament") && s.Contains(Theirs));
            Do(phone, phone.Tap("ImgJoin"));

            // the level clock: set at the level's start, then at each hand
            int first = 0;
            // first is the countdown on the first GameTable screen that shows one; the next wait
            // needs a lower, still positive value, such as 300 then 297, so the clock must both
            // show and move.
            WaitFor(phone, s => s.StartsWith("== GameTable") && (first = SecondsToNextLevel(s)) > 0);
            WaitFor(phone, s => SecondsToNextLevel(s) is int now && now > 0 && now < first);

            // no more hands: the stacks stay as they are, and no chips are in a pot
            t.HandPause = TimeSpan.FromMinutes(10);
            (string Name, double Chips)[] stacks = null;
            // With HandPause at ten minutes no new hand starts; every 500 ms the lobby's
            // TourneyInfo for 5091 is read into name and chips pairs, and the loop ends when two
            // reads in a row match and sum to 4500, three starting stacks of 1500, so no chips are
            // left in a pot; stacks keeps the last read for the checks below.
            Assert.True(System.Threading.SpinWait.SpinUntil(() =>
            {
                System.Threading.Thread.Sleep(500);
                var info = (Newtonsoft.Json.Linq.JObject)server.Lobby.TourneyInfo("5091", null);
                var now = info["PlayerList"].Select(p => ((string)p["Players"], (double)p["Chips"])).ToArray();
                bool settled = stacks != null && now.Sum(p => p.Item2) == 4500 && now.SequenceEqual(stacks);
                stacks = now;
                return settled;
            }, Timeout));

            Do(phone, phone.Back());                                                                // to the lobby: the tournament counts as an active table
            WaitFor(phone, s => !s.StartsWith("== GameTable"));
            while (!phone.Screen().StartsWith("== HomeLobby")) Do(phone, phone.Back());
            // The lobby text must carry " (1) |", the one active table, before the details are
            // opened again.
            WaitFor(phone, s => s.Contains(" (1) |"));
            OpenDetails();
            // The expected largest stack in the details' format: "0.##" with the invariant culture
            // gives "2310" for 2310 and "2310.5" for 2310.5.
            string largest = stacks.Max(p => p.Chips).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
            // An average of 1500 is the settled total of 4500 over three players, and the table
            // list must hold just one table.
            WaitFor(phone, s => s.StartsWith("== TournamentGameDetails") && s.Contains("#lblLargestStack \"Largest stack: " + largest + "\"")
                && s.Contains("#lblAverageStack \"Average stack: 1500\"") && s.Contains("ListView #TableList\n  1 item\n"));
            // Row chips are formatted with N0 and the invariant culture, so 2310 is looked for as
            // "2,310".
            foreach (var (name, chips) in stacks)                                                  // each player's row, with his chips now
                Assert.Contains(phone.Screen().Split('\n'), l => l.Contains("] \"" + name + "\"") && l.Contains("chips: " + chips.ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\""));
            // Picking that one table opens it again with tobias seated.
            Do(phone, phone.Pick("TableList", 0));
            WaitFor(phone, s => s.StartsWith("== GameTable") && s.Contains("\"tobias\""));
        }

        /// <summary>
        /// Reads the seconds from the level clock label, for example 287 from "Next level in 287s",
        /// and returns 0 when the label is not on screen, so the waits above treat 0 as not shown.
        /// </summary>
        static int SecondsToNextLevel(string screen)
        {
            var m = System.Text.RegularExpressions.Regex.Match(screen, "#lblTourneyLevelTime \"Next level in (\\d+)s\"");
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }
    }
}
