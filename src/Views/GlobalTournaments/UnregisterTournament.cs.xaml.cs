/*
 * Shows a popup that withdraws the player from one tournament. The constructor stores the
 * tournament id in a view model used as the binding context. Confirming sends an unregister
 * message and a credit query over the app's socket, raises TournyRegisterCommand, then closes the
 * popup. Pressing back raises the same event.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Services;

using LanmeRen.UtilityClasses;
using BraroDex.ViewModels.Tournament;
using BraroDex.Managers;

namespace BraroDex.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class UnregisterTournament : Rg.Plugins.Popup.Pages.PopupPage
    {        
        private TournamentViewModel vm;
        public UnregisterTournament(object tempObj)
        {
            vm = new TournamentViewModel(0);
            // Converting through dynamic accepts any boxed numeric id; a value that cannot convert
            // to int throws here.
            vm.TourID = (int)(dynamic)tempObj;

            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against vm as they are created.
            BindingContext = vm;

            InitializeComponent();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }

        public bool IsPageOpen;        

        private async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                if (AppServices.DBSocketManager != null)
                {
                    // Fields are tab-separated and the message ends with a newline.
                    string strTourReg = string.Format("UNREGISTERPLAYER\t{0}\t{1}\n", vm.TourID, "M");
                    // The send is not awaited, so the credit query follows immediately.
                    AppServices.DBSocketManager.SendAsync(strTourReg);

                    string strTourCredit = string.Format("CREDITINFO\n");
                    AppServices.DBSocketManager.SendAsync(strTourCredit);

                    this.TournyRegisterCommand?.Invoke();

                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                        await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnConfirmButtonnClick " + ex.Message);
            }
        }

        public event RegisterCommandDelegate TournyRegisterCommand;

        protected override bool OnBackButtonPressed()
        {
            this.TournyRegisterCommand?.Invoke();
            // Returning false lets the default back-button handling continue.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
