/*
 * A popup asking whether to fold when a check is possible. The Fold and Check buttons raise
 * PopupCommand with an array holding a command word and the user's email, with Check also adding
 * TableId. Each waits for the handler's task, then closes the popup, while Close only closes it.
 * IsShowPopup tracks whether the page is shown: it is set on appearing and cleared on disappearing
 * or in Dispose.
 */
using System;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public class FoldCheckPopup : PopupPage, IDisposable
    {
        public event PopupCommandDelegate PopupCommand;
        public bool IsShowPopup;
        /// <summary>
        /// Read when Check is tapped, so it must be set before then; a null goes into the command
        /// array unchanged.
        /// </summary>
        public string TableId;
        private readonly StackLayout PopupContent;

        public FoldCheckPopup()
        {
            try
            {
                Button btnClose = new Button { Text = "Close" };
                btnClose.Clicked += OnBtnClosePopup;
                PopupContent = new StackLayout { BackgroundColor = Color.FromHex("#1f2a38"), Padding = 15, VerticalOptions = LayoutOptions.Center };
                PopupContent.Children.Add(new Label { Text = "You can check. Do you really want to fold?", TextColor = Color.White, HorizontalOptions = LayoutOptions.Center });
                Button btnFold = new Button { Text = "Fold" };
                btnFold.Clicked += async (sender, e) =>
                {
                    // With no subscriber the command is skipped, but the popup still closes.
                    if (PopupCommand != null)
                        await PopupCommand.Invoke(new string[] { "FOLD", App.objMainUserViewModel.UserEmail });
                    OnBtnClosePopup(sender, e);
                };
                PopupContent.Children.Add(btnFold);
                Button btnCheck = new Button { Text = "Check" };
                btnCheck.Clicked += async (sender, e) =>
                {
                    if (PopupCommand != null)
                        await PopupCommand.Invoke(new string[] { "CHECK", App.objMainUserViewModel.UserEmail, TableId });
                    OnBtnClosePopup(sender, e);
                };
                PopupContent.Children.Add(btnCheck);
                PopupContent.Children.Add(btnClose);
                Content = PopupContent;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup-FoldCheckPopup " + ex.Message);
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
                // The count check avoids popping an empty stack; PopAsync removes whatever popup
                // is on top.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup-OnBtnClosePopup " + ex.Message);
            }
        }

        /// <summary>
        /// Dispose only resets IsShowPopup.
        /// </summary>
        public void Dispose()
        {
            IsShowPopup = false;
        }
    }
}
