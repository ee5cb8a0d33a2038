/*
 * Drives one logged-in phone through the tournament tab to check registering for a cash
 * tournament, then unregistering from it, then entering a freeroll, and finally being refused
 * entry when the balance is short. Open finds a tournament's row in the lobby list, picks it, and
 * waits until the details page shows that name. Chips reads tess's balance on the server under the
 * accounts lock, so phone taps alternate with server-side checks of money and registrations.
 */
using System;
using System.Linq;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class TournamentTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        readonly ProgramFixture fixture;

        public TournamentTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            // tess is added once, with 100 chips; every balance check in the test counts from
            // that.
            if (fixture.Server.Accounts.ByNameOrEmail("tess") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "tess", Password = "tess1234", Email = "tess@example.com", Mobile = "9876500040", PlayerChip = 100 });
        }

        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        static void WaitFor(PhoneHost phone, Func<string, bool> shown) => Assert.True(phone.WaitFor(shown, Timeout), phone.Screen());

        /// <summary>From the tournament tab, the details page of the tournament.</summary>
        static void Open(PhoneHost phone, string tourney)
        {
            // The row is the index of the line with the quoted name, counted after the
            // TourneyList1 line and its count line; the last wait makes sure the details page
            // opened shows this tournament's name.
            int row = -1;
            WaitFor(phone, s => s.StartsWith("== NewTourneyLobby")
                && (row = Array.FindIndex(s.Split('\n').SkipWhile(l => !l.Contains("ListView #TourneyList1")).Skip(2).ToArray(), l => l.Contains("] \"" + tourney + "\""))) >= 0);
            Do(phone, phone.Pick("TourneyList1", row));
            WaitFor(phone, s => s.StartsWith("== TournamentGameDetails") && s.Contains("#lblTourName \"" + tourney + "\""));
        }

        /// <summary>
        /// Balance read from the server under the accounts lock.
        /// </summary>
        double Chips() { lock (fixture.Server.Accounts) return fixture.Server.Accounts.ByNameOrEmail("tess").PlayerChip; }

        [Fact]
        public void APlayerSeesATournamentsDetailsRegistersUnregistersAndEntersAFreerollButNotWithTooLittleMoney()
        {
            using var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "tess");
            phone.Type("txtPassword", "tess1234");
            phone.Tap("btnLogin");
            WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
            phone.Tap("ImgClosePopup");
            Do(phone, phone.Tab("3"));

            Open(phone, "Turbo Omaha SNG");                                                          // 50 + 5 in cash
            WaitFor(phone, s => s.Contains("#lblBuyIn \"Buy-in: 50-5\"") && s.Contains("#lblPrizePool \"Prize pool: 300\"") && s.Contains("Button #BtnRegister"));
            Do(phone, phone.Tap("BtnRegister"));
            WaitFor(phone, s => s.StartsWith("== TournamentRegistration") && s.Contains("#LblPayCash \"Pay cash\""));
            Do(phone, phone.Tap("\"OK\""));
            WaitFor(phone, s => s.StartsWith("== TournamentGameDetails") && s.Contains("#lblPlayers \"Players: 1/6\"") && s.Contains("[0] \"tess\"") && s.Contains("Button #BtnUnregister"));
            // 100 less 50 and 5 leaves 45.
            Assert.Equal(45, Chips());

            Do(phone, phone.Tap("BtnUnregister"));
            WaitFor(phone, s => s.StartsWith("== UnregisterTournament"));
            Do(phone, phone.Tap("lblBtnConfirm"));
            WaitFor(phone, s => s.StartsWith("== TournamentGameDetails") && s.Contains("#lblPlayers \"Players: 0/6\"") && s.Contains("Button #BtnRegister"));
            // Unregistering gives back the full 55, fee included, returning her to 100.
            Assert.Equal(100, Chips());
            Do(phone, phone.Back());
            // Back on the lobby, its chip label must show 100 as well.
            WaitFor(phone, s => s.Contains("#lblPlayerChip \"100\""));

            Open(phone, "Daily Freeroll");
            WaitFor(phone, s => s.Contains("#lblBuyIn \"Buy-in: FREEROLL\"") && s.Contains("Button #BtnRegister"));
            Do(phone, phone.Tap("BtnRegister"));
            WaitFor(phone, s => s.StartsWith("== TournamentRegistration"));
            Do(phone, phone.Tap("\"OK\""));
            // She is listed as the freeroll's only player; the balance check at the end shows it
            // took no chips.
            WaitFor(phone, s => s.StartsWith("== TournamentGameDetails") && s.Contains("#lblPlayers \"Players: 1/100\"") && s.Contains("[0] \"tess\""));
            Do(phone, phone.Back());

            Open(phone, "Sunday Major");                                                             // 100 + 10: more than she has
            WaitFor(phone, s => s.Contains("Button #BtnRegister"));
            Do(phone, phone.Tap("BtnRegister"));
            // 110 is more than her 100, so the registration page shows the balance message and
            // disables Pay cash.
            WaitFor(phone, s => s.StartsWith("== TournamentRegistration") && s.Contains("\"Balance not avalible\"") && s.Contains("#LblPayCash \"Pay cash\" (disabled)"));
            Do(phone, phone.Tap("\"OK\""));
            WaitFor(phone, s => s.Contains("#lblMessage \"Balance not avalible\""));                 // the balance's message, not the ticket's
            Assert.Equal(100, Chips());
            // The server's tournament 5003 must not list tess among its registered players.
            lock (fixture.Server.Lobby) Assert.DoesNotContain("tess", fixture.Server.Lobby.TourneyById("5003").Registered);
        }
    }
}
