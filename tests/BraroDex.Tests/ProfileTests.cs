/*
 * Follows fiona across two phone launches. The first sets her avatar and nickname and checks the
 * nickname rules, the profile pages and the My Account page the server serves for her session. She
 * then plays two hands at Texas Free Roll, table 102, and leaves. The second launch checks that
 * the nickname and avatar kept, and that the career and report pages agree with the HandRecords
 * the server kept, which the test reads under the Hands lock. Dealt counts her hands at a table
 * and Street counts the dealt board cards on screen; HandPause is saved and put back in a finally
 * block.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using BraroDex.Phone;
using BraroDex.Server;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class ProfileTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        readonly ProgramFixture fixture;
        TableServer Tables => fixture.Server.TableServer;

        public ProfileTests(ProgramFixture fixture)
        {
            this.fixture = fixture;
            // Fiona starts with 5000 chips; each account is added only once for the whole process.
            if (fixture.Server.Accounts.ByNameOrEmail("fiona") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "fiona", Password = "fiona1234", Email = "fiona@example.com", Mobile = "9876500051", PlayerChip = 5000 });
            // Gwen holds the nickname "Gwendolyn", so fiona's attempt to take it below must be
            // refused.
            if (fixture.Server.Accounts.ByNameOrEmail("gwen") == null)
                fixture.Server.Accounts.Add(new Account { UserName = "gwen", Password = "gwen1234", Email = "gwen@example.com", Mobile = "9876500052", NickName = "Gwendolyn" });
        }

        static void Do(PhoneHost phone, string error) => Assert.True(error == null, error + "\n" + phone.Screen());

        static void WaitFor(PhoneHost phone, Func<string, bool> onScreen) => Assert.True(phone.WaitFor(onScreen, Timeout), phone.Screen());

        /// <summary>
        /// Returns the phone once the home lobby shows; the caller disposes it.
        /// </summary>
        static PhoneHost LogIn()
        {
            var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "fiona");
            phone.Type("txtPassword", "fiona1234");
            phone.Tap("btnLogin");
            WaitFor(phone, s => s.StartsWith("== NotificationBaners"));
            phone.Tap("ImgClosePopup");
            WaitFor(phone, s => s.StartsWith("== HomeLobby"));
            return phone;
        }

        /// <summary>Types a nickname into the pop-up, confirms it and waits for the toast that answers.</summary>
        static void Nickname(PhoneHost phone, string nick, string toast)
        {
            WaitFor(phone, s => s.StartsWith("== ChangeNicknamePopup"));
            Do(phone, phone.Type("UserName", nick));
            Do(phone, phone.Tap("btnConfirm"));
            // The toast text tells which rule answered the nickname.
            WaitFor(phone, s => s.StartsWith("== CustomToast") && s.Contains("#lblMessage \"" + toast + "\""));
        }

        /// <summary>
        /// Counts fiona's hands at one table under the Hands lock, since server threads append to
        /// the list.
        /// </summary>
        int Dealt(int tableId) { lock (Tables.Hands) return Tables.Hands.Count(h => h.TableId == tableId && h.Players.Any(p => p.User == "fiona")); }

        /// <summary>
        /// Counts board cards shown with a d_ image: 0 before the flop, 3 on the flop, 4 on the
        /// turn, 5 on the river.
        /// </summary>
        static int Street(string screen) => Regex.Matches(screen, @"#TableCard[1-5] d_").Count;

        [Fact]
        public void APlayerSetsHerAvatarAndNicknameReadsHerCareerFromHerHandsAndOpensTheProfilePages()
        {
            var fiona = fixture.Server.Accounts.ByNameOrEmail("fiona");
            // The value found is saved so the finally block restores exactly it.
            var handPause = Tables.HandPause;
            Tables.HandPause = TimeSpan.FromSeconds(5);                                    // time to leave the table between two hands
            try
            {
                using (var phone = LogIn())
                {
                    // the nickname opens her profile with her values; an avatar is picked
                    Do(phone, phone.Tap("lblNickName"));
                    WaitFor(phone, s => s.StartsWith("== ProfilePage") && s.Contains("#lblPlayerName \"fiona\"") && s.Contains("#lblPlayerId \"User ID : " + fiona.UserId + "\""));
                    Do(phone, phone.Tap("ImgPlayerAvatar"));
                    WaitFor(phone, s => s.StartsWith("== SetPlayerAvatarPopup"));
                    Do(phone, phone.Pick("DefaultAvatarList", 2));
                    WaitFor(phone, s => s.StartsWith("== ProfilePage") && s.Contains("#ImgPlayerAvatar Avatar3"));
                    // The server writes account fields from its own threads, so they are read
                    // under the Accounts lock.
                    lock (fixture.Server.Accounts) Assert.Equal("Avatar3", fiona.Avatar);

                    // the nickname: too short, another player's, then hers; the changes left drop
                    Do(phone, phone.Tap("lblPlayerName"));
                    // She starts with three nickname changes left.
                    WaitFor(phone, s => s.StartsWith("== ChangeNicknamePopup") && s.Contains("#ChangeTime \"You can change your nickname 3 more times.\""));
                    Nickname(phone, "fio", "The nickname must have at least 6 characters.");
                    Nickname(phone, "Gwendolyn", "This nickname is already taken.");
                    Nickname(phone, "FionaStar", "Your nickname has been changed.");
                    WaitFor(phone, s => s.StartsWith("== ProfilePage") && s.Contains("#lblPlayerName \"FionaStar\""));
                    // The two refused names cost nothing: after the accepted one, the server
                    // counts a single change.
                    lock (fixture.Server.Accounts) Assert.Equal(("FionaStar", 1), (fiona.NickName, fiona.NickNameChanges));
                    Do(phone, phone.Tap("lblPlayerName"));
                    // The pop-up now holds the new nickname and one change fewer.
                    WaitFor(phone, s => s.StartsWith("== ChangeNicknamePopup") && s.Contains("#UserName \"FionaStar\"") && s.Contains("#ChangeTime \"You can change your nickname 2 more times.\""));
                    Do(phone, phone.Tap("ImgClosePopup"));

                    // contact, fair gaming, terms and privacy
                    WaitFor(phone, s => s.StartsWith("== ProfilePage"));
                    Do(phone, phone.Tap("ProfileContact.png"));
                    WaitFor(phone, s => s.StartsWith("== ContactPopup") && s.Contains("#lblContactheader \"Contact\""));
                    Do(phone, phone.Tap("ImgClosePopup"));
                    // Each pair is the button and the page it must load under BaseUrl in the
                    // profile web view.
                    foreach (var (tap, page) in new[] { ("ImgFairGame", "app/fair-gaming.asp"), ("ImgTermsofService", "APP/terms.asp"), ("ImgPrivacyPolicy", "APP/privacy.asp") })
                    {
                        WaitFor(phone, s => s.StartsWith("== ProfilePage"));
                        Do(phone, phone.Tap(tap));
                        WaitFor(phone, s => s.StartsWith("== ProfileWebView") && s.Contains("#Browser " + fixture.Server.BaseUrl + page));
                        Do(phone, phone.Tap("ImgClosePopup"));
                    }

                    // the header shows the nickname; My Account from the menu, whose page the server answers for her sid
                    WaitFor(phone, s => s.StartsWith("== ProfilePage"));
                    Do(phone, phone.Tap("imgCashierBack"));
                    WaitFor(phone, s => s.StartsWith("== HomeLobby") && s.Contains("#lblNickName \"FionaStar\""));
                    Do(phone, phone.Tap("imgMenuOption"));
                    Do(phone, phone.Tap("ImgMyAccount"));
                    string url = null;
                    // The assignment inside the predicate keeps the address of the My Account page
                    // with its sid query; the wait ends only once that address is non-empty.
                    WaitFor(phone, s => s.StartsWith("== ProfileWebView") && (url = Regex.Match(s, @"#Browser (\S*myaccount/setSession2\.asp\?sid=\S+)").Groups[1].Value).Length > 0);
                    using (var http = new HttpClient())
                    {
                        // The test fetches the page itself and blocks on Result; the page must
                        // list both her login name and her nickname.
                        string page = http.GetStringAsync(url).Result;
                        Assert.Contains("<td>fiona</td>", page);
                        Assert.Contains("<td>FionaStar</td>", page);
                    }
                    Do(phone, phone.Tap("ImgClosePopup"));

                    // at a table under her login name with her avatar; a new avatar reaches her seat
                    Do(phone, phone.Tap("btnplayFreeGames"));                                   // Texas Free Roll, play money 0.5/1, table 102, where no other test plays
                    WaitFor(phone, s => s.StartsWith("== NewGameLobby"));
                    Do(phone, phone.Tap("BtnAllGames"));
                    int row = -1;
                    // The row index counts from the first line after the list's header and
                    // item-count lines, the same index Pick uses.
                    WaitFor(phone, s => (row = Array.FindIndex(s.Split('\n').SkipWhile(l => !l.Contains("ListView #GameTableList")).Skip(2).ToArray(), l => l.Contains("] \"Texas Free Roll\""))) >= 0);
                    // Half a second for the list to settle before the row is picked.
                    phone.Wait(500);
                    Do(phone, phone.Pick("GameTableList", row));
                    WaitFor(phone, s => s.StartsWith("== GameTable") && TableTests.Seat(s, 4).Contains("EmptyPosition"));
                    // Baseline of her hands at table 102, so the loop below stops after exactly
                    // two new ones.
                    int before = Dealt(102);
                    Do(phone, phone.Tap("Player4"));
                    WaitFor(phone, s => s.StartsWith("== CreditForm"));
                    Do(phone, phone.Slide("BlindsRangeSlider", 100));                            // the maximum, 100
                    Do(phone, phone.Tap("ImgSeatOnTable"));
                    // At the table she appears under her login name, not her nickname, with the
                    // avatar picked above.
                    WaitFor(phone, s => s.StartsWith("== GameTable") && TableTests.Seat(s, 4).Contains("#txtPlayerName \"fiona\"") && TableTests.Seat(s, 4).Contains("#PlayerAvatar Avatar3"));
                    // IconUser goes back to the lobby while she stays seated, so the avatar can be
                    // changed from the profile tab and the table reopened from tab "0".
                    Do(phone, phone.Tap("IconUser"));
                    WaitFor(phone, s => s.StartsWith("== NewGameLobby"));
                    Do(phone, phone.Tab("4"));
                    Do(phone, phone.Tap("ImgPlayerAvatar"));
                    WaitFor(phone, s => s.StartsWith("== SetPlayerAvatarPopup"));
                    Do(phone, phone.Pick("DefaultAvatarList", 4));
                    Do(phone, phone.Tab("0"));
                    // The active-table list shows the table name cut short.
                    WaitFor(phone, s => s.StartsWith("== ActiveTablePage") && s.Contains("[0] \"Texas Free R\""));
                    Do(phone, phone.Pick("ActiveTableList", 0));
                    // The avatar changed away from the table must reach her seat.
                    WaitFor(phone, s => s.StartsWith("== GameTable") && TableTests.Seat(s, 4).Contains("#PlayerAvatar Avatar5"));

                    // two hands: one folded, one raised before the flop, bet on the flop and checked down; she leaves before a third
                    bool raised = false, bet = false;
                    while (Dealt(102) < before + 2)
                    {
                        // Waits for a fold button, a blind prompt, or the second new hand already
                        // counted.
                        Assert.True(phone.WaitFor(s => s.Contains("Button #btnFold \"Fold\" [tap]") || s.Contains("#btnPostBigBlind") || s.Contains("#btnPostSmallBlind") || Dealt(102) >= before + 2, Timeout), phone.Screen());
                        var screen = phone.Screen();
                        // Blinds are posted whenever asked, in either hand.
                        if (screen.Contains("#btnPostBigBlind") || screen.Contains("#btnPostSmallBlind"))
                            Do(phone, phone.Tap(screen.Contains("#btnPostBigBlind") ? "btnPostBigBlind" : "btnPostSmallBlind"));
                        else if (!screen.Contains("Button #btnFold \"Fold\" [tap]") || Dealt(102) >= before + 2) { }
                        else if (Dealt(102) == before)
                        {
                            // While no new hand is counted she is in the first one, and folds it.
                            Do(phone, phone.Tap("btnFold"));
                            if (phone.Screen().StartsWith("== FoldCheckPopup")) Do(phone, phone.Tap("\"Fold\""));
                        }
                        else if (Street(screen) == 0 && !raised || Street(screen) == 3 && !bet)
                        {
                            // In the second hand she raises once before the flop and bets once on
                            // the flop, after moving betbar to 1; any other turn is a check when
                            // offered, else a call.
                            if (Street(screen) == 0) raised = true; else bet = true;
                            Do(phone, phone.Slide("betbar", 1));
                            Do(phone, phone.Tap(phone.Screen().Contains("#btnRaiseA") ? "btnRaiseA" : "btnBetA"));
                        }
                        else Do(phone, phone.Tap(screen.Contains("#btnCheck") ? "btnCheck" : "btnCall"));
                        // Lets the app redraw before the next read, so a button already tapped is
                        // not tapped again.
                        phone.Wait(300);
                    }
                    TableTests.Leave(phone);
                    // The table counts as empty only when its seat list in the server's Lobby has
                    // no entry, which is read under the Lobby lock.
                    Assert.True(SpinWait.SpinUntil(() => { lock (fixture.Server.Lobby) return fixture.Server.Lobby.Tables.First(t => t.Id == 102).Seats.Count == 0; }, Timeout), "the house player left too");
                    Do(phone, phone.Tab("2"));                                                  // the lobby back to real money, as the other tests find it
                    Do(phone, phone.Tap("btnbrarodex"));
                    WaitFor(phone, s => s.StartsWith("== NewGameLobby"));
                    Do(phone, phone.Tap("BtnAllGames"));
                    WaitFor(phone, s => s.Contains("] \"Texas Starter\""));
                }

                HandRecord[] hands;
                lock (Tables.Hands) hands = Tables.Hands.Where(h => h.Players.Any(p => p.User == "fiona")).ToArray();
                // Exactly two hands on any table carry fiona, so hands[0] is the folded one and
                // hands[1] the raised one.
                Assert.Equal(2, hands.Length);
                Assert.Contains(hands[0].Actions, a => a.User == "fiona" && a.Verb == "FOLD" && a.Street == "PREFLOP");
                Assert.Contains(hands[1].Actions, a => a.User == "fiona" && a.Verb == "RAISE" && a.Street == "PREFLOP");
                Assert.Contains(hands[1].Actions, a => a.User == "fiona" && a.Verb == "BET" && a.Street == "FLOP");
                // She played to the end only in the second hand, so the won value is 100% or 0%
                // depending on whether she won it.
                string won = hands[1].Winners.Any(w => w.User == "fiona") ? "100%" : "0%";
                // Net is summed over both hands as EndChips minus StartChips and formatted like
                // the report, with no decimals in the current culture; for example -1 and +5 give
                // "4".
                string net = hands.Sum(h => h.Players.Single(p => p.User == "fiona").EndChips - h.Players.Single(p => p.User == "fiona").StartChips).ToString("n0", CultureInfo.CurrentCulture);

                // after a restart she logs in under her login name: her nickname and avatar stay, and her career shows her two hands
                using (var phone = LogIn())
                {
                    // The second launch logs in under her login name, yet the header shows the
                    // nickname kept from before.
                    WaitFor(phone, s => s.Contains("#lblNickName \"FionaStar\""));
                    Do(phone, phone.Tab("4"));
                    WaitFor(phone, s => s.StartsWith("== ProfilePage") && s.Contains("#ImgPlayerAvatar Avatar5") && s.Contains("#lblPlayerName \"FionaStar\""));
                    Do(phone, phone.Tap("ProfileStats"));
                    // Only text3 depends on the hand's outcome; the other values are fixed by her
                    // one fold and one hand played to the end.
                    WaitFor(phone, s => s.StartsWith("== Career") && s.Contains("#zero_count \"50%\"") && s.Contains("#zero_count_one \"50%\"") && s.Contains("#zero \"100%\"")
                        && s.Contains("#text3 \"" + won + "\"") && s.Contains("#text4 \"0%\"") && s.Contains("#text6 \"100%\""));
                    Do(phone, phone.Tap("lblReportTab"));
                    // Row 0 needs some first column, then the first hand's number, "2" and the net
                    // total; Regex.Escape is needed because the culture's number format may
                    // contain characters such as '.'.
                    WaitFor(phone, s => s.Contains("#ReportGrid") && Regex.IsMatch(s, "\\[0\\] \"[^\"]+\" \"" + hands[0].HandNo + "\" \"2\" \"" + Regex.Escape(net) + "\""));
                    Do(phone, phone.Tap("lblWeek"));
                    WaitFor(phone, s => s.Contains("#FrmWeekTab") && s.Contains("\"" + hands[0].HandNo + "\" \"2\""));
                    Do(phone, phone.Tap("ImgCareerMenu"));
                    Do(phone, phone.Tap("\"Omaha\""));                                          // no Omaha hands
                    // \s+ spans the line break and indent between the list name and its count.
                    WaitFor(phone, s => s.Contains("#lblCareerHeader \"Omaha\"") && Regex.IsMatch(s, @"#LobbyGameHandList\s+0 items"));
                    Do(phone, phone.Tap("ImgCareerNotice"));
                    WaitFor(phone, s => s.StartsWith("== CareerNotice"));
                    Do(phone, phone.Tap("ImgClosePopup"));
                    Do(phone, phone.Back());                                                    // the device back leaves the career, and the profile tab has no back
                    WaitFor(phone, s => s.StartsWith("== ProfilePage") && !s.Contains("#imgCashierBack"));
                }
            }
            finally { Tables.HandPause = handPause; }
        }
    }
}
