using System;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public class RunningTourneyInfo : PopupPage, IDisposable
    {
        public bool IsShowPopup;
        private readonly StackLayout PopupContent;

        public RunningTourneyInfo()
        {
            try
            {
                Button btnClose = new Button { Text = "Close" };
                btnClose.Clicked += OnBtnClosePopup;
                PopupContent = new StackLayout { BackgroundColor = Color.FromHex("#1f2a38"), Padding = 15, VerticalOptions = LayoutOptions.Center };
                PopupContent.Children.Add(new Label { Text = "Tournament Status", TextColor = Color.White, HorizontalOptions = LayoutOptions.Center });
                PopupContent.Children.Add(btnClose);
                Content = PopupContent;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RunningTourneyInfo-RunningTourneyInfo " + ex.Message);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsShowPopup = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsShowPopup = false;
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RunningTourneyInfo-OnBtnClosePopup " + ex.Message);
            }
        }

        public void Dispose()
        {
            IsShowPopup = false;
        }
    }
}
