/*
 * Launches the phone app without logging in and checks that its first screen is the login page,
 * with the user name, password, remember-me, login, forgot-password and register controls on it.
 */
using BraroDex.Phone;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class StartTests
    {
        [Fact]
        public void TheProgramStartsOnTheLoginPage()
        {
            using var phone = PhoneHost.Launch();
            string screen = phone.Screen();

            Assert.StartsWith("== LoginPage", screen);
            Assert.Contains("#txtUserName", screen);
            Assert.Contains("#txtPassword", screen);
            Assert.Contains("#chkRememberMe", screen);
            Assert.Contains("#btnLogin", screen);
            Assert.Contains("#lblForgotPassword", screen);
            Assert.Contains("#lblRegister", screen);
        }
    }
}
