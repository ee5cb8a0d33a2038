using System;
using BraroDex.Models;
using BraroDex.ViewModels;
using Plugin.ShareFile;
using BraroDex.Resources.Themes;
using Plugin.ShareFile.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
    }
}
