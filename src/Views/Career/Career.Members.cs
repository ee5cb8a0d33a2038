/*
 * Event handlers and state of the career page. Each appearance passes "DAY" to SetReoprtTab, and
 * tab, report-tab and menu-item taps hand their tap parameter as a string to SetTab, SetReoprtTab
 * or OnClubItemClicked. The notice tap opens CareerNotice as a popup, and the back button clears
 * the shared back-button flag before the default handling.
 */
using System;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.ProfileViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.Career
{
    public partial class Career
    {
        /// <summary>
        /// Reads CareerVM on each access rather than keeping its own copy.
        /// </summary>
        private CareerViewModel vm => CareerVM;
        private CareerTabData ObjCarrerTabData;
        private DateTime StartDate = DateTime.Today;
        /// <summary>
        /// The default range runs from today to the start of tomorrow, one day.
        /// </summary>
        private DateTime EndDate = DateTime.Today.AddDays(1);
        private DateTime StartDay;
        private DateTime EndDay;

        private void OnReportListTap(object item)
        {
            try
            {
                // Clearing the selection lets a later tap on the same row raise a selection again.
                LobbyGameHandList.SelectedItem = null;
                CareerMenu.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career-OnReportListTap " + ex.Message);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetReoprtTab("DAY");
        }

        protected override bool OnBackButtonPressed()
        {
            App.objMainUserViewModel.isBackBtnVisible = false;
            return base.OnBackButtonPressed();
        }

        private void OnTabTap(object sender, EventArgs args)
        {
            // A parameter that is not a string becomes null through "as".
            SetTab(((TappedEventArgs)args).Parameter as string);
        }

        private void OnReportTabTap(object sender, EventArgs args)
        {
            SetReoprtTab(((TappedEventArgs)args).Parameter as string);
        }

        private void OnCareerMenuItemTap(object sender, EventArgs args)
        {
            OnClubItemClicked(((TappedEventArgs)args).Parameter as string);
        }

        private async void OnCareerNoticeTap(object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new CareerNotice());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career-OnCareerNoticeTap " + ex.Message);
            }
        }
    }
}
