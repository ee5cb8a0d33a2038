/*
 * Fills the hand history popup from a list of past hands that it already holds. The XAML is loaded
 * and each named control is stored in its field, and then LoadHandHistory either shows the list
 * and opens the first hand's details or shows the no-hands label.
 */
#pragma warning disable CS0108 // 'X' hides inherited member 'Y'. Use the new keyword if hiding was intended.
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES {
    
public partial class PlayerHandHistory : global::Rg.Plugins.Popup.Pages.PopupPage, global::System.IDisposable {
    
    /// <summary>
    /// Controls can only be found by name after LoadFromXaml has built them, so the lookups must
    /// come after that call.
    /// </summary>
    private void __InitComponentRuntime() {
        global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(PlayerHandHistory));
        OnClickHandHistoryImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BraroDex.Views.ActionButton.SubmitImage>(this, "OnClickHandHistoryImage");
        OnClickReturnImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BraroDex.Views.ActionButton.SubmitImage>(this, "OnClickReturnImage");
        LastHandDetails = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "LastHandDetails");
        lblHandStartTime = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblHandStartTime");
        lblHandNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblHandNumber");
        lblHandBlinds = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblHandBlinds");
        lblTourId = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblTourId");
        LastHandDetailsListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "LastHandDetailsListView");
        HandHistoryListGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "HandHistoryListGrid");
        HandHistoryListview = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "HandHistoryListview");
        lblNoHandsPlayed = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblNoHandsPlayed");
        PageLoader = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BraroDex.Views.CommanPages.LoadingPage>(this, "PageLoader");
    }
    
    /// <summary>
    /// No await is used, so this runs to completion synchronously.
    /// </summary>
    private async global::System.Threading.Tasks.Task LoadHandHistory() {
        try {
            if (objHandHistoryList.Count > 0) {
                lblNoHandsPlayed.IsVisible = false;
                lblHandNumber.IsVisible = true;
                lblHandBlinds.IsVisible = true;
                if (IsTourney) {
                    // For non-tourney hands, lblTourId keeps whatever visibility it already had.
                    lblTourId.IsVisible = true;
                }
                // Pushes the page's Blinds and TourneyId into the view model, so the header labels
                // can show them.
                vm.HHCurentHandBlinds = Blinds;
                vm.HHTourId = TourneyId;
                HandHistoryListview.ItemsSource = objHandHistoryList;
                // Opens the first entry's details by its number; for example, a HandNumber of
                // "1042" leads to OnHandTap(1042). A non-numeric value throws, and the exception
                // is caught below.
                int handNumber = global::System.Convert.ToInt32(objHandHistoryList[0].HandNumber);
                OnHandTap(handNumber);
            } else {
                // With no hands, both the details area and the list grid are hidden.
                LastHandDetails.IsVisible = false;
                HandHistoryListGrid.IsVisible = false;
                lblNoHandsPlayed.IsVisible = true;
            }
        } catch (global::System.Exception ex) {
            // Errors are only logged with their message and stack trace, so the page keeps any
            // visibility changes made before the failure.
            global::BraroDex.UtilityClasses.ModCommon.TraceLog(string.Format("Hand History LoadHandHistory() {0} {1}", ex.Message, ex.StackTrace));
        }
    }
}
}
#pragma warning restore CS0108 // 'X' hides inherited member 'Y'. Use the new keyword if hiding was intended.
#pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void
