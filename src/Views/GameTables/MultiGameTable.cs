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
            objInvokeGameTable.UpdateMultiTable += OpenGameTable;

            MessagingCenter.Subscribe<App, string>((App)Application.Current, "CardTabInfo", (sender, tableId) => ShowTable(tableId));
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "CloseTab", (sender, tableId) => CloseTable(tableId));
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "CloseTableFromActiveList", (sender, tableId) => CloseTable(tableId));
            MessagingCenter.Subscribe<App, object>((App)Application.Current, "ShowTableFromActiveList", (sender, tableData) => OpenGameTable(tableData));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ModCommon.IsGameTableOpen = true;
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
                string tableId = Convert.ToString(tableData.tableid);
                if (!ModCommon.ActiveGameList.ContainsKey(tableId))
                {
                    Page table = Convert.ToInt32(tableData.GameID) == (int)GameType.COBRA ? new CobraGameTable(tableData) : new GameTable(tableData);
                    table.StyleId = tableId;
                    ModCommon.ActiveGameList.TryAdd(tableId, -1);
                    Children.Add(table);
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
            Page table = Children.FirstOrDefault(page => page.StyleId == tableId);
            if (table != null)
            {
                CurrentPage = table;
                MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
            }
        }

        private void CloseTable(string tableId)
        {
            try
            {
                Page table = Children.FirstOrDefault(page => page.StyleId == tableId);
                ModCommon.ActiveGameList.TryRemove(tableId, out _);
                if (table == null)
                    return;
                Children.Remove(table);
                (table as IDisposable)?.Dispose();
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
