using Microcharts;
using BraroDex.ContentPages.Settings;
using BraroDex.CustomRenderers.SettingsRenderers;
using BraroDex.Data;
using BraroDex.Data.Server_Requests;
using BraroDex.Enums;
using BraroDex.Models;
using BraroDex.Templates.Lobby;
using BraroDex.Templates.Popups;
using BraroDex.Views.Lobby;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage, IDisposable
    {
    }
}
