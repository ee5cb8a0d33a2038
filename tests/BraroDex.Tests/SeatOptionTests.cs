/*
 * Takes one seated player through the table options on the phone: a waiting list at a full table,
 * buy-in, top-up, sitting out, the table menu pages, table settings, standing up and leaving. A
 * second player is driven straight over the table socket to fill the heads-up table and then free
 * its seat. Chip balances come from the server's account store and are compared with the balance
 * before the test, so each leave or stand-up must bring the stake back. The table server's hand
 * pause is raised so no hand starts while the options are tried, then lowered to get a hand that
 * asks for a blind.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class SeatOptionTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
        readonly ProgramFixture fixture;

        public SeatOptionTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            // xUnit builds a new instance for each test, so the account is added only when no
            // earlier instance has added it to the shared server.
            if (fixture.Server.Accounts.ByNameOrEmail("vera") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "vera", Password = "vera1234", Email = "vera@example.com", Mobile = "9876500012", PlayerChip = 5000 });
        }

        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        static void WaitFor(PhoneHost phone, Func<string, bool> onScreen) => Assert.True(phone.WaitFor(onScreen, Timeout), phone.Screen());

        /// <summary>
        /// Reads the balance while holding the lock on the accounts collection, so the read does
        /// not overlap other code that locks it.
        /// </summary>
        double Chips(Account a) { lock (fixture.Server.Accounts) return a.PlayerChip; }

        /// <summary>
        /// Sets the buy-in slider and sits; the table must then show exactly that stack, so 200
        /// must appear as "200".
        /// </summary>
        static void BuyIn(PhoneHost phone, int seat, double amount)
        {
            WaitFor(phone, s => s.StartsWith("== CreditForm"));
            Do(phone, phone.Slide("BlindsRangeSlider", amount));
            Do(phone, phone.Tap("ImgSeatOnTable"));
            WaitFor(phone, s => s.StartsWith("== GameTable") && s.Contains("#txtPlayerCredit \"" + amount + "\""));
        }

        /// <summary>Opens the table menu and taps one of its items.</summary>
        static void Menu(PhoneHost phone, string item)
        {
            Do(phone, phone.Tap("imgSlider"));
            // The trailing space makes the id match whole, and its presence shows the menu has
            // opened before the tap.
            WaitFor(phone, s => s.Contains("#" + item + " "));
            Do(phone, phone.Tap(item));
        }

        /// <summary>A player of the test's own on the table socket, as the client speaks it.</summary>
        static TcpClient SocketPlayer(string user, int userId, string table, int seat, double amount)
        {
            // Joins the table, reserves the seat and logs into it with the stack, one
            // tab-separated message per line.
            var client = new TcpClient("127.0.0.1", 9801);
            Send(client, $"JOINTBL\t{user}\t1\t{table}\tR\tFL\t2\t127.0.0.1\t{userId}");
            Send(client, $"RESERVE\t{user}\t{seat}\t1\t{table}\t0\tR\t5\t10\t200\t0.0\t0.0");
            Send(client, $"LOGIN\t{user}\t{seat}\t1\t{table}\t{amount}\tR\t5\t10\t200");
            return client;
        }

        /// <summary>
        /// Each message is one UTF-8 line ended by a newline.
        /// </summary>
        static void Send(TcpClient client, string line) => client.GetStream().Write(System.Text.Encoding.UTF8.GetBytes(line + "\n"));

        [Fact]
        public void APlayerSitsOutComesBackTopsUpStandsUpChangesSettingsUsesTheMenuJoinsAWaitListAndLeaves()
        {
            var server = fixture.Server;
            server.TableServer.HandPause = TimeSpan.FromSeconds(120);                // no hand starts while the options are tried
            // The finally sets the pause back to two seconds even when a step fails, so later
            // tests in the collection get hands again.
            try { TryTheOptions(server, server.Accounts.ByNameOrEmail("vera")); }
            finally { server.TableServer.HandPause = TimeSpan.FromSeconds(2); }
        }

        void TryTheOptions(ServerHost server, Account vera)
        {
            // The balance before any buy-in; every leave or stand-up below must bring the balance
            // back to this.
            double before = Chips(vera);

            // a full table's waiting list: the seat is offered when one frees
            using var other = SocketPlayer("admin", 1003, "104", 1, 200);              // Heads Up Duel: admin and the house player fill it
            // The socket player already holds seat 1 when the phone opens the table, so the phone
            // finds it full and is offered the waiting list.
            using var phone = Open("Heads Up Duel");
            WaitFor(phone, s => s.Contains("#btnJoinWaitList"));
            Do(phone, phone.Tap("btnJoinWaitList"));
            WaitFor(phone, s => s.Contains("#btnUnJoinWaitList"));
            // The socket player leaves seat 1, and the waiting phone is then expected on the
            // buy-in form for it.
            Send(other, "LOGGEDOUTPLAYER\t1\t104\tadmin\t1");
            BuyIn(phone, 1, 200);
            TableTests.Leave(phone);
            Assert.True(SpinWait.SpinUntil(() => Chips(vera) == before, Timeout), "leaving gave the table chips back");
            Do(phone, phone.Tab("2"));                                                    // back to Home

            TableTests.OpenLobbyTable(phone, "Hi-Lo Split");                         // 2/4, buy-in 80 to 400
            WaitFor(phone, s => s.StartsWith("== GameTable") && TableTests.Seat(s, 1).Contains("EmptyPosition"));
            Do(phone, phone.Tap("Player1"));
            BuyIn(phone, 1, 200);

            // top up from the menu: the form keeps the stack within the table's maximum
            Menu(phone, "icon_reload");
            // With 5000 chips and 200 at the table, the form must show "4,800", with invariant
            // grouping and no decimals.
            WaitFor(phone, s => s.StartsWith("== CreditForm") && s.Contains("#ImgConfirm") && s.Contains("#lblAvailabelCredit \"" + (before - 200).ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\""));   // her balance now
            Do(phone, phone.Slide("BlindsRangeSlider", 1000));
            Do(phone, phone.Tap("ImgConfirm"));
            // Sliding to 1000 still ends at 400, the table maximum, so only 200 more leave the
            // balance: 5000 - 400 = 4600.
            WaitFor(phone, s => s.StartsWith("== GameTable") && s.Contains("#txtPlayerCredit \"400\""));
            Assert.Equal(before - 400, Chips(vera));

            // sit out, I'm back
            Menu(phone, "icon_sitout");
            WaitFor(phone, s => s.Contains("#btnIamBack"));
            Do(phone, phone.Tap("btnIamBack"));
            WaitFor(phone, s => !s.Contains("#btnIamBack"));

            // each menu item opens its page: her result so far, the table's details...
            foreach (var (item, opens) in new[] { ("icon_stats", "== PlayerRealtimeResult"), ("icon_info", "== GameTableInfoPopup"), ("icon_hand_details", "== PlayerHandHistory"),
                                                  ("icon_visualizer", "== SelectHandForVisualizer"), ("icon_cashier", "== CashierHomePage") })
            {
                Menu(phone, item);
                // Only the stats and info pages are checked for content; the others need just
                // their heading, and each is closed with Back before the next item.
                WaitFor(phone, s => s.StartsWith(opens) && (item != "icon_stats" || s.Contains("#lblBoughtIn \"Bought in: 400\"") && s.Contains("#lblResult \"Won: 0\""))
                    && (item != "icon_info" || s.Contains("#lblTableName \"Hi-Lo Split\"") && s.Contains("#lblBlinds \"Blinds: 2/4\"") && s.Contains("#lblMaxBuyIn \"Maximum buy-in: 400\"") && s.Contains("#lblSeats \"Seats: 8\"")));
                Do(phone, phone.Back());
                WaitFor(phone, s => s.StartsWith("== GameTable"));
            }

            // settings: auto-post off, so the next hand asks for the blind
            Menu(phone, "icon_settings");
            WaitFor(phone, s => s.StartsWith("== GameTableSettingPopup"));
            // Each tap toggles a box; the same two taps near the end toggle them back.
            Do(phone, phone.Tap("chkAutoMuck"));
            Do(phone, phone.Tap("chkAutoPostBlind"));
            Do(phone, phone.Tap("\"Close\""));

            // stand up to watch, sit again
            Menu(phone, "icon_sitout");
            WaitFor(phone, s => s.Contains("#btnStandUP"));
            Do(phone, phone.Tap("btnStandUP"));
            // Standing up must return the 400 stack to the balance.
            Assert.True(SpinWait.SpinUntil(() => Chips(vera) == before, Timeout), "the table chips went back");
            WaitFor(phone, s => TableTests.Seat(s, 1).Contains("EmptyPosition"));          // a watcher again: the old seat is free
            // After standing up, the player can sit again at another seat with 100.
            Do(phone, phone.Tap("Player3"));
            BuyIn(phone, 3, 100);
            TableTests.Leave(phone);
            Assert.True(SpinWait.SpinUntil(() => Chips(vera) == before, Timeout), "leaving gave the table chips back");

            // with auto-post off, a hand asks for the blind; then the settings go back on
            server.TableServer.HandPause = TimeSpan.FromSeconds(1);
            Do(phone, phone.Tab("2"));
            TableTests.OpenLobbyTable(phone, "Six Card Omaha");                      // 50/100, buy-in 2K to 10K
            WaitFor(phone, s => s.StartsWith("== GameTable") && TableTests.Seat(s, 4).Contains("EmptyPosition"));
            Do(phone, phone.Tap("Player4"));
            BuyIn(phone, 4, 2000);
            // The pause set to one second before this table opened lets a hand start soon after
            // the buy-in; with auto-post off, the blind is offered as a button instead of being
            // posted.
            WaitFor(phone, s => s.Contains("#btnPostSmallBlind") || s.Contains("#btnPostBigBlind"));
            Menu(phone, "icon_settings");
            WaitFor(phone, s => s.StartsWith("== GameTableSettingPopup"));
            Do(phone, phone.Tap("chkAutoMuck"));
            Do(phone, phone.Tap("chkAutoPostBlind"));
            Do(phone, phone.Tap("\"Close\""));
            TableTests.Leave(phone);
            // A hand has started at this table, and the balance is given up to 45 seconds to come
            // back.
            Assert.True(SpinWait.SpinUntil(() => Chips(vera) == before, TimeSpan.FromSeconds(45)), "leaving gave the table chips back");
        }

        /// <summary>Vera logs in and opens the table from the real-money lobby.</summary>
        static PhoneHost Open(string table)
        {
            // Login steps are not checked one by one; the wait for the notification banner fails
            // if login did not work.
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "vera");
            phone.Type("txtPassword", "vera1234");
            phone.Tap("btnLogin");
            WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
            phone.Tap("ImgClosePopup");
            TableTests.OpenLobbyTable(phone, table);
            return phone;
        }
    }
}
