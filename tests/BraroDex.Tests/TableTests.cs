using System;
using System.Linq;
using System.Threading;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class TableTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        readonly ProgramFixture fixture;

        public TableTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            // Tina is added only once: the fixture's server is shared by every test in the
            // collection, so later instances find her already there.
            if (fixture.Server.Accounts.ByNameOrEmail("tina") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "tina", Password = "tina1234", Email = "tina@example.com", Mobile = "9876500010", PlayerChip = 3000 });
        }

        /// <summary>
        /// A null error means the phone action worked; otherwise the assertion message holds the
        /// error and the screen at that moment.
        /// </summary>
        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        /// <summary>The lines the seat control of this seat shows on the table page.</summary>
        public static string Seat(string screen, int seat)
        {
            var lines = screen.Split('\n');
            // The space after the seat number keeps Player1 from matching Player10's line; with no
            // such control the result is empty.
            int start = Array.FindIndex(lines, l => l.Contains("CSTPlayerControl #Player" + seat + " "));
            if (start < 0) return "";
            // A seat's lines run up to the next seat control or the tab bar, whichever comes
            // first.
            return string.Join("\n", lines.Skip(start + 1).TakeWhile(l => !l.Contains("CSTPlayerControl") && !l.Contains("CSTMultiTableTabBar")));
        }

        /// <summary>From the Home tab (or the lobby), the real-money lobby with all its games; then the row of the table.</summary>
        public static void OpenLobbyTable(PhoneHost phone, string table)
        {
            if (!phone.Screen().StartsWith("== NewGameLobby"))                                           // a table left returns to the lobby
            {
                Do(phone, phone.Tap("btnbrarodex"));
                Assert.True(phone.WaitFor(s => s.StartsWith("== NewGameLobby"), Timeout), phone.Screen());
            }
            Do(phone, phone.Tap("BtnAllGames"));
            // Skip(2) drops the ListView line and the line after it, so index 0 is the first row,
            // the same index Pick takes; -1 while the table is not listed.
            int Row(string s) => Array.FindIndex(s.Split('\n').SkipWhile(l => !l.Contains("ListView #GameTableList")).Skip(2).ToArray(), l => l.Contains("] \"" + table + "\""));
            int row = -1;
            // The row must read the same on three checks in a row, 200 ms apart, before it is
            // picked; any change sets the count back to 0.
            for (int seen = 0; seen < 3; seen = Row(phone.Screen()) == row ? seen + 1 : 0)         // the row stays put: no late list load moves it
            {
                Assert.True(phone.WaitFor(s => (row = Row(s)) >= 0, Timeout), phone.Screen());
                phone.Wait(200);
            }
            Do(phone, phone.Pick("GameTableList", row));
        }

        /// <summary>Tina (a real-money player of her own, so the other tests' balances stay) logs in and opens the table.</summary>
        static PhoneHost OpenTable(string table)
        {
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "tina");
            phone.Type("txtPassword", "tina1234");
            phone.Tap("btnLogin");
            Assert.True(phone.WaitFor(s => s.StartsWith("== NotificationBaners"), Timeout), phone.Screen());
            phone.Tap("ImgClosePopup");
            OpenLobbyTable(phone, table);
            Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && s.Contains("CSTPlayerControl #Player2 [tap]"), Timeout), phone.Screen());
            return phone;
        }

        /// <summary>Taps a free seat, checks the buy-in form's limits, asks for amount and returns what the seat then shows.</summary>
        static void BuyIn(PhoneHost phone, int seat, string min, string max, double amount, string seated)
        {
            Assert.True(phone.WaitFor(s => Seat(s, seat).Contains("EmptyPosition"), Timeout), phone.Screen());   // the seats are shown as free once the table has answered
            Do(phone, phone.Tap("Player" + seat));
            // The form must show exactly these limits before the slider moves; the space and
            // closing quote keep 40 from matching 400.
            Assert.True(phone.WaitFor(s => s.StartsWith("== CreditForm") && s.Contains("#lblMin \"" + min + " \"") && s.Contains("#lblMax \"" + max + " \""), Timeout), phone.Screen());
            Do(phone, phone.Slide("BlindsRangeSlider", amount));
            Do(phone, phone.Tap("ImgSeatOnTable"));
            Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && Seat(s, seat).Contains("#txtPlayerName \"tina\"")
                && Seat(s, seat).Contains("#txtPlayerCredit \"" + seated + "\""), Timeout), phone.Screen());
        }

        /// <summary>Leaves the table on top by the tab bar's close icon (confirming when seated); the player's chips go back to the account.</summary>
        public static void Leave(PhoneHost phone)
        {
            // Any non-null value makes the loop run at least once; three tries allow for a top-up
            // form sitting over the close icon.
            string error = "?? not tried";
            for (int i = 0; i < 3 && error != null; i++)
            {
                if (phone.Screen().StartsWith("== CreditForm")) Do(phone, phone.Back());     // a busted player's top-up form, declined
                error = phone.Tap("IconClose");
            }
            Do(phone, error);
            if (phone.Screen().StartsWith("== TableExitPopup"))
            {
                Assert.Contains("#lblTableExitMessage \"Are you sure want to leave the table.\"", phone.Screen());
                Do(phone, phone.Tap("ImgExit"));
            }
            Assert.True(phone.WaitFor(s => !s.StartsWith("== GameTable") && !s.StartsWith("== TableExitPopup"), Timeout), phone.Screen());
        }

        [Fact]
        public void APlayerTakesASeatWithABuyInAtAHoldemAndAnOmahaTableAndTheFormKeepsTheMinimum()
        {
            var tina = fixture.Server.Accounts.ByNameOrEmail("tina");
            double before;
            // Balances are read under the accounts lock, as they are everywhere in these tests.
            lock (fixture.Server.Accounts) before = tina.PlayerChip;
            fixture.Server.TableServer.HandPause = TimeSpan.FromSeconds(60);            // no hand with the house player before she leaves
            try { SitAndLeave(tina, before); }
            finally { fixture.Server.TableServer.HandPause = TimeSpan.FromSeconds(2); }
        }

        void SitAndLeave(Account tina, double before)
        {

            using (var phone = OpenTable("Texas Starter"))                                   // Texas Starter, 40/200
            {
                BuyIn(phone, 2, "40", "200", 100, "100");
                // The buy-in leaves the balance as soon as she is seated: 100 off her starting
                // chips.
                lock (fixture.Server.Accounts) Assert.Equal(before - 100, tina.PlayerChip);
                Leave(phone);
            }

            using (var phone = OpenTable("Omaha Classic"))                                   // Omaha Classic, 40/200: 10 is below the minimum
            {
                // The slider's 10 is raised to the 40 minimum, so the seat shows 40 and 40 leaves
                // the balance.
                BuyIn(phone, 3, "40", "200", 10, "40");
                lock (fixture.Server.Accounts) Assert.Equal(before - 40, tina.PlayerChip);
                Leave(phone);
            }
            // The chips may come back after the table page has closed, so the balance is polled
            // until it matches the starting value.
            Assert.True(SpinWait.SpinUntil(() => { lock (fixture.Server.Accounts) return tina.PlayerChip == before; }, Timeout), "the chips went back");
        }
    }
}
