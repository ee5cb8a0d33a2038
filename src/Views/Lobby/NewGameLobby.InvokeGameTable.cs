/*
 * Relays dynamic table data from a caller to any handlers subscribed to UpdateMultiTable.
 */
using Newtonsoft.Json;
using BraroDex.Views.CustomViews;
using BraroDex.Views.DailPad;
using BraroDex.Views.Lobby.GameInfo;
using BraroDex.Views.Profile;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
    }


    public class ObjInvokeGameTable
    {
        public event Action<dynamic> UpdateMultiTable;

        public void NotifyMultiGameTableControl(dynamic tableData)
        {
            // When nothing has subscribed, the null-conditional skips the invoke, so notifying
            // does nothing.
            UpdateMultiTable?.Invoke(tableData);
        }
    }
}
