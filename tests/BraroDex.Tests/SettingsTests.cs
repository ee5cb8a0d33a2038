/*
 * Checks the phone's settings pages and feedback. Each settings page saves what is chosen, and the
 * choices come back when the app is launched again. The password and bound email change on the
 * server, and the buy-in form follows the sit-limit setting. A restart is a new PhoneHost launch
 * reading the same settings file, named by the BRARODEX_SETTINGS_FILE variable; tests that need
 * defaults point it at a new temporary file and restore the old value in a finally. Results are
 * read from the screen dump, from the static SettingsImplementationChanges values and the app
 * culture, and from the server's accounts and feedback lists.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BraroDex.Phone;
using BraroDex.Server;
using BraroDex.UtilityClasses;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class SettingsTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        readonly ProgramFixture fixture;

        public SettingsTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            // Four accounts with 1000 chips each and the password name plus "123"; the null check
            // keeps repeated test instances from adding them twice to the shared server.
            foreach (var (name, mobile) in new[] { ("sally", "9876500061"), ("freda", "9876500062"), ("theo", "9876500063"), ("simon", "9876500064") })
                if (fixture.Server.Accounts.ByNameOrEmail(name) == null)
                    fixture.Server.Accounts.Add(new Account { UserName = name, Password = name + "123", Email = name + "@example.com", Mobile = mobile, PlayerChip = 1000 });
        }

        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        static void WaitFor(PhoneHost phone, Func<string, bool> onScreen) => Assert.True(phone.WaitFor(onScreen, Timeout), phone.Screen());

        /// <summary>
        /// Types and taps without checking each error; the waits for the banner and then the home
        /// lobby fail if login did not work.
        /// </summary>
        static PhoneHost LogIn(string user, string password)
        {
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", user);
            phone.Type("txtPassword", password);
            phone.Tap("btnLogin");
            WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
            phone.Tap("ImgClosePopup");
            WaitFor(phone, s => s.StartsWith("== HomeLobby"));
            return phone;
        }

        /// <summary>From the menu: the settings list, then its item.</summary>
        static void Open(PhoneHost phone, int item, string page)
        {
            // Save leaves the phone on the settings list, so a following Open skips the menu and
            // picks the next item at once.
            if (!phone.Screen().StartsWith("== SettingPopup"))
            {
                Do(phone, phone.Tap("imgMenuOption"));
                Do(phone, phone.Tap("\"Settings\""));
                WaitFor(phone, s => s.StartsWith("== SettingPopup"));
            }
            // Items are picked by position: 0 general, 1 sound, 2 theme, 3 game, 4 chat, 5
            // language, 6 password, 7 bind email, as the pages awaited in the tests show.
            Do(phone, phone.Pick("SettingsMenu", item));
            WaitFor(phone, s => s.StartsWith("== " + page));
        }

        /// <summary>Tap, see the toast, and be back on the settings list when it has gone.</summary>
        static void Save(PhoneHost phone, string button, string toast)
        {
            Do(phone, phone.Tap(button));
            WaitFor(phone, s => s.Contains("#lblMessage \"" + toast + "\""));
            // The toast is seen first; the second wait needs the settings list back on screen.
            WaitFor(phone, s => s.StartsWith("== SettingPopup"));
        }

        [Fact]
        public void APlayerChangesEachSettingFindsThemAfterARestartChangesHerPasswordAndBindsHerEmail()
        {
            var server = fixture.Server;
            string settingsFile = Environment.GetEnvironmentVariable("BRARODEX_SETTINGS_FILE");
            // A new settings file keeps this test's choices apart from the file other tests use,
            // and the old path is put back in the finally.
            Environment.SetEnvironmentVariable("BRARODEX_SETTINGS_FILE", Path.Combine(Path.GetTempPath(), "brarodex-test-" + Guid.NewGuid().ToString("N") + ".json"));
            try
            {
                // Not held by a using: this phone is disposed by hand once the language change
                // closes the app, and the variable then takes the next launch.
                var phone = LogIn("sally", "sally123");
                Open(phone, 0, "GeneralSettingPopupPage");
                Do(phone, phone.Tap("DisableBtn"));
                Do(phone, phone.Tap("BinvitationBtn"));
                Save(phone, "lblSaveButton", "Genral setting save");
                Open(phone, 1, "SoundSettingPopupPage");
                Do(phone, phone.Pick("SoundList", 0));
                Do(phone, phone.Pick("SoundList", 3));
                Save(phone, "lblSaveButton", "Sound setting saved");
                Open(phone, 2, "ThemeSettingPopupPage");                                           // the table and the card back
                Do(phone, phone.Pick("TableItemList", 2));
                Do(phone, phone.Pick("BackCardItemList", 0));
                Save(phone, "lblSaveButton", "Theame save");
                Open(phone, 3, "GameSettingPopupPage");
                Do(phone, phone.Tap("SWMaxLBtn"));
                Do(phone, phone.Tap("AllInBtn"));
                Do(phone, phone.Tap("PreFlopBtn1"));
                Do(phone, phone.Tap("\"Min\""));
                Do(phone, phone.Tap("PostFlopBtn2"));
                Do(phone, phone.Tap("\"1/2 Pot\""));
                Do(phone, phone.Slide("BigBlind2Slider", 7));
                Do(phone, phone.Slide("PostFlop4Slider", 80));
                Save(phone, "\"Save button\"", "Game setting save");
                Open(phone, 4, "ChatSettingPopup");
                Do(phone, phone.Tap("DealerChatPicker"));
                Do(phone, phone.Pick("ColorItemList", 3));
                Do(phone, phone.Tap("FontSizePicker"));
                Do(phone, phone.Tap("\"Large\""));
                Do(phone, phone.Tap("Uncheck"));
                Save(phone, "lblSaveButton", "Chat setting save");
                Open(phone, 5, "LanguagePopup");
                Do(phone, phone.Tap("HindiBtn"));
                Do(phone, phone.Tap("lblSaveButton"));
                WaitFor(phone, s => s.StartsWith("== ConfirmLanguageSetting"));
                Do(phone, phone.Tap("ImgYes"));                                                    // logs out and closes the app
                // Once the app has shut, the screen dump reads "(app closed)".
                WaitFor(phone, s => s.StartsWith("== (app closed)"));
                phone.Dispose();

                phone = LogIn("sally", "sally123");                                                  // the next start
                // The next launch must have read the saved choices: the culture is "hi", and the
                // sound flags follow the two picks made before.
                Assert.Equal("hi", BraroDex.App.MultiLangCultureInfo.Name);
                Assert.True(SettingsImplementationChanges.IsTurnEnd && SettingsImplementationChanges.IsChipMove && !SettingsImplementationChanges.IsCardShuffle);
                Open(phone, 2, "ThemeSettingPopupPage");                                           // now the face cards (the deck the app starts with): the table and back stay
                Do(phone, phone.Pick("FaceCardItemList", 1));
                Save(phone, "lblSaveButton", "Theame save");
                // Positions map to names one higher: table 2 gives GameTable3, face card 1 gives
                // facecards2, back card 0 gives backcard1; picking a face card must not undo the
                // earlier table and back choices.
                Assert.Equal(("GameTable3", "facecards2", "backcard1"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME));
                Open(phone, 0, "GeneralSettingPopupPage");
                // CheckBox2 marks a ticked box; all three general boxes are expected ticked after
                // the restart, EnableSponsorBtn included though it was not tapped.
                Assert.Contains("#DisableBtn1 CheckBox2 [tap]\n", phone.Screen());
                Assert.Contains("#BinvitationBtn1 CheckBox2 [tap]\n", phone.Screen());
                Assert.Contains("#EnableSponsorBtn1 CheckBox2 [tap]\n", phone.Screen());
                Do(phone, phone.Back());
                Open(phone, 3, "GameSettingPopupPage");
                string game = phone.Screen();
                // Each slider is checked both by its own value and by the label showing the same
                // number, for 7 and for 80.
                foreach (var shown in new[] { "#SWMaxLBtn1 CheckBox2\n", "#AllInBtn1 CheckBox2\n", "#PreFlopBtn1 \"Min\"", "#PostFlopBtn2 \"1/2 Pot\"", "#BigBlind2Slider 7\n", "#lbelBigBlind2 \"7\"", "#PostFlop4Slider 80\n", "#lbelPostFlop4 \"80\"" })
                    Assert.Contains(shown, game);
                Do(phone, phone.Back());
                Open(phone, 4, "ChatSettingPopup");
                Assert.Contains("Label \"Large\" [tap]\n", phone.Screen());
                Assert.Contains("#Check CheckBox2 [tap]\n", phone.Screen());
                // Colour pick 3 and the Large font must be stored as "#FF6347" and "18".
                Assert.Equal(("#FF6347", "18"), (SettingsImplementationChanges.DColor, SettingsImplementationChanges.ChatFontSize));
                Do(phone, phone.Tap("\"IconReset\""));                                                  // reset: the small font, its size too
                WaitFor(phone, s => s.Contains("#lblMessage \"Chat setting reset\""));
                WaitFor(phone, s => s.StartsWith("== ChatSettingPopup"));
                // Reset must bring back both the Small label and its size, 12.
                Assert.Equal(("Small", "12"), (SettingsImplementationChanges.ChatFontSizeText, SettingsImplementationChanges.ChatFontSize));
                Do(phone, phone.Back());
                Open(phone, 5, "LanguagePopup");
                Assert.Contains("#HindiBtn1 RadioBtn2 [tap]\n", phone.Screen());
                Do(phone, phone.Back());

                Open(phone, 6, "Changepassword");
                // A wrong old password is refused and the page stays; only the old password is
                // then retyped, so the new and confirm fields must keep their text.
                Do(phone, phone.Type("txtOldPassword", "sally999"));
                Do(phone, phone.Type("txtNewPassword", "sally456"));
                Do(phone, phone.Type("txtConfirmPassword", "sally456"));
                Do(phone, phone.Tap("btnSubmit"));
                WaitFor(phone, s => s.Contains("#lblMessage \"The old password is wrong.\""));
                WaitFor(phone, s => s.StartsWith("== Changepassword"));
                Do(phone, phone.Type("txtOldPassword", "sally123"));
                Do(phone, phone.Tap("btnSubmit"));
                WaitFor(phone, s => s.Contains("#lblMessage \"Your password has been changed.\""));
                WaitFor(phone, s => s.StartsWith("== SettingPopup"));

                Open(phone, 7, "BindMailBox");
                Do(phone, phone.Type("EmailAddress", "sally@example.org"));
                Do(phone, phone.Tap("Btn_SendEmailOTP"));
                WaitFor(phone, s => s.StartsWith("== BindMailBox"));
                // The bind code goes to the new address and is read back from the server's record;
                // a null here means nothing was sent.
                string code = server.Accounts.LastSentTo("sally@example.org");
                Assert.NotNull(code);
                Do(phone, phone.Type("EmailOTP", code));
                Do(phone, phone.Tap("lblSaveButton"));
                WaitFor(phone, s => s.Contains("#lblMessage \"Email verified\""));
                var sally = server.Accounts.ByName("sally");
                // The account's email must be replaced by the bound address; the current email is
                // the failure message.
                Assert.True(sally.IsEmailVerified && sally.Email == "sally@example.org", sally.Email);
                phone.Dispose();

                // A fresh launch shows that the server, and not only the phone, holds the new
                // password.
                using var next = PhoneHost.Launch();                                                 // the old password is refused, the new one logs in
                next.Type("txtUserName", "sally");
                next.Type("txtPassword", "sally123");
                next.Tap("btnLogin");
                WaitFor(next, s => s.Contains("Invalid login"));
                WaitFor(next, s => s.StartsWith("== LoginPage"));
                Do(next, next.Type("txtPassword", "sally456"));
                Do(next, next.Tap("btnLogin"));
                WaitFor(next, s => s.StartsWith("== NotificationBaners"));
            }
            finally { Environment.SetEnvironmentVariable("BRARODEX_SETTINGS_FILE", settingsFile); }
        }

        /// <summary>Runs the steps with a settings file of their own, as a new phone would have.</summary>
        static void WithOwnSettings(Action steps)
        {
            // If the variable was unset, restoring null removes it again.
            string settingsFile = Environment.GetEnvironmentVariable("BRARODEX_SETTINGS_FILE");
            Environment.SetEnvironmentVariable("BRARODEX_SETTINGS_FILE", Path.Combine(Path.GetTempPath(), "brarodex-test-" + Guid.NewGuid().ToString("N") + ".json"));
            try { steps(); }
            finally { Environment.SetEnvironmentVariable("BRARODEX_SETTINGS_FILE", settingsFile); }
        }

        [Fact]
        public void TheThemePageShowsEachTableAndCardWithTheChosenOneTickedAndTheTickMovesAndIsKeptAfterARestart()
        {
            // True when every given row carries the selection mark and the mark appears exactly as
            // many times as rows were given, which means no other row is ticked.
            static bool Ticked(string s, params string[] rows) =>
                rows.All(r => s.Contains(r + " SelectedTableTheme\n")) && Regex.Matches(s, "SelectedTableTheme").Count == rows.Length;
            WithOwnSettings(() =>
            {
                using (var phone = LogIn("theo", "theo123"))
                {
                    Open(phone, 2, "ThemeSettingPopupPage");                                       // what the app starts with
                    // The defaults tick the first table, the first face deck and the third card
                    // back; the second table row is shown without a tick.
                    WaitFor(phone, s => s.Contains("[1] \"Lbltable 2\" GameTable2\n") && Ticked(s, "[0] \"Lbltable 1\" GameTable1", "[0] facecards1", "[2] backcard3"));
                    Do(phone, phone.Pick("TableItemList", 3));
                    Do(phone, phone.Pick("FaceCardItemList", 2));
                    Do(phone, phone.Pick("BackCardItemList", 1));
                    // The tick moves as soon as an item is picked, before any save: positions 3, 2
                    // and 1 give GameTable4, facecards3 and backcard2.
                    Assert.True(Ticked(phone.Screen(), "[3] \"Lbltable 4\" GameTable4", "[2] facecards3", "[1] backcard2"), phone.Screen());
                    Save(phone, "lblSaveButton", "Theame save");
                }
                // A second launch with the same settings file must show the saved ticks.
                using (var next = LogIn("theo", "theo123"))                                         // the next start
                {
                    Open(next, 2, "ThemeSettingPopupPage");
                    WaitFor(next, s => Ticked(s, "[3] \"Lbltable 4\" GameTable4", "[2] facecards3", "[1] backcard2"));
                }
            });
        }

        [Fact]
        public void WithSitMaxLimitSavedTheBuyInFormOpensAtTheMostThePlayerMayTakeAndWithSitMinLimitAtTheMinimum()
        {
            WithOwnSettings(() =>
            {
                using var phone = LogIn("simon", "simon123");                                      // 1000 chips, at Texas Starter (40/200)
                // SWMaxLBtn must open the buy-in slider at 200, the table maximum and within the
                // 1000 chips; SWMLBtn must open it at 40, the minimum.
                foreach (var (choice, amount) in new[] { ("SWMaxLBtn", "200"), ("SWMLBtn", "40") })
                {
                    Open(phone, 3, "GameSettingPopupPage");
                    Do(phone, phone.Tap(choice));
                    Save(phone, "\"Save button\"", "Game setting save");
                    // Back from the settings list leads to the home lobby, where the table is
                    // opened from.
                    Do(phone, phone.Back());
                    WaitFor(phone, s => s.StartsWith("== HomeLobby"));
                    TableTests.OpenLobbyTable(phone, "Texas Starter");
                    WaitFor(phone, s => s.StartsWith("== GameTable") && TableTests.Seat(s, 2).Contains("EmptyPosition"));
                    Do(phone, phone.Tap("Player2"));
                    WaitFor(phone, s => s.StartsWith("== CreditForm") && s.Contains("#lblCurrentSlidervalue \"" + amount + "\""));
                    // The form is closed without sitting, so no chips move, and the table is left
                    // before the next choice.
                    Do(phone, phone.Back());
                    WaitFor(phone, s => s.StartsWith("== GameTable"));
                    TableTests.Leave(phone);
                    while (!phone.Screen().StartsWith("== HomeLobby")) Do(phone, phone.Back());
                }
            });
        }

        [Fact]
        public void APlayerSendsFeedbackSeesItInHerListAndReadsTheReply()
        {
            var server = fixture.Server;
            using var phone = LogIn("freda", "freda123");
            Do(phone, phone.Tap("imgMenuOption"));
            Do(phone, phone.Tap("\"Feedback\""));
            WaitFor(phone, s => s.StartsWith("== SendFeedback"));
            // Sending with nothing written is refused, and the page stays open.
            Do(phone, phone.Tap("btnSend"));                                                         // nothing written: refused
            WaitFor(phone, s => s.Contains("#lblMessage \"Please write your feedback.\""));
            WaitFor(phone, s => s.StartsWith("== SendFeedback"));
            // Type item 2 must be stored as "Bug" on the server.
            Do(phone, phone.Pick("FeedbackTypePicker", 2));
            Do(phone, phone.Type("txtFeedbackMessage", "The lobby list flickers"));
            Do(phone, phone.Tap("btnSend"));
            WaitFor(phone, s => s.Contains("#lblMessage \"Thank you, your feedback has been sent.\""));
            WaitFor(phone, s => s.StartsWith("== HomeLobby"));
            // The server's feedback list is read while holding its lock.
            lock (server.Feedback) Assert.Contains(server.Feedback, f => f.User == "freda" && f.Type == "Bug" && f.Text == "The lobby list flickers");

            // Opens the record list, which must hold exactly one item, the one just sent, and then
            // its detail; the message is passed with its quotes as it appears in the dump.
            void ReadFirst(string message)
            {
                Do(phone, phone.Tap("imgMenuOption"));
                Do(phone, phone.Tap("\"Feedback\""));
                WaitFor(phone, s => s.StartsWith("== SendFeedback"));
                Do(phone, phone.Tap("btnRecords"));
                WaitFor(phone, s => s.StartsWith("== FeedbackRecordList") && s.Contains("1 item\n") && s.Contains("[0] \"freda\" \"Bug\""));
                Do(phone, phone.Pick("FeedBackListView", 0));
                WaitFor(phone, s => s.StartsWith("== DetailedFeedbackMessage") && s.Contains("#lblTourneyPopupHeader \"Bug\"") && s.Contains("Label " + message + "\n"));
                while (!phone.Screen().StartsWith("== HomeLobby")) Do(phone, phone.Back());
            }
            ReadFirst("\"The lobby list flickers\"");
            Assert.True(server.ReplyFeedback("freda", "Fixed in the next version, thanks!"));
            // The reply shows under the message after a line break, which the screen dump writes
            // as a backslash and n inside the quoted label.
            ReadFirst("\"The lobby list flickers\\nReply: Fixed in the next version, thanks!\"");
        }
    }
}
