/*
 * Drives one player's phone through PhoneHost as she sits at two lobby tables and watches a third,
 * is refused a fourth, moves between the three by the Active tables tab and the tab bar, and then
 * leaves them all. Each step is checked against the phone's screen text, and the exits are also
 * checked against the shared server's lobby. The constructor adds the account once and empties the
 * app's static table lists, and Dispose empties them again. The test borrows OpenLobbyTable, Seat
 * and Leave from TableTests. It raises the server's HandPause for its own run and sets it back in
 * a finally block.
 */
using System;
using System.Linq;
using System.Threading;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, and these tests share the fixture's
    /// server and the app's static lists.
    /// </summary>
    [Collection("Program")]
    public class ActiveTableTests : IDisposable
    {
        /// <summary>
        /// The wait limit for every screen and server check in this class.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        readonly ProgramFixture fixture;

        public ActiveTableTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            // xUnit builds a new instance for each test while the server lives on, so the account
            // is added only when it is missing.
            if (fixture.Server.Accounts.ByNameOrEmail("hank") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "hank", Password = "hank1234", Email = "hank@example.com", Mobile = "9876500020", PlayerChip = 3000 });
            BraroDex.UtilityClasses.ModCommon.ActiveGameList.Clear();                       // the tests share one process: a new one starts with no table open
            BraroDex.App.PlayerCardsList.Clear();
        }

        /// <summary>The tables this test's phone left open go from the app's static list, as they would with its process.</summary>
        public void Dispose()
        {
            BraroDex.UtilityClasses.ModCommon.ActiveGameList.Clear();
            BraroDex.App.PlayerCardsList.Clear();
        }

        /// <summary>
        /// A phone action returns null on success. Otherwise its message, followed by the current
        /// screen dump, becomes the assertion failure.
        /// </summary>
        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        /// <summary>Opens the lobby table and, for a seat, sits there with the form's buy-in; then back to the lobby by the tab bar.</summary>
        static void Open(PhoneHost phone, string table, int seat)
        {
            TableTests.OpenLobbyTable(phone, table);
            // For a seat, the wait is for that seat to show EmptyPosition so that it can be
            // tapped. For seat 0, the wait is only for Player1 to be tappable, because the table
            // is opened just to watch.
            Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && (seat > 0 ? TableTests.Seat(s, seat).Contains("EmptyPosition") : s.Contains("CSTPlayerControl #Player1 [tap]")), Timeout), phone.Screen());
            if (seat > 0)
            {
                // Tapping an empty seat opens the CreditForm. ImgSeatOnTable accepts the form's
                // buy-in unchanged, and the seat then shows hank.
                Do(phone, phone.Tap("Player" + seat));
                Assert.True(phone.WaitFor(s => s.StartsWith("== CreditForm"), Timeout), phone.Screen());
                Do(phone, phone.Tap("ImgSeatOnTable"));
                Assert.True(phone.WaitFor(s => TableTests.Seat(s, seat).Contains("#txtPlayerName \"hank\""), Timeout), phone.Screen());
            }
            // Going back by the tab bar leaves the table open in the app, so the next Open adds
            // another table.
            Do(phone, phone.Tap("IconUser"));
            Assert.True(phone.WaitFor(s => s.StartsWith("== NewGameLobby"), Timeout), phone.Screen());
        }

        [Fact]
        public void APlayerAtTwoTablesAndWatchingAThirdFindsThemInTheActiveTabAndMovesBetweenThem()
        {
            // With a 60-second pause, no hand starts while the player moves. The finally block
            // sets 2 seconds whether the test passes or fails.
            fixture.Server.TableServer.HandPause = TimeSpan.FromSeconds(60);            // no hand with the house players while she moves
            try
            {
                using var phone = PhoneHost.Launch();
                phone.Type("txtUserName", "hank");
                phone.Type("txtPassword", "hank1234");
                // The login taps are not wrapped in Do. A failed login shows up instead as the
                // NotificationBaners wait timing out.
                phone.Tap("btnLogin");
                Assert.True(phone.WaitFor(s => s.StartsWith("== NotificationBaners"), Timeout), phone.Screen());
                phone.Tap("ImgClosePopup");
                // Seats 5 and 6 at two tables, plus one watched table (seat 0), make three open
                // tables.
                Open(phone, "Texas Starter", 5);
                Open(phone, "Omaha Classic", 6);
                Open(phone, "Heads Up Duel", 0);

                TableTests.OpenLobbyTable(phone, "Texas Twice");                                // a fourth is refused
                Assert.True(phone.WaitFor(s => s.Contains("You can play 3 tables at a time!!!"), Timeout), phone.Screen());
                Assert.True(phone.WaitFor(s => s.StartsWith("== NewGameLobby"), Timeout), phone.Screen());

                Do(phone, phone.Tab("0"));                                                      // the Active tables tab: its badge, the seats, the watched table
                // The badge "(3)" counts seated and watched tables together. Names show cut to 12
                // characters: "Texas Starter" becomes "Texas Starte" and "Omaha Classic" becomes
                // "Omaha Classi". Rows are indexed in the order the tables were opened.
                Assert.True(phone.WaitFor(s => s.StartsWith("== ActiveTablePage") && s.Contains("** (3) |")
                    && s.Contains("[0] \"Texas Starte\"") && s.Contains("[1] \"Omaha Classi\""), Timeout), phone.Screen());
                Do(phone, phone.Tap("lblWatcherTab"));
                // The watcher list holds only the watched table, at index 0, and neither seated
                // table.
                Assert.True(phone.WaitFor(s => s.Contains("[0] \"Heads Up Due\"") && !s.Contains("Omaha Classi"), Timeout), phone.Screen());
                Do(phone, phone.Tap("lblActiveTab"));
                Assert.True(phone.WaitFor(s => s.Contains("[1] \"Omaha Classi\""), Timeout), phone.Screen());

                // Row 1 is Omaha Classic, where hank sits at seat 6.
                Do(phone, phone.Pick("ActiveTableList", 1));                                    // a row opens its table
                Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && TableTests.Seat(s, 6).Contains("\"hank\""), Timeout), phone.Screen());
                // Card 0 is Texas Starter, so seat 5 must show hank.
                Do(phone, phone.Pick("GameTableListHeader", 0));                                // the tab bar's first card is the first table
                Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && TableTests.Seat(s, 5).Contains("\"hank\""), Timeout), phone.Screen());
                Do(phone, phone.Back());                                                        // the device back goes to the lobby
                Assert.True(phone.WaitFor(s => s.StartsWith("== ActiveTablePage"), Timeout), phone.Screen());

                Do(phone, phone.Pick("ActiveTableList", 0));                                    // closing by the tab bar leaves the table on the server
                Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && TableTests.Seat(s, 5).Contains("\"hank\""), Timeout), phone.Screen());
                Do(phone, phone.Tap("IconClose"));
                Assert.True(phone.WaitFor(s => s.StartsWith("== TableExitPopup"), Timeout), phone.Screen());
                Do(phone, phone.Tap("ImgExit"));
                // The exit reaches the server on its own schedule, so SpinUntil polls the lobby
                // until hank's count drops from 3 to 2. SpinUntil returns false after Timeout.
                Assert.True(SpinWait.SpinUntil(() => fixture.Server.Lobby.ActiveFor("hank").Count == 2, Timeout));
                // Splitting on "Grid [tap]" gives one more part than there are cards, so 3 parts
                // means 2 cards.
                Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && s.Split("Grid [tap]").Length == 3, Timeout), phone.Screen());   // two cards left
                Do(phone, phone.Tap("IconUser"));
                // With Texas Starter gone, Omaha Classic moves up to row 0 and the badge reads 2.
                Assert.True(phone.WaitFor(s => s.Contains("** (2) |") && !s.Contains("Texas Starte") && s.Contains("[0] \"Omaha Classi\""), Timeout), phone.Screen());
                // The balance is read under the Accounts lock and formatted with the invariant
                // culture, so it has no group separator, matching the header label's plain digits.
                string balance; lock (fixture.Server.Accounts) balance = fixture.Server.Accounts.ByNameOrEmail("hank").PlayerChip.ToString(System.Globalization.CultureInfo.InvariantCulture);
                Assert.True(phone.WaitFor(s => s.Contains("#lblPlayerChip \"" + balance + "\""), Timeout), balance + "\n" + phone.Screen());   // the header: the buy-in's rest back

                Do(phone, phone.Pick("ActiveTableList", 0));                                    // the tests share the server: she leaves her seat and the watched table
                Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && TableTests.Seat(s, 6).Contains("\"hank\""), Timeout), phone.Screen());
                Do(phone, phone.Tap("IconClose"));
                Assert.True(phone.WaitFor(s => s.StartsWith("== TableExitPopup"), Timeout), phone.Screen());
                Do(phone, phone.Tap("ImgExit"));
                // After leaving Omaha, 2 parts means a single card remains, the watched Heads Up
                // Duel.
                Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && s.Split("Grid [tap]").Length == 2, Timeout), phone.Screen());
                TableTests.Leave(phone);
                // Every table must be gone on the server before the next test, which uses the same
                // server.
                Assert.True(SpinWait.SpinUntil(() => fixture.Server.Lobby.ActiveFor("hank").Count == 0, Timeout));
            }
            finally { fixture.Server.TableServer.HandPause = TimeSpan.FromSeconds(2); }
        }
    }
}
