/*
 * A raw TCP client plays gina's side of the table by sending tab-separated lines to the table
 * server on port 9801, while fred on the phone sits beside her at Texas Starter. Fred opens her
 * profile, gives her a coloured note, mutes her, and the test checks the result in the app's
 * PlayerNoteData setting, in the chat and on her seat. A second phone launch must still show the
 * note and the mute; fred then reports her, and the report is checked in the server's Complaints
 * list. HandPause is set to 120 seconds during the test and to 2 seconds in the finally block.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using BraroDex.Phone;
using BraroDex.Server;
using BraroDex.UtilityClasses;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class InspectTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
        readonly ProgramFixture fixture;

        public InspectTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            // Both accounts are added only when missing, since the server outlives a single test
            // instance.
            foreach (var (name, mobile) in new[] { ("fred", "9876500051"), ("gina", "9876500052") })
                if (fixture.Server.Accounts.ByNameOrEmail(name) == null)
                    fixture.Server.Accounts.Add(new Account { UserName = name, Password = name + "1234", Email = name + "@example.com", Mobile = mobile, PlayerChip = 5000 });
        }

        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        static void WaitFor(PhoneHost phone, Func<string, bool> onScreen) => Assert.True(phone.WaitFor(onScreen, Timeout), phone.Screen());

        /// <summary>
        /// Each message is one UTF-8 line ending in a newline, written straight to the client's
        /// stream.
        /// </summary>
        static void Send(TcpClient client, string line) => client.GetStream().Write(Encoding.UTF8.GetBytes(line + "\n"));

        /// <summary>Fred logs in, opens Texas Starter, where gina sits at 1, and buys in at 3.</summary>
        static PhoneHost SitBesideGina()
        {
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "fred");
            phone.Type("txtPassword", "fred1234");
            phone.Tap("btnLogin");
            WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
            phone.Tap("ImgClosePopup");
            TableTests.OpenLobbyTable(phone, "Texas Starter");
            WaitFor(phone, s => s.StartsWith("== GameTable") && TableTests.Seat(s, 1).Contains("\"gina\"") && TableTests.Seat(s, 3).Contains("EmptyPosition"));
            Do(phone, phone.Tap("Player3"));
            WaitFor(phone, s => s.StartsWith("== CreditForm"));
            // The buy-in slider is moved to 100 before sitting down.
            Do(phone, phone.Slide("BlindsRangeSlider", 100));
            Do(phone, phone.Tap("ImgSeatOnTable"));
            WaitFor(phone, s => TableTests.Seat(s, 3).Contains("\"fred\""));
            return phone;
        }

        [Fact]
        public void APlayerInspectsAnotherNotesAndMutesHimKeepsItAfterARestartAndReportsHim()
        {
            var server = fixture.Server;
            var gina = server.Accounts.ByNameOrEmail("gina");
            // HandPause stays at 120 seconds until the finally block.
            server.TableServer.HandPause = TimeSpan.FromSeconds(120);
            // Disposing the client closes gina's connection when the test ends, also on failure.
            using var other = new TcpClient("127.0.0.1", 9801);
            try
            {
                // The three lines are sent in this order to seat gina at table 101 before fred
                // opens it; the phone's wait for "gina" at seat 1 depends on them.
                Send(other, $"JOINTBL\tgina\t1\t101\tR\tNL\t6\t127.0.0.1\t{gina.UserId}");
                Send(other, "RESERVE\tgina\t1\t1\t101\t0\tR\t1\t2\t40\t0.0\t0.0");
                Send(other, "LOGIN\tgina\t1\t1\t101\t100\tR\t1\t2\t40");

                var phone = SitBesideGina();
                Do(phone, phone.Tap("Player1"));                                                     // gina's seat: her profile as the server holds it
                WaitFor(phone, s => s.StartsWith("== ShowOtherProfileData") && s.Contains("\"gina\"") && s.Contains("\"User ID : " + gina.UserId + "\""));
                // Tick1 picks the note colour; the purple avatar background below is the sign that
                // the choice took effect.
                Do(phone, phone.Tap("Tick1"));
                Do(phone, phone.Type("ColorNote", "slow roller"));
                // The mute is set in the same pop-up, before it is closed.
                Do(phone, phone.Tap("chkMutePlayer"));
                WaitFor(phone, s => s.Contains("#BG_PlayerAvatar AvatarPurple"));
                Do(phone, phone.Tap("ImgClosePopup"));
                WaitFor(phone, s => TableTests.Seat(s, 1).Contains("Smallplayerbox_bg_Purple.png"));        // her seat's name box takes the note's colour
                // The setting holds one JSON entry keyed by gina's user id, with colour, tag text
                // and mute flag.
                Assert.Contains("\"" + gina.UserId + "\":{\"PlayerColorCode\":\"#ff84ff\",\"PlayerTagText\":\"slow roller\",\"IsMutePlayer\":true}",
                    SettingsImplementationChanges.PlayerNoteData);                                  // kept in the phone's settings

                Send(other, "CHAT\tcan you hear me\t1");                                            // muted: not in her chat box
                Do(phone, phone.Tap("IconChat"));
                Do(phone, phone.Type("TxtMessage", "quiet table"));
                Do(phone, phone.Tap("iconsend.png"));
                // Fred's own message has to appear first; by then gina's line, sent earlier, has
                // had time to reach the phone, so its absence shows the mute.
                WaitFor(phone, s => s.Contains("\"fred : quiet table\""));
                Assert.DoesNotContain("can you hear me", phone.Screen());
                Do(phone, phone.Back());
                Assert.DoesNotContain("can you hear me", phone.Screen());                           // nor on her seat
                TableTests.Leave(phone);
                // Disposing the phone ends the first launch; the next SitBesideGina starts a new
                // one.
                phone.Dispose();

                phone = SitBesideGina();                                                             // the next start: the note and the mute are still hers
                // SitBesideGina has already waited for fred's seat, so gina's seat can be read at
                // once.
                Assert.Contains("Smallplayerbox_bg_Purple.png", TableTests.Seat(phone.Screen(), 1));
                Do(phone, phone.Tap("Player1"));
                WaitFor(phone, s => s.StartsWith("== ShowOtherProfileData") && s.Contains("#ColorNote \"slow roller\"") && s.Contains("#BG_PlayerAvatar AvatarPurple"));
                Do(phone, phone.Tap("\"Report player\""));
                WaitFor(phone, s => s.StartsWith("== OtherUserComplaintData"));
                Do(phone, phone.Type("txtComplaint", "insults at the table"));
                Do(phone, phone.Tap("btnSubmit"));
                // The predicate ignores the screen and polls the server's Complaints under its
                // lock until fred's report about gina's user id arrives.
                Assert.True(phone.WaitFor(_ => { lock (server.Complaints) return server.Complaints.Any(c => c.User == "fred" && c.ComplaintUserId == gina.UserId && c.Text == "insults at the table"); }, Timeout));
                while (!phone.Screen().StartsWith("== GameTable")) Do(phone, phone.Back());
                TableTests.Leave(phone);
                phone.Dispose();
                // Gina's side sends a LOGGEDOUTPLAYER line for table 101 after fred has left.
                Send(other, "LOGGEDOUTPLAYER\t1\t101\tgina\t1");
            }
            finally { server.TableServer.HandPause = TimeSpan.FromSeconds(2); }
        }
    }
}
