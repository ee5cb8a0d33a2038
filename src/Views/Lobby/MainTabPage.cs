/*
 * Builds a two-tab page, lobby then multi-game table, and switches tabs when the app sends a
 * ShowTableGameTable message carrying a Boolean.
 */
using System;
using Xamarin.Forms;
using BraroDex.UtilityClasses;
using System.Collections.Concurrent;

namespace BraroDex.Views.Lobby
{
    public class MainTabPage : TabbedPage
    {
      
   
        public MainTabPage()
        {
            // Stored in ModCommon first, so the table tab receives this same instance.
            ModCommon.ImplemultiTable = new ObjInvokeGameTable();
            Children.Add(new MainLobby());
            Children.Add(new GameTables.MultiGameTable(ModCommon.ImplemultiTable));
            CurrentPage = Children[0];
            MessagingCenter.Subscribe<App, Boolean>((App)Xamarin.Forms.Application.Current, "ShowTableGameTable", (sender, TableInfo) =>
            {
                OpenTableFromActive(TableInfo);

            });
        }
        private void OpenTableFromActive(Boolean isGameTable)
        {
            try
            {
               
                // Tab indexes follow the constructor's add order: true shows the table at 1, false
                // the lobby at 0.
                if (isGameTable)
                {
                    CurrentPage = Children[1];
                }
                else
                {
                    CurrentPage = Children[0];
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobby-OpenTableFromActive " + ex.Message);
            }
        }
    }
}
