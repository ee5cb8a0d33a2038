/*
 * Holds one tab per open table and keeps the shared list of active tables in step with them.
 * Tables are opened from ObjInvokeGameTable or from the active tables list, and each page carries
 * its table key in StyleId; that key is then the only link used to switch to, exit or close a
 * table in response to app-wide messages. Opening a key that is already listed only switches to
 * it. Closing removes the key and the table's stored cards even when no page for it is found, and
 * then disposes the page.
 */
using System;
using System.Linq;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.Lobby;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    /// <summary>
    /// The tables tab of MainTabPage: one child page per open table (GameTable, or CobraGameTable for Cobra rows),
    /// opened through ObjInvokeGameTable and switched or closed by the tab bars and the active tables list.
    /// </summary>
    public class MultiGameTable : TabbedPage
    {
        public MultiGameTable(ObjInvokeGameTable objInvokeGameTable)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // Each subscription routes either a table key or table data to the matching method
            // below.
            objInvokeGameTable.UpdateMultiTable += OpenGameTable;

            MessagingCenter.Subscribe<App, string>((App)Application.Current, "CardTabInfo", (sender, tableId) => ShowTable(tableId));
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "CloseTab", (sender, tableId) => CloseTable(tableId));
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "CloseTableFromActiveList", (sender, tableId) => ExitTable(tableId));
            MessagingCenter.Subscribe<App, object>((App)Application.Current, "ShowTableFromActiveList", (sender, tableData) => OpenGameTable(tableData));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The global flag is true only while this page is on screen.
            ModCommon.IsGameTableOpen = true;
        }

        /// <summary>The device back at a table goes to the lobby, as the tab bar's lobby icon does.</summary>
        protected override bool OnBackButtonPressed()
        {
            MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", false);
            // Returning true stops the platform's default back navigation; the lobby is shown
            // through the message instead.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ModCommon.IsGameTableOpen = false;
        }

        private void OpenGameTable(dynamic tableData)
        {
            try
            {
                // tableData is read dynamically; a failure reading or converting its fields ends
                // in the catch, and no tab is added.
                int gameId = Convert.ToInt32(tableData.GameID);
                bool tourney = gameId >= (int)GameType.TEXASSTT && gameId <= (int)GameType.OMAHAMTT;        // keyed as the tables' RefererID
                // A tournament table with Tournamentid 15 and tableid 3 is keyed "15-3"; any other
                // table with tableid 3 is keyed "3".
                string tableId = tourney ? Convert.ToString(tableData.Tournamentid) + "-" + Convert.ToString(tableData.tableid) : Convert.ToString(tableData.tableid);
                // A key already in the active list only leads to ShowTable, so this method adds no
                // second page for it.
                if (!ModCommon.ActiveGameList.ContainsKey(tableId))
                {
                    Page table = gameId == (int)GameType.COBRA ? new CobraGameTable(tableData) : new GameTable(tableData);
                    table.StyleId = tableId;
                    // The key is listed with -1 before the page is added, and the active tables
                    // list is told to refresh.
                    ModCommon.ActiveGameList.TryAdd(tableId, -1);
                    Children.Add(table);
                    MessagingCenter.Send((App)Application.Current, "ActiveTableList");
                }
                ShowTable(tableId);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MultiGameTable-OpenGameTable " + ex.Message);
            }
        }

        private void ShowTable(string tableId)
        {
            // An unknown key does nothing: the current tab stays, and no message is sent.
            Page table = Children.FirstOrDefault(page => page.StyleId == tableId);
            if (table != null)
            {
                CurrentPage = table;
                MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
            }
        }

        /// <summary>A table closed from the active tables list leaves as its own close icon does (the server is told, the tab closes).</summary>
        private void ExitTable(string tableId)
        {
            Page table = Children.FirstOrDefault(page => page.StyleId == tableId);
            // Tables leave through their own exit path; a key with no page of either table type is
            // just closed here.
            if (table is GameTable gameTable)
                gameTable.OnExitTable(true);
            else if (table is CobraGameTable cobraTable)
                cobraTable.OnExitTable(true);
            else
                CloseTable(tableId);
        }

        private void CloseTable(string tableId)
        {
            try
            {
                Page table = Children.FirstOrDefault(page => page.StyleId == tableId);
                // The list entry and the table's cards go first, so they are removed even when the
                // page is already gone.
                ModCommon.ActiveGameList.TryRemove(tableId, out _);
                foreach (PlayerCards cards in App.PlayerCardsList.Where(cards => cards.TableID == tableId).ToList())
                    App.PlayerCardsList.Remove(cards);
                MessagingCenter.Send((App)Application.Current, "ChangeTopHeader");
                MessagingCenter.Send((App)Application.Current, "ActiveTableList");
                if (table == null)
                    return;
                Children.Remove(table);
                (table as IDisposable)?.Dispose();
                // Once the last table has closed, the tables view is hidden.
                if (Children.Count == 0)
                {
                    MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", false);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MultiGameTable-CloseTable " + ex.Message);
            }
        }
    }
}
