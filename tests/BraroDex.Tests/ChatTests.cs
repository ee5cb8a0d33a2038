/*
 * Drives the phone app end to end against the fixture's server to check table chat, emoji and
 * invitations at a Hold'em and a Cobra table. Each test logs dora in through the UI and plays the
 * other side with SocketPlayer, a raw TCP client that sends protocol lines and records every line
 * relayed to it. Assertions can then check both what the phone shows and what went over the wire.
 * The Holdem and Cobra helpers run in that order inside one test, and each leaves its table before
 * returning. Both tests stretch the servers' hand and game pauses so no hand starts while they
 * talk, then set them to 2 and 3 seconds in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    /// <summary>
    /// The shared collection gives these tests the same ProgramFixture as other classes in it, and
    /// xUnit runs a collection's tests one at a time, which matters because the constructor clears
    /// static lists.
    /// </summary>
    [Collection("Program")]
    public class ChatTests
    {
        /// <summary>
        /// Upper bound for every screen wait and socket check in this class.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
        readonly ProgramFixture fixture;

        /// <summary>
        /// xUnit builds a new instance per test, so this runs before each one; accounts are added
        /// only when missing, so a later test reuses them.
        /// </summary>
        public ChatTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            BraroDex.UtilityClasses.ModCommon.ActiveGameList.Clear();                       // the tests share one process: a new one starts with no table open
            BraroDex.App.PlayerCardsList.Clear();
            // The password is the name plus 1234, which is what the login steps type, e.g.
            // dora1234.
            foreach (var (name, mobile) in new[] { ("dora", "9876500041"), ("eddie", "9876500042"), ("ivan", "9876500043") })
                if (fixture.Server.Accounts.ByNameOrEmail(name) == null)
                    fixture.Server.Accounts.Add(new Account { UserName = name, Password = name + "1234", Email = name + "@example.com", Mobile = mobile, PlayerChip = 5000 });
        }

        /// <summary>
        /// Phone actions return null on success or an error text; a non-null text fails the test
        /// with the current screen appended.
        /// </summary>
        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        /// <summary>
        /// Fails with the screen dump if no screen matching the predicate shows within Timeout.
        /// </summary>
        static void WaitFor(PhoneHost phone, Func<string, bool> onScreen) => Assert.True(phone.WaitFor(onScreen, Timeout), phone.Screen());

        /// <summary>Another player, on a table socket of the test's own: what it hears, line by line; the Cobra socket's frames are the project's cipher.</summary>
        sealed class SocketPlayer : IDisposable
        {
            readonly TcpClient client;
            /// <summary>
            /// Null for a plain socket; dynamic because the Encryption type is got by reflection,
            /// so Encrypt and Decrypt are bound at run time.
            /// </summary>
            readonly dynamic cipher;
            /// <summary>
            /// Filled by the listener thread and read by the test thread, so every access locks it.
            /// </summary>
            readonly List<string> heard = new List<string>();

            public SocketPlayer(int port, bool encrypted)
            {
                // Connects synchronously, then starts Listen on a pool thread; nothing is sent
                // until the caller's first Send.
                client = new TcpClient("127.0.0.1", port);
                if (encrypted) cipher = Activator.CreateInstance(typeof(BraroDex.App).Assembly.GetType("BraroDex.UtilityClasses.Encryption"));
                Task.Run(Listen);
            }

            public void Send(string line)
            {
                // Plain lines end with a newline; an encrypted line has its newline encrypted with
                // it and a '#' after the frame, the delimiter Listen splits on.
                var text = cipher == null ? line + "\n" : (string)cipher.Encrypt(line + "\n") + "#";
                client.GetStream().Write(Encoding.UTF8.GetBytes(text));
            }

            /// <summary>
            /// Reads until the server closes the stream or Dispose closes the socket; the exception
            /// from the latter is swallowed by the empty catch, which ends the thread.
            /// </summary>
            void Listen()
            {
                var buf = new byte[4096];
                var pending = new StringBuilder();
                try
                {
                    int n;
                    while ((n = client.GetStream().Read(buf, 0, buf.Length)) > 0)
                    {
                        pending.Append(Encoding.UTF8.GetString(buf, 0, n));
                        char end = cipher == null ? '\n' : '#';
                        string text = pending.ToString();
                        // Only text up to the last delimiter is complete; the rest waits in
                        // pending for the next read. With "A\nB\nC" the cut is at 3, A and B are
                        // recorded, and C is kept.
                        int cut = text.LastIndexOf(end);
                        if (cut < 0) continue;
                        pending.Clear().Append(text.Substring(cut + 1));
                        foreach (var part in text.Substring(0, cut).Split(end))
                        {
                            // Each frame is trimmed before Decrypt, a blank frame gives an empty
                            // string without decrypting, and one decrypted frame may hold several
                            // lines.
                            var plain = cipher == null ? part : part.Trim().Length == 0 ? "" : (string)cipher.Decrypt(part.Trim());
                            // Lines are split, stripped of a trailing carriage return and dropped
                            // when empty, so Heard can compare whole lines.
                            lock (heard) heard.AddRange(plain.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0));
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Exact match, polled every 100 ms; the do-while checks at least once even for a zero
            /// window, and lines are never removed, so a line heard earlier also counts.
            /// </summary>
            public bool Heard(string line, TimeSpan within)
            {
                var until = DateTime.UtcNow + within;
                do
                {
                    lock (heard) if (heard.Contains(line)) return true;
                    Thread.Sleep(100);
                } while (DateTime.UtcNow < until);
                return false;
            }

            /// <summary>
            /// Prefix count over everything heard so far, so HeardCount("CHAT") counts every chat
            /// line.
            /// </summary>
            public int HeardCount(string start) { lock (heard) return heard.Count(l => l.StartsWith(start)); }

            /// <summary>
            /// Closing the client makes the pending Read throw, which ends Listen.
            /// </summary>
            public void Dispose() => client.Close();
        }

        /// <summary>The chat box: a message typed and sent (a toast that answers it and the box are closed after).</summary>
        static void Chat(PhoneHost phone, string text, Func<string, bool> then)
        {
            Do(phone, phone.Tap("IconChat"));
            WaitFor(phone, s => s.StartsWith("== ChatBox"));
            Do(phone, phone.Type("TxtMessage", text));
            Do(phone, phone.Tap("iconsend.png"));
            // After the expected screen shows, it taps Back until neither a toast nor the chat box
            // is on top, so the caller is back at the table.
            WaitFor(phone, then);
            while (phone.Screen().StartsWith("== CustomToast") || phone.Screen().StartsWith("== ChatBox")) Do(phone, phone.Back());
        }

        [Fact]
        public void PlayersChatAndSendEmojiAtAHoldemAndACobraTableWhileAWatcherMayNotChat()
        {
            var server = fixture.Server;
            server.TableServer.HandPause = TimeSpan.FromSeconds(120);                // no hand, no game while they talk
            server.CobraServer.GamePause = TimeSpan.FromSeconds(120);
            // A fresh phone per test, disposed in finally.
            var phone = PhoneHost.Launch();
            try
            {
                // These login steps are not wrapped in Do, so their errors go unchecked; the
                // WaitFor after them is what fails.
                phone.Type("txtUserName", "dora");
                phone.Type("txtPassword", "dora1234");
                phone.Tap("btnLogin");
                WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
                phone.Tap("ImgClosePopup");
                using (var main = new TcpClient("127.0.0.1", server.DbPort))                        // eddie's invitation reaches her in the lobby
                {
                    // CREDITINFO comes first on the connection and names it eddie; the invitation
                    // line after it must then show on dora's screen in quotes.
                    main.GetStream().Write(Encoding.UTF8.GetBytes("CREDITINFO\teddie\nBROADCASTINVITATION\t1\teddie invites you to join him at |Texas Starter|\n"));
                    WaitFor(phone, s => s.Contains("\"eddie invites you to join him at |Texas Starter|\""));
                    // The toast is left to close on its own before a table is opened.
                    WaitFor(phone, s => !s.StartsWith("== CustomToast"));
                }
                Holdem(phone);
                Cobra(phone);
            }
            finally
            {
                // Runs even when a step fails, so later tests in the collection are not stalled by
                // the long pauses.
                server.TableServer.HandPause = TimeSpan.FromSeconds(2);
                server.CobraServer.GamePause = TimeSpan.FromSeconds(3);
                phone.Dispose();
            }
        }

        [Fact]
        public void APlayerWaitingAtAHoldemAndACobraTableInvitesTheOthersFromTheInvitePanel()
        {
            var server = fixture.Server;
            server.TableServer.HandPause = TimeSpan.FromSeconds(120);                // the tables wait for players
            server.CobraServer.GamePause = TimeSpan.FromSeconds(120);
            var phone = PhoneHost.Launch();
            try
            {
                // Ivan stays in the lobby on the plain DbPort socket and is disposed when the try
                // block ends.
                using var ivan = new SocketPlayer(server.DbPort, false);                           // another player, in the lobby
                ivan.Send("CREDITINFO\tivan");
                phone.Type("txtUserName", "dora");
                phone.Type("txtPassword", "dora1234");
                phone.Tap("btnLogin");
                WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
                phone.Tap("ImgClosePopup");

                TableTests.OpenLobbyTable(phone, "Texas Starter");
                WaitFor(phone, s => s.StartsWith("== GameTable") && TableTests.Seat(s, 3).Contains("EmptyPosition"));
                Assert.DoesNotContain("#btnInviteFriend", phone.Screen());                          // a watcher is not asked
                Do(phone, phone.Tap("Player3"));
                WaitFor(phone, s => s.StartsWith("== CreditForm"));
                Do(phone, phone.Tap("ImgSeatOnTable"));
                // The invite button appears only once she is seated.
                WaitFor(phone, s => s.StartsWith("== GameTable") && s.Contains("CSTCustomButton #btnInviteFriend [tap]"));
                Do(phone, phone.Tap("btnInviteFriend"));
                // SpinUntil polls until exactly one matching invitation has reached ivan or
                // Timeout passes, so a tap that sent it twice fails too.
                Assert.True(SpinWait.SpinUntil(() => ivan.HeardCount("GSMBROADCASTINVITATION\tdora invites you to join him at |Texas Starter |") == 1, Timeout));
                TableTests.Leave(phone);

                TableTests.OpenLobbyTable(phone, "Cobra Cash");
                // Takes the screen lines after the one ending in "#Player1" up to the next player
                // control, which is Player1's part of the tree, and looks for EmptyPosition there.
                WaitFor(phone, s => s.StartsWith("== CobraGameTable") && string.Concat(s.Split('\n').SkipWhile(l => !l.EndsWith("CSTCobraPlayerControl #Player1")).Skip(1)
                    .TakeWhile(l => !l.Contains("CSTCobraPlayerControl"))).Contains("EmptyPosition"));                       // the seat shown free once the table has answered
                Do(phone, phone.Tap("Player1"));
                // No CreditForm is waited for here; the check is her name on the table and the
                // invite button.
                WaitFor(phone, s => s.Contains("#txtPlayerName \"dora\"") && s.Contains("#btnInviteFriend [tap]"));
                Do(phone, phone.Tap("btnInviteFriend"));
                // The Cobra invitation carries the table's fee after the name.
                Assert.True(SpinWait.SpinUntil(() => ivan.HeardCount("GSMBROADCASTINVITATION\tdora invites you to join him at |Cobra Cash | with fees 10") == 1, Timeout));
                TableTests.Leave(phone);
                WaitFor(phone, s => s.StartsWith("== NewGameLobby"));
            }
            finally
            {
                server.TableServer.HandPause = TimeSpan.FromSeconds(2);
                server.CobraServer.GamePause = TimeSpan.FromSeconds(3);
                phone.Dispose();
            }
        }

        void Holdem(PhoneHost phone)
        {
            TableTests.OpenLobbyTable(phone, "Texas Starter");                                      // 101, 1/2, buy-in 40 to 200
            WaitFor(phone, s => s.StartsWith("== GameTable") && TableTests.Seat(s, 3).Contains("EmptyPosition"));
            // Eddie talks straight to the table socket on 9801, in plain lines.
            using var eddie = new SocketPlayer(9801, false);
            eddie.Send("JOINTBL\teddie\t1\t101\tR\tNL\t6\t127.0.0.1\t0");

            Chat(phone, "may I?", s => s.Contains("\"Observer not allow tochat\""));              // a watcher: the table's rule refuses
            // Nothing of the refused message reached eddie.
            Assert.Equal(0, eddie.HeardCount("CHAT"));

            // RESERVE is sent before LOGIN.
            eddie.Send("RESERVE\teddie\t1\t1\t101\t0\tR\t1\t2\t40\t0.0\t0.0");
            eddie.Send("LOGIN\teddie\t1\t1\t101\t100\tR\t1\t2\t40");
            WaitFor(phone, s => TableTests.Seat(s, 1).Contains("\"eddie\"") && TableTests.Seat(s, 3).Contains("EmptyPosition"));   // the seats shown again after his
            Do(phone, phone.Tap("Player3"));                                                        // eddie's house player is at 2
            WaitFor(phone, s => s.StartsWith("== CreditForm"));
            Do(phone, phone.Slide("BlindsRangeSlider", 100));
            Do(phone, phone.Tap("ImgSeatOnTable"));
            WaitFor(phone, s => TableTests.Seat(s, 3).Contains("\"dora\"") && TableTests.Seat(s, 1).Contains("\"eddie\""));

            Chat(phone, "   ", s => s.StartsWith("== ChatBox"));                                   // an empty message is not sent
            Chat(phone, "hello eddie", s => s.Contains("\"dora : hello eddie\""));
            // The relayed line joins sender and text with '>' and ends with her seat, 3.
            Assert.True(eddie.Heard("CHAT\tdora>hello eddie\t3", Timeout));
            // Exactly one chat line proves neither the refused message nor the blank one was sent;
            // the blank step passes at once because the box is still open.
            Assert.Equal(1, eddie.HeardCount("CHAT"));
            // The last field is the sender's seat, 1, where the bubble is expected.
            eddie.Send("CHAT\thi dora\t1");
            WaitFor(phone, s => TableTests.Seat(s, 1).Contains("\"hi dora\""));                     // his seat's bubble
            Do(phone, phone.Tap("IconChat"));
            WaitFor(phone, s => s.Contains("\"eddie : hi dora\""));
            // The ListView is fetched on the UI thread, and the handler records the item of each
            // scroll request.
            var adminList = phone.OnUi(() => (Xamarin.Forms.ListView)((Xamarin.Forms.Element)phone.TopPage).FindByName("AdminChatListView"));
            object scrolledTo = null;
            adminList.ScrollToRequested += (sender, e) => scrolledTo = e.Item;
            eddie.Send("CHAT\tstill there?\t1");                                                   // the open box's log scrolls to a new line
            // Log lines read "name : text", so the new line is matched by that Text.
            Assert.True(SpinWait.SpinUntil(() => (scrolledTo as BraroDex.Models.AdminMessage)?.Text == "eddie : still there?", Timeout));
            Do(phone, phone.Back());

            Do(phone, phone.Tap("Player3"));                                                        // her own seat: her emoji
            WaitFor(phone, s => s.StartsWith("== ShowOwnProfileData"));
            Do(phone, phone.Pick("OwnEmojiItemList", 0));
            // The pick reaches eddie as an EMOJI line with her name, her seat 3 and the gif's
            // name.
            Assert.True(eddie.Heard("EMOJI\tdora\t3\tOwnEmoji1.gif\t3", Timeout));
            WaitFor(phone, s => TableTests.Seat(s, 3).Contains("OwnEmoji1.gif"));                  // her own emoji, at her seat
            eddie.Send("EMOJI\teddie\t3\tKiss");                                                   // eddie's, thrown at her seat
            WaitFor(phone, s => s.Contains("Kiss_Btn.png"));
            TableTests.Leave(phone);
        }

        void Cobra(PhoneHost phone)
        {
            TableTests.OpenLobbyTable(phone, "Cobra Cash");                                         // 112
            WaitFor(phone, s => s.StartsWith("== CobraGameTable") && s.Contains("CSTCobraPlayerControl #Player3"));
            // The Cobra table socket on 9101 uses the encrypted '#' framing, and JOINTBL here
            // carries eddie's UserId from the accounts store.
            using var eddie = new SocketPlayer(9101, true);
            eddie.Send("JOINTBL\teddie\t27\t112\tR\tNL\t4\t127.0.0.1\t" + fixture.Server.Accounts.ByNameOrEmail("eddie").UserId);

            // The same watcher refusal holds at the Cobra table.
            Chat(phone, "may I?", s => s.Contains("\"Observer not allow tochat\""));
            eddie.Send("RESERVE\teddie\t1\t27\t112\t0\tR\t0.5\t1\t50\t0.0\t0.0");
            WaitFor(phone, s => s.Contains("#txtPlayerName \"eddie\"") && s.Contains("#txtPlayerName \"house\""));     // the seats shown again after his
            Do(phone, phone.Tap("Player6"));                                                        // eddie's house player is at 3
            WaitFor(phone, s => s.Contains("#txtPlayerName \"dora\"") && s.Contains("#txtPlayerName \"eddie\""));

            Chat(phone, "hello eddie", s => s.Contains("\"dora : hello eddie\""));
            // Her seat at this table is 6.
            Assert.True(eddie.Heard("CHAT\tdora>hello eddie\t6", Timeout));
            eddie.Send("CHAT\thi dora\t1");
            WaitFor(phone, s => s.StartsWith("== CobraGameTable") && s.Contains("\"hi dora\""));     // his seat's bubble
            Do(phone, phone.Tap("IconChat"));
            WaitFor(phone, s => s.Contains("\"eddie : hi dora\""));
            Do(phone, phone.Back());

            Do(phone, phone.Tap("Player1"));                                                        // eddie's profile, by his id
            var id = fixture.Server.Accounts.ByNameOrEmail("eddie").UserId;
            // The other player's profile must show his stored UserId.
            WaitFor(phone, s => s.StartsWith("== ShowOtherProfileDataForCobra") && s.Contains("User ID : " + id));
            Do(phone, phone.Back());
            Do(phone, phone.Tap("Player6"));
            WaitFor(phone, s => s.StartsWith("== ShowOwnProfileDataForCobra"));
            Do(phone, phone.Pick("OwnEmojiItemList", 0));
            Assert.True(eddie.Heard("EMOJI\tdora\t6\tOwnEmoji1.gif\t6", Timeout));
            // Eddie leaves before she does.
            eddie.Send("EXITGAME\t1");
            TableTests.Leave(phone);
            WaitFor(phone, s => s.StartsWith("== NewGameLobby"));
        }
    }
}
