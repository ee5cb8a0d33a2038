/*
 * Drives a launched phone app through the hand-history pages against the shared test server. Vera
 * logs in, sits at seat 6 of Texas Starter and folds until two more of her hands are recorded. The
 * test then checks the table's history, replays her last hand in the visualizer and filters the
 * menu's replayer by date and game type. Expected hand numbers and counts come from
 * TableServer.Hands, read under its lock. The constructor and Dispose clear the app's static table
 * and card lists, and TurnTimeout is lowered for the run and set to 30 seconds in a finally block.
 */
using System;
using System.Linq;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    /// <summary>
    /// xUnit runs the classes of the "Program" collection one after another with one shared
    /// ProgramFixture, so each test may change server settings and app statics without another test
    /// running at the same time.
    /// </summary>
    [Collection("Program")]
    public class HandHistoryTests : IDisposable
    {
        /// <summary>
        /// Upper bound for every WaitFor in this class; hands with a house player can take several
        /// seconds.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        readonly ProgramFixture fixture;
        TableServer Tables => fixture.Server.TableServer;

        /// <summary>
        /// xUnit builds a new instance for each test while the fixture's server lives on, so vera
        /// is added only when she is not already registered.
        /// </summary>
        public HandHistoryTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            if (fixture.Server.Accounts.ByNameOrEmail("vera") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "vera", Password = "vera1234", Email = "vera@example.com", Mobile = "9876500021", PlayerChip = 3000 });
            BraroDex.UtilityClasses.ModCommon.ActiveGameList.Clear();                       // the tests share one process: a new one starts with no table open
            BraroDex.App.PlayerCardsList.Clear();
            // HouseThink is set to 100 ms here and Dispose does not reset it, so later tests in
            // the process keep this value.
            Tables.HouseThink = TimeSpan.FromMilliseconds(100);
        }

        /// <summary>The tables this test's phone left open go from the app's static list, as they would with its process.</summary>
        public void Dispose()
        {
            BraroDex.UtilityClasses.ModCommon.ActiveGameList.Clear();
            BraroDex.App.PlayerCardsList.Clear();
        }

        /// <summary>
        /// Phone actions return null on success or an error text; the failure message joins that
        /// text with the current screen dump.
        /// </summary>
        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        /// <summary>
        /// Fails the test if the predicate does not hold within Timeout, and reports the screen as
        /// it was at that moment.
        /// </summary>
        static void WaitFor(PhoneHost phone, Func<string, bool> onScreen) => Assert.True(phone.WaitFor(onScreen, Timeout), phone.Screen());

        /// <summary>
        /// Server threads append to Hands while hands are played, so the list is read under its
        /// lock; callers treat the last element as her latest hand.
        /// </summary>
        long[] HandsOf(string user) { lock (Tables.Hands) return Tables.Hands.Where(h => h.Players.Any(p => p.User == user)).Select(h => h.HandNo).ToArray(); }

        /// <summary>Vera folds on each turn (posting a blind when asked) until the server has recorded one more of her hands.</summary>
        void FoldAHand(PhoneHost phone)
        {
            // The loop ends only once the count has grown past this baseline, for example from 0
            // to 1 on the first call and from 1 to 2 on the second.
            int before = HandsOf("vera").Length;
            while (HandsOf("vera").Length == before)
            {
                // Any of three states lets the loop go on: a tappable Fold button, a blind to
                // post, or a hand already recorded, which the while condition then ends on.
                WaitFor(phone, s => s.Contains("Button #btnFold \"Fold\" [tap]") || s.Contains("#btnPostBigBlind") || s.Contains("#btnPostSmallBlind") || HandsOf("vera").Length > before);
                var screen = phone.Screen();
                // A blind prompt is answered before folding; when both prompts are on screen, the
                // big blind is posted.
                if (screen.Contains("#btnPostBigBlind") || screen.Contains("#btnPostSmallBlind"))
                    Do(phone, phone.Tap(screen.Contains("#btnPostBigBlind") ? "btnPostBigBlind" : "btnPostSmallBlind"));
                else if (screen.Contains("Button #btnFold \"Fold\" [tap]") && HandsOf("vera").Length == before)
                {
                    // The hand count is checked again before tapping, so a Fold button left over
                    // from a finished hand is not tapped.
                    Do(phone, phone.Tap("btnFold"));
                    // When the fold brings up a FoldCheckPopup, its "Fold" button confirms it.
                    if (phone.Screen().StartsWith("== FoldCheckPopup")) Do(phone, phone.Tap("\"Fold\""));
                }
                // Gives the app time to redraw before the screen is read again, so the same button
                // is not seen twice.
                phone.Wait(300);
            }
        }

        /// <summary>
        /// Opens the table's slide-in menu and taps one item; waiting for "#item " with the
        /// trailing space keeps an id from matching a longer id that starts with it.
        /// </summary>
        static void Menu(PhoneHost phone, string item)
        {
            Do(phone, phone.Tap("imgSlider"));
            WaitFor(phone, s => s.Contains("#" + item + " "));
            Do(phone, phone.Tap(item));
        }

        [Fact]
        public void APlayerSeesHerHandsInTheTableAndReplaysOneInTheVisualizer()
        {
            Tables.TurnTimeout = TimeSpan.FromSeconds(3);                                      // a player another test left seated is folded at once
            // The finally block puts TurnTimeout back to 30 seconds even when an assertion fails.
            try { SeeAndReplay(); }
            finally { Tables.TurnTimeout = TimeSpan.FromSeconds(30); }
        }

        void SeeAndReplay()
        {
            // Disposing the phone at the end of the method closes the launched app.
            using var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "vera");
            phone.Type("txtPassword", "vera1234");
            phone.Tap("btnLogin");
            // After login the notification pop-up comes first and has to be closed before the
            // lobby can be used.
            WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
            phone.Tap("ImgClosePopup");
            TableTests.OpenLobbyTable(phone, "Texas Starter");
            // Seat 6 must be empty before it is tapped; the CreditForm then takes her buy-in.
            WaitFor(phone, s => s.StartsWith("== GameTable") && TableTests.Seat(s, 6).Contains("EmptyPosition"));
            Do(phone, phone.Tap("Player6"));
            WaitFor(phone, s => s.StartsWith("== CreditForm"));
            Do(phone, phone.Tap("ImgSeatOnTable"));
            // Two hands, so the history list and the replayer below each expect exactly 2 items.
            FoldAHand(phone);
            FoldAHand(phone);
            // A snapshot taken after both hands; hands[^1] is the one the history page and the
            // visualizer should open on.
            var hands = HandsOf("vera");

            Menu(phone, "icon_hand_details");                                                   // the table's history: the last hand's streets and actions
            // The history page must show the last hand's number and vera among its players.
            WaitFor(phone, s => s.StartsWith("== PlayerHandHistory") && s.Contains("#lblHandNumber \"Hand ID: " + hands[^1] + "\"") && s.Contains("\"vera\""));
            Do(phone, phone.Tap("OnClickHandHistoryImage"));                                    // her hands at this table, the last first
            WaitFor(phone, s => s.Contains("ListView #HandHistoryListview\n    2 items"));
            Do(phone, phone.Back());
            WaitFor(phone, s => s.StartsWith("== GameTable"));

            Menu(phone, "icon_visualizer");                                                     // the replayer from the table: this session's hands
            // Opened from the table, the replayer lists only this session's hands, here the two
            // she folded.
            WaitFor(phone, s => s.StartsWith("== SelectHandForVisualizer") && s.Contains("2 items"));
            Do(phone, phone.Pick("HandDetailList", 0));                                         // her last hand, replayed: her cards, the house's face down
            // Single fails if the last hand is missing from the server's list or recorded twice.
            HandRecord last; lock (Tables.Hands) last = Tables.Hands.Single(h => h.HandNo == hands[^1]);
            var mine = last.Players.Single(p => p.User == "vera");
            // The visualizer opens on the hand picked, shown by its number.
            WaitFor(phone, s => s.StartsWith("== GameTableHandVisualizer") && s.Contains("#lblHandnumber \"Hand number " + last.HandNo + "\""));
            Do(phone, phone.Tap("BtnPlay"));
            // After Play, seat 6 shows vera with one d_ image for each card the server recorded
            // for her, and a backcard3 image for cards dealt face down.
            WaitFor(phone, s => s.Contains("CSTVisualizerPlayerControl #Player6\n") && s.Contains("#txtPlayerName \"vera\"")
                && mine.Cards.All(c => s.Contains("Image d_" + c + ".png")) && s.Contains("Image backcard3.png"));
            Do(phone, phone.Tap("BtnReplay"));                                                  // replayed from the start: Play then pauses it
            Do(phone, phone.Tap("BtnPlay"));
            // The play image on BtnPlay after Replay then Play shows the replay paused.
            Assert.Contains("#BtnPlay Visualizer_Play.png", phone.Screen());

            Do(phone, phone.Tap("IconClose"));                                                  // the menu's replayer: her game's hands, and none of another game
            WaitFor(phone, s => s.StartsWith("== GameTable"));
            TableTests.Leave(phone);                                                            // the tests share the server: her seat goes
            WaitFor(phone, s => s.StartsWith("== NewGameLobby"));
            // Back from the table lobby leads to the home lobby, whose menu holds the
            // HandVisualizer entry.
            Do(phone, phone.Back());
            WaitFor(phone, s => s.StartsWith("== HomeLobby"));
            Do(phone, phone.Tap("imgMenuOption"));
            Do(phone, phone.Tap("HandVisualizer"));
            // Opened from the menu, the replayer starts on the Texas Hold'em game type.
            WaitFor(phone, s => s.StartsWith("== SelectHandForVisualizer") && s.Contains("#lblGameType \"Texas Hold'em\""));
            Do(phone, phone.Tap("btnSearch"));
            // A search with the default dates lists her two hands.
            WaitFor(phone, s => s.Contains("ListView #HandDetailList\n  2 items"));
            // from and to are day offsets from today; the second expected text is a format string
            // filled with her hand count at check time, so (-1, 0) with 2 hands waits for "2
            // items".
            foreach (var (from, to, found) in new[] { (-3, -2, "No hand found"), (-1, 0, "ListView #HandDetailList\n  {0} items") })   // dates before her hands, then dates that hold them
            {
                WaitFor(phone, s => s.StartsWith("== SelectHandForVisualizer"));                 // a toast gone
                Do(phone, phone.Tap("lblFromDate"));
                // The same CalendarCtrl picks both dates, each after tapping its label.
                Do(phone, phone.PickDate("CalendarCtrl", DateTime.Today.AddDays(from)));
                Do(phone, phone.Tap("lblToDate"));
                Do(phone, phone.PickDate("CalendarCtrl", DateTime.Today.AddDays(to)));
                // The date labels are compared as dd/MM/yyyy; the slashes are quoted in the format
                // so the current culture's date separator does not replace them.
                WaitFor(phone, s => s.Contains("#lblFromDate \"" + DateTime.Today.AddDays(from).ToString("dd'/'MM'/'yyyy") + "\"")
                    && s.Contains("#lblToDate \"" + DateTime.Today.AddDays(to).ToString("dd'/'MM'/'yyyy") + "\""));
                Do(phone, phone.Tap("btnSearch"));
                // HandsOf is evaluated on each poll, so the expected count follows the server's
                // list.
                WaitFor(phone, s => s.Contains(string.Format(found, HandsOf("vera").Length)));
            }
            Do(phone, phone.Tap("lblGameType"));
            // The second entry of the game-type list, another type than the one she played, gives
            // no hand for the same search.
            Do(phone, phone.Pick("ListGameType", 1));
            Do(phone, phone.Tap("btnSearch"));
            WaitFor(phone, s => s.Contains("No hand found"));
        }
    }
}
