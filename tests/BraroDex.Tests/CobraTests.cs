/*
 * Plays a Cobra Cash session on the phone for one account with the server's timings and limits
 * changed, restoring them in finally. Along the way it checks the table fee, a refused discard,
 * picks from the open and closed deck, a declare whose points the table shows, the re-entry offer
 * and the game's end. Play loops over whatever the screen offers until the account has declared,
 * re-entered and won a game, counting every fee paid. It then checks the chip balance both on the
 * server account and on the lobby label. Seat, Hand and Value read the phone's text screen dump:
 * one seat's lines, the hand's card rows and a card's points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class CobraTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        readonly ProgramFixture fixture;
        CobraServer Cobra => fixture.Server.CobraServer;

        public CobraTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            if (fixture.Server.Accounts.ByNameOrEmail("cora") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "cora", Password = "cora1234", Email = "cora@example.com", Mobile = "9876500031", PlayerChip = 5000 });
        }

        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        /// <summary>
        /// Returns the lines after that seat's control line up to the next player control, or ""
        /// when the seat is not on screen.
        /// </summary>
        static string Seat(string screen, int seat)
        {
            var lines = screen.Split('\n');
            int start = Array.FindIndex(lines, l => l.Contains("CSTCobraPlayerControl #Player" + seat));
            return start < 0 ? "" : string.Join("\n", lines.Skip(start + 1).TakeWhile(l => !l.Contains("CSTCobraPlayerControl")));
        }

        /// <summary>The cards of the hand as the phone shows them (its collection's rows "d_N.png"), by row.</summary>
        static List<(int Row, int Card, bool Checked)> Hand(string screen) =>
            screen.Split('\n').SkipWhile(l => !l.Contains("CollectionView #CadrCollection")).Skip(2).TakeWhile(l => l.TrimStart().StartsWith("["))
                .Select(l => Regex.Match(l, @"\[(\d+)\] d_(\d+)\.png( Chk_SelectedCard)?")).Where(m => m.Success)
                .Select(m => (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), m.Groups[3].Success)).ToList();

        /// <summary>A card's points as the client counts them (CobraTableDesign.CalculateCobraHand): ace 1, two to ten their value, pictures 10.</summary>
        static int Value(int card) => card % 13 == 12 ? 1 : card % 13 >= 9 ? 10 : card % 13 + 2;

        /// <summary>
        /// Her turn is recognised by a tappable Discard button.
        /// </summary>
        static bool MyTurn(string s) => s.Contains("CSTCustomButton #BtnDiscard [tap]");

        [Fact]
        public void APlayerSitsAtACobraTablePicksDiscardsDeclaresAnswersReEntryAndLeaves()
        {
            Cobra.HouseThink = TimeSpan.FromMilliseconds(100);
            Cobra.GamePause = TimeSpan.FromSeconds(2);                 // the declare's points stay on the table until the next round
            Cobra.EliminationPoints = 1;                 // each declare puts one player out: a re-entry or the game's end
            Cobra.DeclareLimit = 0;                      // no declare until she has picked from both decks
            try { Play(); }
            finally
            {
                Cobra.HouseThink = TimeSpan.FromMilliseconds(500);
                Cobra.GamePause = TimeSpan.FromSeconds(3);
                Cobra.EliminationPoints = 100;
                Cobra.DeclareLimit = 10;
            }
        }

        void Play()
        {
            var cora = fixture.Server.Accounts.ByNameOrEmail("cora");
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "cora");
            phone.Type("txtPassword", "cora1234");
            phone.Tap("btnLogin");
            Assert.True(phone.WaitFor(s => s.StartsWith("== NotificationBaners"), Timeout), phone.Screen());
            phone.Tap("ImgClosePopup");
            TableTests.OpenLobbyTable(phone, "Cobra Cash");
            Assert.True(phone.WaitFor(s => s.StartsWith("== CobraGameTable") && Seat(s, 3).Contains("EmptyPosition.png [tap]"), Timeout), phone.Screen());

            double before;
            // The server changes chip counts on its own threads, so reads lock the accounts.
            lock (fixture.Server.Accounts) before = cora.PlayerChip;
            Do(phone, phone.Tap("Player3"));
            Assert.True(phone.WaitFor(s => Seat(s, 3).Contains("#txtPlayerName \"cora\""), Timeout), phone.Screen());
            // Sitting down costs exactly 10 chips.
            lock (fixture.Server.Accounts) Assert.Equal(before - 10, cora.PlayerChip);            // the table's fee

            // fees starts at 1 for the seat and goes up with each re-entry and each new game
            // started.
            int turns = 0, fees = 1;
            bool declared = false, reEntered = false, won = false;
            // A cap on the whole session, on top of the 40-second wait for each screen.
            var deadline = DateTime.UtcNow.AddSeconds(150);
            while (true)                                                                 // it ends only at a game's end panel
            {
                Assert.True(DateTime.UtcNow < deadline, phone.Screen());
                // Each pass waits for one of three screens: her turn, the re-entry offer or the
                // game's end panel.
                Assert.True(phone.WaitFor(s => MyTurn(s) || s.Contains("#BtnAccept") || s.Contains("#btnStartNewgame"), TimeSpan.FromSeconds(40)), phone.Screen());
                var screen = phone.Screen();
                if (screen.Contains("#BtnAccept"))                                      // out by points: re-enter for the fee
                {
                    Assert.Contains("Re-Entry Fee", screen);
                    Do(phone, phone.Tap("BtnAccept"));
                    reEntered = true; fees++;
                }
                else if (screen.Contains("#btnStartNewgame"))                           // the game is over: its winner was named
                {
                    Assert.Contains(" wins the game and ", screen);
                    won |= screen.Contains("cora wins the game");
                    // Another game is started, at another fee, until she has declared, re-entered
                    // and won; only then does the loop end.
                    if (!(declared && reEntered && won)) { Do(phone, phone.Tap("btnStartNewgame")); fees++; }
                    else break;
                }
                else
                {
                    Turn(phone, ++turns, ref declared);
                }
                // A short pause lets the screen settle before the next wait.
                phone.Wait(300);
            }

            Do(phone, phone.Tap("btnCancleNewgame"));                                   // no new game
            Do(phone, phone.Tap("IconClose"));
            // Closing may ask for confirmation first; if so, the exit is confirmed.
            if (phone.Screen().StartsWith("== TableExitPopup")) Do(phone, phone.Tap("ImgExit"));
            Assert.True(phone.WaitFor(s => s.StartsWith("== NewGameLobby"), Timeout), phone.Screen());
            double after;
            lock (fixture.Server.Accounts) after = cora.PlayerChip;
            // With before 5000 and 3 fees, the balance must exceed 4970.
            Assert.True(after > before - 10 * fees, $"{before} - {fees} fees, then the prize: {after}");     // she won one game's fees
            // The lobby label must show the same balance, formatted with the invariant culture.
            Assert.True(phone.WaitFor(s => s.Contains("#lblPlayerChip \"" + after.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\""), Timeout), phone.Screen());
            phone.Dispose();
        }

        /// <summary>Her first turn: a wrong group is refused, then one card goes and the open deck's card comes; the second: the closed deck; then she declares,
        /// and the table shows the points the server counted for her hand.</summary>
        void Turn(PhoneHost phone, int turn, ref bool declared)
        {
            // Read before any action, so a declare can total the points of the hand as it stood.
            var hand = Hand(phone.Screen());
            if (turn == 1)
            {
                var a = hand[0];
                // The second card has a different rank (card % 13), so the pair is an invalid
                // group.
                var b = hand.First(c => c.Card % 13 != a.Card % 13);
                Do(phone, phone.Pick("CadrCollection", a.Row));
                Do(phone, phone.Pick("CadrCollection", b.Row));
                Do(phone, phone.Tap("BtnDiscard"));
                Assert.True(phone.WaitFor(s => s.Contains("#lblTableMessage \"Invalid Cards For Discard.\""), Timeout), phone.Screen());
                // A refused discard leaves all 7 cards in the hand.
                Assert.Equal(7, Hand(phone.Screen()).Count);
                Do(phone, phone.Pick("CadrCollection", a.Row));                        // unchecked again
                Do(phone, phone.Pick("CadrCollection", b.Row));
            }
            // Turns 1 and 2 each discard one card and pick one up; later turns declare.
            if (turn <= 2)
            {
                var card = Hand(phone.Screen())[0];
                Do(phone, phone.Pick("CadrCollection", card.Row));
                Do(phone, phone.Tap("BtnDiscard"));
                // After the discard the hand holds 6 cards and the table asks for a pick.
                Assert.True(phone.WaitFor(s => s.Contains("Please pick card from up/down.") && Hand(s).Count == 6, Timeout), phone.Screen());
                // Turn 1 takes the open deck's card and turn 2 takes the closed deck's.
                Do(phone, phone.Tap(turn == 1 ? "DiscardedCard1" : "CloseDeckCard"));
                // Back to 7 cards, without the one just discarded.
                Assert.True(phone.WaitFor(s => Hand(s).Count == 7 && !Hand(s).Any(c => c.Card == card.Card), Timeout), phone.Screen());
                if (turn == 2) Cobra.DeclareLimit = 200;                               // from now on a turn may declare
                return;
            }
            // Either the table message or her seat's call-out must show this total.
            int points = hand.Sum(c => Value(c.Card));
            Do(phone, phone.Tap("BtnDeclare"));
            Assert.True(phone.WaitFor(s => s.Contains("#BtnStartGame"), Timeout), phone.Screen());
            Do(phone, phone.Tap("BtnStartGame"));
            Assert.True(phone.WaitFor(s => s.Contains("#lblTableMessage \"cora has " + points + "\"") || Seat(s, 3).Contains("#lblCallOutText \"SHOW - " + points + "\""), Timeout), phone.Screen());
            declared = true;
        }
    }
}
