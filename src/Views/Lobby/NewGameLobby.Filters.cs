/*
 * Applies a lobby filter check box's change. The check box id picks which LobbyFilters flag takes
 * the new state, then the lobby data is reloaded so the list reflects it.
 */
using System;
using BraroDex.Models;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.Lobby
{
    public partial class NewGameLobby
    {
        void CSTCheckBox_OnCheckedChanged(string CheckID, bool IsChecked)
        {
            try
            {
                // Ids other than these two change no flag but still cause a reload.
                switch (CheckID)
                {
                    case "HideFullTbl":
                        LobbyFilters.b_HideFullTbl = IsChecked;
                        break;
                    case "HideEmptyTbl":
                        LobbyFilters.b_HideEmptyTbl = IsChecked;
                        break;
                }
                LoadLobbydata();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-CSTCheckBox_OnCheckedChanged " + ex.Message);
            }
        }
    }
}
