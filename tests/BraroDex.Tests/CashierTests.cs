/*
 * Drives the cashier pages through PhoneHost and checks both the screen text and the server's
 * Cashier and Accounts state, reading that state under their locks. The first test is one chain in
 * which each step starts from the balance the step before left: 5,000 chips, 4,000 while a 1,000
 * withdrawal is pending, 5,000 after cancelling it, and 5,080 after 80 VIP points are redeemed,
 * which a declined deposit does not change. The second test has the server report a deposit as
 * paid. The third reloads a play-money player's chips. The constructor adds the three accounts
 * only when they are missing, because the server outlives each test instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    /// <summary>
    /// Tests of one xUnit collection do not run in parallel, and these share the fixture's server.
    /// </summary>
    [Collection("Program")]
    public class CashierTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        readonly ProgramFixture fixture;

        public CashierTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            var accounts = fixture.Server.Accounts;
            if (accounts.ByNameOrEmail("carla") == null)
                accounts.Add(new Account { UserName = "carla", Password = "carla1234", Email = "carla@example.com", Mobile = "9876500191", PlayerChip = 5000, VIPChips = 80, IsEmailVerified = true });
            if (accounts.ByNameOrEmail("cyril") == null)
                accounts.Add(new Account { UserName = "cyril", Password = "cyril1234", Email = "cyril@example.com", Mobile = "9876500192", PlayerChip = 1000, IsEmailVerified = true });
            if (accounts.ByNameOrEmail("pablo") == null)
                accounts.Add(new Account { UserName = "pablo", Password = "pablo1234", Email = "pablo@example.com", Mobile = "9876500193", IsPlayMoneyUser = true });
        }

        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        /// <summary>
        /// Fails with the screen dump when the condition does not hold within Timeout.
        /// </summary>
        static void WaitFor(PhoneHost phone, Func<string, bool> onScreen) => Assert.True(phone.WaitFor(onScreen, Timeout), phone.Screen());

        /// <summary>The code's message shows (as a toast) and goes, leaving the cashier on top.</summary>
        static void Message(PhoneHost phone, string text)
        {
            WaitFor(phone, s => s.Contains("#lblMessage \"" + text + "\""));
            WaitFor(phone, s => s.StartsWith("== CashierHomePage"));
        }

        /// <summary>A real-money player logs in, closes the notifications and opens the cashier from the header's chips.</summary>
        static PhoneHost OpenCashier(string user)
        {
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", user);
            // Every account in the constructor has the user name followed by "1234" as its
            // password.
            phone.Type("txtPassword", user + "1234");
            phone.Tap("btnLogin");
            WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
            Do(phone, phone.Tap("ImgClosePopup"));
            WaitFor(phone, s => s.StartsWith("== HomeLobby"));
            Do(phone, phone.Tap("lblPlayerChip"));
            // The cashier opens on its Dashboard tab, which the first balance check reads.
            WaitFor(phone, s => s.StartsWith("== CashierHomePage") && s.Contains("#lblTabTitle \"Dashboard\""));
            return phone;
        }

        [Fact]
        public void APlayerSavesABankWithdrawsAndCancelsUploadsKycRedeemsVipPointsChangesHerEmailAndADepositIsDeclined()
        {
            var server = fixture.Server;
            var carla = server.Accounts.ByNameOrEmail("carla");
            string document = Path.Combine(Path.GetTempPath(), "brarodex-pan-" + Guid.NewGuid().ToString("N") + ".jpg");
            // The KYC document is 4096 zero bytes. The server's stored size is later compared with
            // this count.
            File.WriteAllBytes(document, new byte[4096]);
            using var phone = OpenCashier("carla");
            // Cashier amounts show group separators ("5,000"), unlike the header's chip label.
            WaitFor(phone, s => s.Contains("#lblAvailableCredit \"5,000\""));

            Do(phone, phone.Tap("TabAddBank"));
            Do(phone, phone.Tap("\"SELECT BANK\""));
            Do(phone, phone.Pick("ListItems", 1));
            Do(phone, phone.Type("txtAccountName", "Carla Cruz"));
            Do(phone, phone.Type("txtAccountNumber", "998877665544"));
            Do(phone, phone.Type("txtIFSCCode", "HDFC0004321"));
            Do(phone, phone.Tap("btnSaveBank"));
            Message(phone, "Bank account saved");
            // The saved banks are joined with commas, so a second saved bank for carla would make
            // this comparison fail.
            lock (server.Cashier) Assert.Equal("HDFC Bank 998877665544", string.Join(",", server.Cashier.SavedBanks[carla.UserId].Select(b => b.BankName + " " + b.AccountNo)));

            Do(phone, phone.Tap("TabWithdraw"));
            Do(phone, phone.Tap("btnWithdrawBank"));
            Do(phone, phone.Pick("BankListView", 0));
            WaitFor(phone, s => s.Contains("#lblWithdrawAccount \"998877665544\""));
            // Both an empty amount and 9000, which is more than her 5000 chips, must give the same
            // message.
            foreach (var refused in new[] { "", "9000" })                                          // no amount, more than her chips
            {
                Do(phone, phone.Type("txtWithdrawAmount", refused));
                Do(phone, phone.Tap("btnWithdraw"));
                Message(phone, "Please enter a valid amount");
            }
            Do(phone, phone.Type("txtWithdrawAmount", "1000"));
            Do(phone, phone.Type("txtWithdrawPassword", "carla1234"));
            Do(phone, phone.Tap("btnWithdraw"));
            // The confirm popup repeats the 1000 just typed as the eligible amount.
            WaitFor(phone, s => s.StartsWith("== WithdrawConfirmPopup") && s.Contains("\"Eligible Withdraw Amount: 1000\""));
            Do(phone, phone.Tap("BtnYes"));
            Message(phone, "Your withdrawal request was sent");
            // The pending request holds 1,000 back, so 5,000 minus 1,000 shows 4,000, and the
            // pending-request button appears.
            WaitFor(phone, s => s.Contains("#lblWithdrawCredit \"4,000\"") && s.Contains("#btnPendingRequest"));
            Do(phone, phone.Tap("btnPendingRequest"));
            WaitFor(phone, s => s.StartsWith("== CancelWithdrawRequest") && s.Contains("\"1000\" \"Pending\""));
            Do(phone, phone.Tap("Icon_CancelPendingReq.png"));
            Do(phone, phone.Tap("ImgYes"));
            // The expected text has to match the app's message exactly, spelling included.
            Message(phone, "Withdraw req cancled");
            // Cancelling returns the 1,000, giving 5,000 again, and the pending-request button
            // goes away.
            WaitFor(phone, s => s.Contains("#lblWithdrawCredit \"5,000\"") && !s.Contains("#btnPendingRequest"));

            Do(phone, phone.Tap("TabKYCDocument"));
            WaitFor(phone, s => s.Contains("#lblKYCStatus \"KYC status: NS\""));
            Do(phone, phone.Tap("btnUploadKYC"));
            // The picker choice and the photo file are set on the phone before the document slot
            // is tapped. The slot then shows the file's path.
            phone.Answer("Photo Library");
            phone.Photo(document);
            Do(phone, phone.Tap("KYCDocument1"));
            WaitFor(phone, s => s.Contains("#KYCDocument1 " + document));
            Do(phone, phone.Type("lblPanNo", "ABCDE1234F"));
            Do(phone, phone.Type("txt_FirstName", "Carla"));
            Do(phone, phone.Type("txt_LastName", "Cruz"));
            Do(phone, phone.Tap("SubmitButton"));
            Message(phone, "Your KYC documents were uploaded");
            WaitFor(phone, s => s.Contains("#lblKYCStatus \"KYC status: P\""));
            // 4096 equals the bytes written to the temp file, so the whole file reached the
            // server.
            lock (server.Cashier) Assert.Equal(4096, server.Cashier.Kyc[carla.UserId].Doc1Bytes);

            Do(phone, phone.Tap("TabRedeem"));
            WaitFor(phone, s => s.Contains("#lblVIPPoints \"VIP points: 80\""));
            Do(phone, phone.Tap("btnRedeemVipPoints"));
            Message(phone, "Your VIP points were redeemed into chips");
            // All 80 points are redeemed, leaving 0. The chips rise to 5,080, which the dashboard
            // check below confirms.
            WaitFor(phone, s => s.Contains("#lblVIPPoints \"VIP points: 0\""));

            Do(phone, phone.Tap("TabEmail"));
            WaitFor(phone, s => s.Contains("#lblOldEmailId \"carla@example.com\""));
            Do(phone, phone.Type("txtNewEmailId", "carla.cruz@example.com"));
            Do(phone, phone.Tap("btnChangeEmail"));
            Message(phone, "Your e-mail address was changed");
            // The server changes the same Account object this test holds, so it is read under the
            // Accounts lock.
            lock (server.Accounts) Assert.Equal("carla.cruz@example.com", carla.Email);

            Do(phone, phone.Tap("TabDeposit"));
            Do(phone, phone.Tap("btnAmount5000"));
            Do(phone, phone.Tap("btnDeposit"));
            WaitFor(phone, s => s.StartsWith("== PaymentGatewayWebView") && s.Contains("#lblTransMsg \"Payment declined: the payment was not made\""));
            Do(phone, phone.Tap("ImgClosePage"));
            Do(phone, phone.Tap("TabDashboard"));
            // The declined 5,000 deposit is listed but not credited, so the balance stays at 5,000
            // plus 80 from the VIP points.
            WaitFor(phone, s => s.Contains("#lblAvailableCredit \"5,080\"") && s.Contains("\"DEPOSIT Declined\" \"5,000\""));
            lock (server.Accounts) Assert.Equal(5080, carla.PlayerChip);

            Do(phone, phone.Back());                                                             // the device back
            // The header shows the same 5080 without a separator, and the home lobby shows no back
            // image.
            WaitFor(phone, s => s.StartsWith("== HomeLobby") && s.Contains("#lblPlayerChip \"5080\"") && !s.Contains("#imgBack"));
            Do(phone, phone.Tap("imgMenuOption"));
            Do(phone, phone.Tap("\"KYC document\""));                                           // from the menu
            // Opening the cashier from the menu lands on the KYC tab, with the earlier upload
            // still pending.
            WaitFor(phone, s => s.StartsWith("== CashierHomePage") && s.Contains("#lblKYCStatus \"KYC status: P\""));
        }

        [Fact]
        public void ADepositTheBillingServiceReportsPaidIsCredited()
        {
            var server = fixture.Server;
            var cyril = server.Accounts.ByNameOrEmail("cyril");
            using var phone = OpenCashier("cyril");
            // This is set before the deposit so that the server marks it paid, whereas the first
            // test's deposit without this call is declined.
            server.Cashier.PayNextDeposit(cyril);
            Do(phone, phone.Tap("TabDeposit"));
            Do(phone, phone.Type("txtDepositAmount", "2500"));
            Do(phone, phone.Tap("btnDeposit"));
            WaitFor(phone, s => s.StartsWith("== PaymentGatewayWebView") && s.Contains("#lblTransMsg \"Payment successful\""));
            Do(phone, phone.Tap("ImgClosePage"));                                                 // back to the dashboard
            // 1000 starting chips plus the 2500 deposit gives 3,500.
            WaitFor(phone, s => s.Contains("#lblTabTitle \"Dashboard\"") && s.Contains("#lblAvailableCredit \"3,500\"") && s.Contains("\"DEPOSIT Paid\" \"2,500\""));
            lock (server.Accounts) Assert.Equal(3500, cyril.PlayerChip);
        }

        [Fact]
        public void APlayMoneyPlayerBelowTheStartingChipsReloadsFreeChips()
        {
            var server = fixture.Server;
            var pablo = server.Accounts.ByNameOrEmail("pablo");
            // The play chips are set under the lock before login, so the home lobby shows 2500 at
            // once.
            lock (server.Accounts) pablo.PlayerPlayChip = 2500;
            using var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "pablo");
            phone.Type("txtPassword", "pablo1234");
            phone.Tap("btnLogin");
            // No notification popup is closed here, because the wait expects HomeLobby straight
            // after login.
            WaitFor(phone, s => s.StartsWith("== HomeLobby") && s.Contains("#lblPlayerPlayChip \"2500\""));

            Do(phone, phone.Tap("imgReloadChips"));
            WaitFor(phone, s => s.Contains("#lblPlayerPlayChip \"" + Accounts.StartPlayChips + "\""));
            // The reload sets the play chips to the server's starting amount, and the screen and
            // the account must agree.
            lock (server.Accounts) Assert.Equal(Accounts.StartPlayChips, pablo.PlayerPlayChip);
        }
    }
}
