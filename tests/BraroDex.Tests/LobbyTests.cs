/*
 * Checks the lobby tab's table list after alice logs in: every table, then the Texas games tab,
 * then filters added on top of it, then Clear. The filters add up: the limit choice narrows the
 * Texas tables to one, and the private-table choice then leaves none. Tables parses the screen
 * dump into row names, and Shows polls until they equal the expected names in the same order.
 */
using System;
using System.Linq;
using BraroDex.Phone;
using Xunit;

namespace BraroDex.Tests
{
    [Collection("Program")]
    public class LobbyTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>The table names the lobby list shows, in order (its rows start with the quoted name).</summary>
        static string[] Tables(string screen)
        {
            // Rows are the lines after the ListView line and the item-count line below it, as long
            // as they start with "[" once trimmed; each name is the text between the first pair of
            // quotes, so a row "[0] \"Texas Starter\" ..." gives "Texas Starter".
            var lines = screen.Split('\n');
            int list = Array.FindIndex(lines, l => l.Contains("ListView #GameTableList"));
            // Null means no table list on screen yet, which Shows treats as not matching.
            if (list < 0) return null;
            return lines.Skip(list + 2).TakeWhile(l => l.TrimStart().StartsWith("["))
                .Select(l => l.Substring(l.IndexOf('"') + 1).Split('"')[0]).ToArray();
        }

        /// <summary>
        /// SequenceEqual checks order as well as content, and == true turns a null list into false;
        /// with no names given, the list must be empty.
        /// </summary>
        static bool Shows(PhoneHost phone, params string[] tables) =>
            phone.WaitFor(s => Tables(s)?.SequenceEqual(tables) == true, Timeout);

        [Fact]
        public void TheLobbyTabListsTheTablesAndTheGameTabsAndFiltersNarrowThem()
        {
            using var phone = PhoneHost.Launch();
            phone.Type("txtUserName", "alice");
            phone.Type("txtPassword", "alice123");
            phone.Tap("btnLogin");
            Assert.True(phone.WaitFor(s => s.StartsWith("== NotificationBaners"), Timeout), phone.Screen());
            phone.Tap("ImgClosePopup");

            phone.Tab("1");
            Assert.True(Shows(phone, "Texas Starter", "Texas High Roller", "Heads Up Duel", "Omaha Classic", "Hi-Lo Split",
                "Texas Twice", "Five Card Omaha", "Six Card Omaha", "Cobra Cash"), phone.Screen());

            phone.Tap("BtnTexasGames");
            Assert.True(Shows(phone, "Texas Starter", "Texas High Roller", "Heads Up Duel", "Texas Twice"), phone.Screen());

            phone.Tap("BtnFilterGames");
            phone.Tap("DownLimit");
            phone.Tap("RB_NoLimitImage");
            // The tap on MainGrid comes after each choice, and the list then shows the filtered
            // rows.
            phone.Tap("MainGrid");
            Assert.True(Shows(phone, "Heads Up Duel"), phone.Screen());

            phone.Tap("BtnFilterGames");
            phone.Tap("DownOthers");
            phone.Tap("RB_PrivatetblImage");
            phone.Tap("MainGrid");
            Assert.True(Shows(phone), phone.Screen());

            phone.Tap("BtnFilterGames");
            phone.Tap("Clear");
            // After Clear only Texas Starter has to be back, and the filter options must be gone
            // from the screen.
            Assert.True(phone.WaitFor(s => Tables(s)?.Contains("Texas Starter") == true && s.Contains("#FilterOption") == false, Timeout), phone.Screen());
        }
    }
}
