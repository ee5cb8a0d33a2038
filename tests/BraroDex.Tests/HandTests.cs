using System;
using System.Globalization;
using System.Linq;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class HandTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        readonly ProgramFixture fixture;
        TableServer Tables => fixture.Server.TableServer;

        public HandTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            if (fixture.Server.Accounts.ByNameOrEmail("ursula") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "ursula", Password = "ursula123", Email = "ursula@example.com", Mobile = "9876500011", PlayerChip = 20000 });
            Tables.HouseThink = TimeSpan.FromMilliseconds(100);
        }

        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        /// <summary>
        /// The trailing space keeps Player1 from matching Player10. The run also stops at the tab
        /// bar, which follows the last seat.
        /// </summary>
        static string Seat(string screen, int seat)
        {
            var lines = screen.Split('\n');
            int start = Array.FindIndex(lines, l => l.Contains("CSTPlayerControl #Player" + seat + " "));
            return start < 0 ? "" : string.Join("\n", lines.Skip(start + 1).TakeWhile(l => !l.Contains("CSTPlayerControl") && !l.Contains("CSTMultiTableTabBar")));
        }

        static bool MyTurn(string screen) => screen.Contains("Button #btnFold \"Fold\" [tap]");

        int HandCount(int tableId) { lock (Tables.Hands) return Tables.Hands.Count(h => h.TableId == tableId); }

        HandRecord LastHand(int tableId) { lock (Tables.Hands) return Tables.Hands.Last(h => h.TableId == tableId); }

        /// <summary>Ursula opens the lobby row and buys in at a seat.</summary>
        static PhoneHost SitDown(string table, int seat, double amount, string refusedFirst = null)
        {
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "ursula");
            phone.Type("txtPassword", "ursula123");
            phone.Tap("btnLogin");
            Assert.True(phone.WaitFor(s => s.StartsWith("== NotificationBaners"), Timeout), phone.Screen());
            phone.Tap("ImgClosePopup");
            if (refusedFirst != null)                                                                 // a table the lobby does not open: the next row still opens
            {
                TableTests.OpenLobbyTable(phone, refusedFirst);
                phone.Wait(1500);
                Assert.True(phone.Screen().StartsWith("== NewGameLobby"), phone.Screen());
            }
            TableTests.OpenLobbyTable(phone, table);
            Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && Seat(s, seat).Contains("EmptyPosition"), Timeout), phone.Screen());
            Do(phone, phone.Tap("Player" + seat));
            Assert.True(phone.WaitFor(s => s.StartsWith("== CreditForm"), Timeout), phone.Screen());
            // The slider sets the buy-in, which the results page later shows as "Bought in".
            Do(phone, phone.Slide("BlindsRangeSlider", amount));
            Do(phone, phone.Tap("ImgSeatOnTable"));
            return phone;
        }

        /// <summary>Plays one hand to its end, taking act on each of ursula's turns; then the seats show the chips the server's record ends with,
        /// and the pot went to the winner the server computed.</summary>
        HandRecord PlayHand(PhoneHost phone, int tableId, Action<string> act)
        {
            // The loop ends when the server has recorded one more hand at this table, whoever
            // ended it.
            int before = HandCount(tableId);
            while (HandCount(tableId) == before)
            {
                Assert.True(phone.WaitFor(s => MyTurn(s) || s.Contains("#btnPostBigBlind") || s.Contains("#btnPostSmallBlind") || HandCount(tableId) > before, Timeout), phone.Screen());
                var screen = phone.Screen();
                if (screen.Contains("#btnPostBigBlind") || screen.Contains("#btnPostSmallBlind"))       // auto-post off: the blind is asked for
                    Do(phone, phone.Tap(screen.Contains("#btnPostBigBlind") ? "btnPostBigBlind" : "btnPostSmallBlind"));
                else if (MyTurn(screen) && HandCount(tableId) == before) act(screen);
                phone.Wait(300);
            }
            var hand = LastHand(tableId);
            // Chips are conserved to 2 decimal places. Example: starts of 2000 and 5000 with a 2.5
            // rake must leave end stacks summing to 6997.5.
            Assert.Equal(hand.Players.Sum(p => p.StartChips), hand.Players.Sum(p => p.EndChips) + hand.Rake, 2);
            foreach (var w in hand.Winners)
                Assert.True(hand.Players.Single(p => p.Seat == w.Seat).EndChips >= w.Amount, "winner " + w.User);
            bool SeatsShow(string s) => hand.Players.All(p => Seat(s, p.Seat).Contains("#txtPlayerCredit \"" + p.EndChips.ToString(CultureInfo.InvariantCulture) + "\"")
                || p.User != "ursula" && !Seat(s, p.Seat).Contains("\"" + p.User + "\""));          // the house player may have stood up since
            Assert.True(phone.WaitFor(s => SeatsShow(s) || s.StartsWith("== CreditForm"), Timeout), phone.Screen());
            if (phone.Screen().StartsWith("== CreditForm")) Do(phone, phone.Back());      // busted: the top-up form is declined
            Assert.True(phone.WaitFor(SeatsShow, Timeout), string.Join(",", hand.Players.Select(p => p.User + "=" + p.EndChips)) + "\n" + phone.Screen());
            return hand;
        }

        static void CheckOrCall(PhoneHost phone, string screen) => Do(phone, phone.Tap(screen.Contains("#btnCheck") ? "btnCheck" : "btnCall"));

        static void BetOrRaise(PhoneHost phone, string screen, double amount)
        {
            Do(phone, phone.Slide("betbar", amount));
            Do(phone, phone.Tap(phone.Screen().Contains("#btnRaiseA") ? "btnRaiseA" : "btnBetA"));
        }

        /// <summary>
        /// Returns ursula's first action with this verb, or null if she never took it.
        /// </summary>
        static HandActionRecord Action(HandRecord hand, string verb) => hand.Actions.FirstOrDefault(a => a.User == "ursula" && a.Verb == verb);

        [Fact]
        public void APlayerPlaysHandsAgainstTheHousePlayerAndTheServersWinnerGetsThePot()
        {
            Tables.HandPause = TimeSpan.FromSeconds(2);
            using (var phone = SitDown("Texas High Roller", 1, 2000))                                      // Texas High Roller, 25/50 NL, house player joins
            {
                // The house player's long turn leaves time to see and tick the pre-action before
                // it becomes her turn.
                Tables.HouseThink = TimeSpan.FromSeconds(3);                                               // time to tick a pre-action on the house player's turn
                static bool FlopPreAction(string s) => s.Contains("#chkCheck ") && s.Contains("#TableCard3 d_");    // pre-actions hold for one street: the flop's
                // Checks or calls through preflop, at most 20 times, until the flop's check
                // pre-action is offered.
                for (int i = 0; !FlopPreAction(phone.Screen()); i++)
                {
                    Assert.True(i < 20, phone.Screen());
                    Assert.True(phone.WaitFor(s => FlopPreAction(s) || MyTurn(s), Timeout), phone.Screen());
                    if (!FlopPreAction(phone.Screen())) { CheckOrCall(phone, phone.Screen()); phone.Wait(500); }
                }
                Do(phone, phone.Tap("chkCheck"));
                // Actions sent before this moment do not count toward the assertion at 419.
                var ticked = DateTime.Now;
                Tables.HouseThink = TimeSpan.FromMilliseconds(100);
                var hand = PlayHand(phone, 103, s =>                                                        // her turns after the ticked check: she folds
                {
                    Do(phone, phone.Tap("btnFold"));
                    if (phone.Screen().StartsWith("== FoldCheckPopup")) Do(phone, phone.Tap("\"Fold\""));
                });
                Assert.True(hand.Actions.Any(a => a.User == "ursula" && a.Verb == "CHECK" && a.At > ticked), ticked.ToString("HH:mm:ss.fff") + " " + string.Join(", ", hand.Actions.Select(a => a.User + " " + a.Verb + " " + a.At.ToString("HH:mm:ss.fff"))));   // the ticked check was sent on her turn

                Do(phone, phone.Tap("imgSlider"));                                                          // her result so far, from the table's menu
                Do(phone, phone.Tap("icon_stats"));
                // One hand played, and the buy-in matches the 2000 given to SitDown.
                Assert.True(phone.WaitFor(s => s.StartsWith("== PlayerRealtimeResult") && s.Contains("#lblHandsPlayed \"Hands played: 1\"")
                    && s.Contains("#lblBoughtIn \"Bought in: 2000\"") && s.Contains("#lblStack \"Stack: " + hand.Players.Single(p => p.User == "ursula").EndChips.ToString(CultureInfo.InvariantCulture) + "\""), Timeout), phone.Screen());
                Do(phone, phone.Back());

                hand = PlayHand(phone, 103, s =>
                {
                    Do(phone, phone.Tap("btnFold"));
                    if (phone.Screen().StartsWith("== FoldCheckPopup")) Do(phone, phone.Tap("\"Fold\""));   // it could have checked: asked first
                });
                Assert.NotNull(Action(hand, "FOLD"));
                // She had a blind to post in this hand.
                Assert.Contains(hand.Actions, a => a.User == "ursula" && (a.Verb == "SB" || a.Verb == "BB"));

                hand = PlayHand(phone, 103, s => CheckOrCall(phone, s));
                // Checking and calling through every street reaches showdown, so all 5 board cards
                // are dealt.
                Assert.Equal(5, hand.Board.Count);
                Assert.True(hand.Players.All(p => p.Cards.Count == 2));

                bool raised = false;
                // A bet slid to 1 tests that the client raises an amount below the minimum up to
                // the 50 big blind.
                hand = PlayHand(phone, 103, s => { if (raised) CheckOrCall(phone, s); else { raised = true; BetOrRaise(phone, s, 1); } });
                var raise = hand.Actions.First(a => a.User == "ursula" && (a.Verb == "RAISE" || a.Verb == "BET"));
                Assert.True(raise.BetTo >= 50, "a raise below the minimum is raised to it: " + raise.BetTo);

                hand = PlayHand(phone, 103, s =>
                {
                    // The slider is pushed far past her stack so that the bet is all-in.
                    BetOrRaise(phone, s, 1000000);                                                          // called: the board runs out, and the winner's text shows before the next deal
                    Assert.True(phone.WaitFor(x => x.Contains("#txtWinnerHandStrength \"ursula wins ") || x.Contains("#txtWinnerHandStrength \"house wins "), Timeout), phone.Screen());
                });
                Assert.Contains(hand.Actions, a => a.User == "ursula" && a.AllIn);
                TableTests.Leave(phone);
            }

            Environment.SetEnvironmentVariable("BRARODEX_LAT", "19.07");                   // the phone's position fix, which a GPS-checked table reads
            Environment.SetEnvironmentVariable("BRARODEX_LON", "72.88");
            using (var phone = SitDown("Five Card Omaha", 2, 100))                                       // Five Card Omaha, GPS checked, PL
            {
                var hand = PlayHand(phone, 110, s => CheckOrCall(phone, s));
                // Omaha deals five cards to each player, and each winning hand is made of five
                // cards.
                Assert.True(hand.Players.All(p => p.Cards.Count == 5));
                Assert.All(hand.Winners, w => Assert.Equal(5, w.Cards.Count));
                TableTests.Leave(phone);
            }

            Environment.SetEnvironmentVariable("BRARODEX_LAT", null);                          // no fix: the GPS-checked table is refused
            Environment.SetEnvironmentVariable("BRARODEX_LON", null);
            using (var phone = SitDown("Texas Twice", 3, 1000, "Five Card Omaha"))                   // Texas Twice: an all-in offers run it twice
            {
                // The count is read before the all-in, so the wait at 472 sees the run-twice hand
                // being recorded.
                int before = HandCount(108);
                Assert.True(phone.WaitFor(MyTurn, Timeout), phone.Screen());
                BetOrRaise(phone, phone.Screen(), 1000000);
                Assert.True(phone.WaitFor(s => s.Contains("#btnRuntwiceAccept"), Timeout), phone.Screen());
                Do(phone, phone.Tap("btnRuntwiceAccept"));
                Assert.True(phone.WaitFor(s => HandCount(108) > before, Timeout), phone.Screen());
                // Accepting run-it-twice deals a second full board.
                Assert.Equal(5, LastHand(108).Board2.Count);
                TableTests.Leave(phone);
            }
        }
    }
}
