/*
 * Shows a popup list of feedback records and opens a detail popup for a tapped record. The
 * constructor starts an asynchronous load through the view model, and the result becomes the
 * list's source when it arrives. A flag lets only one detail push run at a time, and the close
 * button pops the top popup.
 */
using BraroDex.Models;
using BraroDex.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackRecordList : Rg.Plugins.Popup.Pages.PopupPage
    {
        ProfilePageViewModel vm = new ProfilePageViewModel();
        FeedBackData _FeedBackData;
        bool IsClicked;
        public FeedbackRecordList()
        {
            BindingContext = vm;
            InitializeComponent();
            // This call is not awaited, so rows appear when the load finishes, and a null result
            // leaves the list empty.
            GetFeedBackList();
        }
        public async void GetFeedBackList()
        {
            try
            {
                _FeedBackData = await vm.BindFeedBackList();
                if (_FeedBackData != null)
                {
                    FeedBackListView.ItemsSource = _FeedBackData.ObjFeedBackList;
                }
            }
            catch (Exception ex)
            {
            }
        }
        void OnItemTapFeedBack(object sender, ItemTappedEventArgs g)
        {
            try
            {
                if (g.Item == null)
                    return;
                OnFeedbackTap(g.Item);
            }
            catch (Exception ex)
            {
            }
        }
        public async void OnFeedbackTap(object TempObj)
        {
            try
            {
                // The flag stays set until PushAsync completes, so repeated taps are ignored
                // meanwhile.
                if (!IsClicked)
                {
                    IsClicked = true;
                    // The dynamic cast picks the detail constructor overload from the item's
                    // runtime type.
                    await PopupNavigation.Instance.PushAsync(new DetailedFeedbackMessage((dynamic)TempObj), true);
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
            }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
            }
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
