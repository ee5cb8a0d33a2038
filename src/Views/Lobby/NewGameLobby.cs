/*
 * Sets up the game lobby page and refreshes its data every time it appears.
 */
using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.Lobby
{
    public partial class NewGameLobby
    {
        public NewGameLobby()
        {
            // The binding context is set before InitializeComponent so the XAML bindings resolve
            // against vm. vm then gets LoadLobbydata as its update callback.
            BindingContext = vm;
            InitializeComponent();
            vm.UpdateGameLobby = LoadLobbydata;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                IsTapped = false;
                // Without an ImageAllSource yet, the lobby starts on the ALL game type; otherwise
                // only the data is reloaded.
                if (string.IsNullOrEmpty(vm.ImageAllSource))
                    SetGameType("ALL");
                else
                    LoadLobbydata();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-OnAppearing " + ex.Message);
            }
        }

        /// <summary>
        /// Flow list item template that hands cell building to the page's LoadDataTemplate.
        /// </summary>
        private sealed class GameTableFlowItemTemplate
        {
            internal NewGameLobby root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate();
            }
        }
    }
}
