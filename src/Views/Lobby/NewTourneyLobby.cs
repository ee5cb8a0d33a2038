using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Plugin.Settings;
using Newtonsoft.Json;
using BraroDex.ModelViews;
using BraroDex.Views.GameRoom;
using BraroDex.Models;
using BraroDex.DependencyServices;
using static BraroDex.Controls.RoundedImage;
using System.Net.Http;
using System.Net.Http.Headers;
using BraroDex.Views.Chat;
using BraroDex.ModelViews.Competition;
using static BraroDex.ModelViews.Competition.GameFilter;
using BraroDex.Views.GlobalTournaments;
using BraroDex.Views.GlobalTournaments.OneVs;
using BraroDex.Controls;
using BraroDex.Views.Lobby.Chat;
using MR.Gestures;

namespace BraroDex.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        #region Delcare Objects

        public bool UpdateBeenCalledPreviously = false;
        Height.TourneyTabs tabs = new Height.TourneyTabs();
        bool TopTabFilter = false;
        Height.TournamentLobbyHeight tp = new Height.TournamentLobbyHeight();
        private TournamentFilter filterType;
        Height.TournamentsHeader tournamentsHeader = new Height.TournamentsHeader();
        Height.JoinTournamentheight joinTourheight = new Height.JoinTournamentheight();
        #endregion
        public NewTourneyLobby()
        {
            // InitializeComponent has to run before the subscription below, because the handler
            // reads MenuOption and IPhoneMenuOption, and those XAML-named elements are only set
            // once the markup has loaded.
            InitializeComponent();
            // Application.Current is registered as the subscriber, so the callback outlives this
            // page. Each "SetMenuOptionTabActive" message from App passes true only when both
            // menus are hidden. For example, if MenuOption is visible, the argument is false.
            MessagingCenter.Subscribe<App>(Application.Current, "SetMenuOptionTabActive", (sender) =>
            {
                MenuOption_OnMenuClicked(!MenuOption.IsVisible && !IPhoneMenuOption.IsVisible);
            });
        }
    }
}
