using System;
using System.Linq;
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
            if (fixture.Server.Accounts.ByNameOrEmail("tina") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "tina", Password = "tina1234", Email = "tina@example.com", Mobile = "9876500010", PlayerChip = 3000 });
        }

        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        /// <summary>The lines the seat control of this seat shows on the table page.</summary>
        static string Seat(string screen, int seat)
        {
            var lines = screen.Split('\n');
            int start = Array.FindIndex(lines, l => l.Contains("CSTPlayerControl #Player" + seat + " "));
            if (start < 0) return "";
            return string.Join("\n", lines.Skip(start + 1).TakeWhile(l => !l.Contains("CSTPlayerControl") && !l.Contains("CSTMultiTableTabBar")));
        }

        /// <summary>Tina (a real-money player of her own, so the other tests' balances stay) logs in and opens the lobby row at index.</summary>
        static PhoneHost OpenTable(int row)
        {
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "tina");
            phone.Type("txtPassword", "tina1234");
            phone.Tap("btnLogin");
            Assert.True(phone.WaitFor(s => s.StartsWith("== NotificationBaners"), Timeout), phone.Screen());
            phone.Tap("ImgClosePopup");
            phone.Tab("1");
            Assert.True(phone.WaitFor(s => s.Contains("9 items"), Timeout), phone.Screen());
            Do(phone, phone.Pick("GameTableList", row));
            Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && s.Contains("CSTPlayerControl #Player2 [tap]"), Timeout), phone.Screen());
            return phone;
        }

        /// <summary>Taps a free seat, checks the buy-in form's limits, asks for amount and returns what the seat then shows.</summary>
        static void BuyIn(PhoneHost phone, int seat, string min, string max, double amount, string seated)
        {
            Do(phone, phone.Tap("Player" + seat));
            Assert.True(phone.WaitFor(s => s.StartsWith("== CreditForm") && s.Contains("#lblMin \"" + min + " \"") && s.Contains("#lblMax \"" + max + " \""), Timeout), phone.Screen());
            Do(phone, phone.Slide("BlindsRangeSlider", amount));
            Do(phone, phone.Tap("ImgSeatOnTable"));
            Assert.True(phone.WaitFor(s => s.StartsWith("== GameTable") && Seat(s, seat).Contains("#txtPlayerName \"tina\"")
                && Seat(s, seat).Contains("#txtPlayerCredit \"" + seated + "\""), Timeout), phone.Screen());
        }

        [Fact]
        public void APlayerTakesASeatWithABuyInAtAHoldemAndAnOmahaTableAndTheFormKeepsTheMinimum()
        {
            var tina = fixture.Server.Accounts.ByNameOrEmail("tina");
            double before;
            lock (fixture.Server.Accounts) before = tina.PlayerChip;

            using (var phone = OpenTable(0))                                   // Texas Starter, 40/200
                BuyIn(phone, 2, "40", "200", 100, "100");
            lock (fixture.Server.Accounts) Assert.Equal(before - 100, tina.PlayerChip);

            using (var phone = OpenTable(3))                                   // Omaha Classic, 40/200: 10 is below the minimum
                BuyIn(phone, 3, "40", "200", 10, "40");
            lock (fixture.Server.Accounts) Assert.Equal(before - 140, tina.PlayerChip);
        }
    }
}
