/*
 * Handles the tournament page's life cycle and user actions. On appearing, it subscribes to the
 * "RefreshMTTList" message and loads details through the view model. The register and unregister
 * popups get LoadTournamentDetails attached, so finishing either one refreshes the page. A tapped
 * table opens through OpenGameTable, and only one tap at a time is accepted.
 */
using System;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.GlobalTournaments
{
    public partial class TournamentGameDetails
    {
        #region Forms Overrides
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The message can arrive off the UI thread, so the reload is posted to the main
            // thread.
            MessagingCenter.Subscribe<App>(this, "RefreshMTTList", (sender) => Device.BeginInvokeOnMainThread(LoadTournamentDetails));
            LoadTournamentDetails();
        }
        #endregion

        /// <summary>
        /// This is async void, so callers cannot await it. Failures from the view model are only
        /// logged.
        /// </summary>
        public async void LoadTournamentDetails()
        {
            try
            {
                await tvm.GetTournamentDetails();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-LoadTournamentDetails " + ex.Message);
            }
        }

        #region Register, Unregister and Tables
        async void OnRegister(object sender, EventArgs e)
        {
            try
            {
                // Registration cannot start until the details have been loaded.
                if (tvm.TourneyInfo == null)
                    return;
                TournamentRegistration ObjRegistration = new TournamentRegistration { tournamentInfo = tvm.TourneyInfo };
                ObjRegistration.TournyRegisterCommand += LoadTournamentDetails;
                await PopupNavigation.Instance.PushAsync(ObjRegistration);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnRegister " + ex.Message);
            }
        }

        async void OnUnregister(object sender, EventArgs e)
        {
            try
            {
                UnregisterTournament ObjUnregister = new UnregisterTournament(tvm.TourID);
                ObjUnregister.TournyRegisterCommand += LoadTournamentDetails;
                await PopupNavigation.Instance.PushAsync(ObjUnregister);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnUnregister " + ex.Message);
            }
        }

        async void OnTableTapped(object sender, ItemTappedEventArgs e)
        {
            // IsTapped and the disabled button stop a second tap from opening another table while
            // the first one is still opening.
            if (e.Item == null || IsTapped)
                return;
            IsTapped = true;
            tvm.IsEnableButton = false;
            await OpenGameTable(e.Item);
        }
        #endregion
    }
}
