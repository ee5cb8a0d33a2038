/*
 * Drives the phone app end to end against the shared fixture's loopback server. The tests cover
 * registering with emailed and texted codes, refused registrations, and resetting a forgotten
 * password. Each test launches its own phone, acts through control names, and judges the result
 * from the screen dump and from the server's account store. `LastSentTo` on that store gives back
 * the last code or password sent to an address, number or user name. The helpers turn a returned
 * error string or a failed wait into an assertion failure that carries the screen.
 */
using System;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    /// <summary>
    /// Every test here shares the one fixture server, and xUnit runs the tests of a collection one
    /// after another, so two tests never change the accounts or environment variables at once.
    /// </summary>
    [Collection("Program")]
    public class RegisterTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        readonly ProgramFixture fixture;

        public RegisterTests(ProgramFixture fixture) => this.fixture = fixture;

        /// <summary>
        /// Phone actions return null on success and an error text otherwise; the screen is appended
        /// so the cause can be read from the test output.
        /// </summary>
        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        /// <summary>
        /// Screen dumps begin with "== " and the page name, so a prefix match tells which page is
        /// showing; the wait gives up after ten seconds.
        /// </summary>
        static void WaitForPage(PhoneHost phone, string page) => Assert.True(phone.WaitFor(s => s.StartsWith("== " + page), Timeout), phone.Screen());

        /// <summary>
        /// Labels appear on screen in double quotes, so quoting makes the whole message match, not
        /// a text that only contains it.
        /// </summary>
        static void WaitForMessage(PhoneHost phone, string message) => Assert.True(phone.WaitFor(s => s.Contains("\"" + message + "\""), Timeout), phone.Screen());

        /// <summary>
        /// Goes from the login page to the register page and fills the name, password, alias and
        /// email fields; the mobile number and the final taps are left to Register so each test can
        /// choose them.
        /// </summary>
        static PhoneHost OpenRegisterPage(string userName, string password, string alias, string email)
        {
            var phone = PhoneHost.Launch();
            Do(phone, phone.Tap("lblRegister"));
            WaitForPage(phone, "RegisterPage");
            Do(phone, phone.Type("Email", userName));
            Do(phone, phone.Type("txt_Password", password));
            Do(phone, phone.Type("RAlis", alias));
            Do(phone, phone.Type("EmailAddress", email));
            return phone;
        }

        /// <summary>
        /// With accept false the policy box stays unticked. With confirmEmail true the register tap
        /// must lead to the email confirmation panel, which is answered yes.
        /// </summary>
        static void Register(PhoneHost phone, string mobile, bool accept, bool confirmEmail)
        {
            Do(phone, phone.Type("MobileNo", mobile));
            if (accept)
                Do(phone, phone.Tap("AcceptBtn"));
            Do(phone, phone.Tap("Btn_RegisterUser"));
            if (confirmEmail)
            {
                WaitForPage(phone, "AcceptRejectPanel");
                Do(phone, phone.Tap("ImgYes"));
            }
        }

        /// <summary>
        /// Login only counts as done when the home lobby shows the nickname label with this same
        /// user name, after the banner popup is closed.
        /// </summary>
        static void LogInAndSeeHome(PhoneHost phone, string userName, string password)
        {
            Do(phone, phone.Type("txtUserName", userName));
            Do(phone, phone.Type("txtPassword", password));
            Do(phone, phone.Tap("btnLogin"));
            WaitForPage(phone, "NotificationBaners");
            Do(phone, phone.Tap("ImgClosePopup"));
            Assert.True(phone.WaitFor(s => s.StartsWith("== HomeLobby") && s.Contains("#lblNickName \"" + userName + "\""), Timeout), phone.Screen());
        }

        [Fact]
        public void ANewPlayerVerifiesTheEmailAndMobileCodesRegistersAndLogsInWithTheNewAccount()
        {
            using var phone = OpenRegisterPage("carol1", "carol123", "car", "carol1@example.com");
            Assert.True(phone.WaitFor(s => s.Contains("#CountryPicker \"India\""), Timeout), phone.Screen());
            Do(phone, phone.Tap("Btn_SendEmailOTP"));
            WaitForMessage(phone, "Otp send to email");
            WaitForPage(phone, "RegisterPage");
            // The code is read back from the server's record of what it sent to this address, so
            // no mail box is needed.
            Do(phone, phone.Type("EmailOTP", fixture.Server.Accounts.LastSentTo("carol1@example.com")));
            Do(phone, phone.Tap("Btn_VerifyEmailOTP"));
            WaitForMessage(phone, "Email verified");
            WaitForPage(phone, "RegisterPage");

            Do(phone, phone.Type("MobileNo", "9876500001"));
            Do(phone, phone.Tap("Btn_SendMobileOTP"));
            WaitForMessage(phone, "Otp send to mobileno");
            WaitForPage(phone, "RegisterPage");
            Do(phone, phone.Type("MobileOTP", fixture.Server.Accounts.LastSentTo("9876500001")));
            Do(phone, phone.Tap("Btn_VerifyMobileOTP"));
            WaitForMessage(phone, "Mobile no verified");
            WaitForPage(phone, "RegisterPage");

            Register(phone, "9876500001", accept: true, confirmEmail: true);
            WaitForMessage(phone, "Registration successfull");
            WaitForPage(phone, "LoginPage");
            Assert.True(fixture.Server.Accounts.ByName("carol1").IsEmailVerified);

            LogInAndSeeHome(phone, "carol1", "carol123");
        }

        [Fact]
        public void AMobileNumberOfElevenDigitsThatTakesACodeIsVerifiedWithIt()
        {
            using var phone = OpenRegisterPage("dave01", "dave123", "dav", "dave01@example.com");
            Do(phone, phone.Type("MobileNo", "98765000011"));
            Do(phone, phone.Tap("Btn_SendMobileOTP"));
            WaitForMessage(phone, "Otp send to mobileno");
            WaitForPage(phone, "RegisterPage");
            Do(phone, phone.Type("MobileOTP", fixture.Server.Accounts.LastSentTo("98765000011")));
            Do(phone, phone.Tap("Btn_VerifyMobileOTP"));
            WaitForMessage(phone, "Mobile no verified");
        }

        [Theory]
        [InlineData("alice", "erin@example.com", false, "Read privercy policy")]
        [InlineData("alice", "erin@example.com", true, "User name alredy exits")]
        [InlineData("erin01", "bob@example.com", true, "Email already exits")]
        [InlineData("erin01", "erin@@example", true, "Invalid email")]
        public void ARefusedRegistrationShowsTheMessageAndStaysOnTheRegisterPage(string userName, string email, bool accept, string message)
        {
            using var phone = OpenRegisterPage(userName, "erin123", "eri", email);
            // All rows share one mobile number, so the final check that no account holds it shows
            // that no refusal created an account; the invalid-email row does not wait for the
            // confirm panel.
            Register(phone, "9876500002", accept, confirmEmail: message != "Invalid email");
            WaitForMessage(phone, message);
            WaitForPage(phone, "RegisterPage");
            Assert.Null(fixture.Server.Accounts.ByMobile("9876500002"));
        }

        /// <summary>
        /// Opens forgot password from the login page and asks for a code for the email; waiting for
        /// the answer is left to the caller.
        /// </summary>
        static PhoneHost SendVerificationCode(string email)
        {
            var phone = PhoneHost.Launch();
            Do(phone, phone.Tap("lblForgotPassword"));
            WaitForPage(phone, "NewForgotPassword");
            Do(phone, phone.Type("txtEmailId", email));
            Do(phone, phone.Tap("btnSendVerificationCode"));
            return phone;
        }

        static void CheckCode(PhoneHost phone, string code)
        {
            WaitForPage(phone, "NewForgotPassword");
            Do(phone, phone.Type("txtVerificationCode", code));
            Do(phone, phone.Tap("btnCheckVerificationCode"));
        }

        [Fact]
        public void APlayerResetsAForgottenPasswordWithTheMailedCodeAndLogsInWithTheNewOne()
        {
            fixture.Server.Accounts.Add(new Account { UserName = "doreen", Password = "doreen123", Email = "doreen@example.com", Mobile = "9876500003", Alias = "DOR" });
            using var phone = SendVerificationCode("doreen@example.com");
            WaitForMessage(phone, "If email exits");
            CheckCode(phone, fixture.Server.Accounts.LastSentTo("doreen@example.com"));
            // A right code must swap the verification box for the reset box; both parts must hold
            // on the same screen.
            Assert.True(phone.WaitFor(s => s.Contains("#ResetPasswordBox") && !s.Contains("#VerificationCodeBox"), Timeout), phone.Screen());

            Do(phone, phone.Type("txtUserName", "doreen"));
            Do(phone, phone.Tap("btnUpdatePassword"));
            WaitForMessage(phone, "Reset link send to email");
            WaitForPage(phone, "LoginPage");

            // The new password is recorded under the user name rather than the email, and must
            // differ from the old one before it is used to log in.
            string newPassword = fixture.Server.Accounts.LastSentTo("doreen");
            Assert.NotEqual("doreen123", newPassword);
            LogInAndSeeHome(phone, "doreen", newPassword);
        }

        [Theory]
        [InlineData("alice@@example", false, "Invalid email")]
        [InlineData("alice@example.com", true, "Invalid varificaton code")]
        public void AnInvalidEmailOrAWrongCodeIsRefusedOnTheForgotPasswordPage(string email, bool checkWrongCode, string message)
        {
            using var phone = SendVerificationCode(email);
            if (checkWrongCode)
            {
                WaitForMessage(phone, "If email exits");
                string code = fixture.Server.Accounts.LastSentTo(email);
                // Adds one to the sent six-digit code, wrapping at a million and padding to six
                // digits, so the code stays well formed but differs: "012345" gives "012346", and
                // "999999" gives 1000000 % 1000000 = 0, written "000000".
                CheckCode(phone, ((int.Parse(code) + 1) % 1000000).ToString("000000"));
            }
            WaitForMessage(phone, message);
            Assert.True(phone.WaitFor(s => s.StartsWith("== NewForgotPassword") && !s.Contains("#ResetPasswordBox"), Timeout), phone.Screen());
        }
    }
}
