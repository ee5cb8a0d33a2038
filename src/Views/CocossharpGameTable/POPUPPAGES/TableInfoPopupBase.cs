/*
 * Builds a popup whose content is one stack layout holding a title label and a close button.
 * Derived popups add their own text lines with AddLine, and each line goes above the button.
 * IsShowPopup follows the page's appear and disappear events, and Dispose clears it as well.
 */
using System;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// A table popup with its title and a close button; the table's info, realtime result and running tourney popups.
    /// </summary>
    public class TableInfoPopupBase : PopupPage, IDisposable
    {
        /// <summary>
        /// True from appearing until disappearing or Dispose.
        /// </summary>
        public bool IsShowPopup;
        private readonly StackLayout PopupContent;

        public TableInfoPopupBase(string title)
        {
            try
            {
                Button btnClose = new Button { Text = "Close" };
                btnClose.Clicked += OnBtnClosePopup;
                PopupContent = new StackLayout { BackgroundColor = Color.FromHex("#1f2a38"), Padding = 15, VerticalOptions = LayoutOptions.Center };
                PopupContent.Children.Add(new Label { Text = title, TextColor = Color.White, HorizontalOptions = LayoutOptions.Center });
                PopupContent.Children.Add(btnClose);
                Content = PopupContent;
            }
            catch (Exception ex)
            {
                // Logs the type name twice, e.g. "Error RunningTourneyInfo-RunningTourneyInfo
                // ...".
                ModCommon.TraceLog("Error " + GetType().Name + "-" + GetType().Name + " " + ex.Message);
            }
        }

        /// <summary>A line of the popup, above its close button.</summary>
        protected Label AddLine(string name)
        {
            Label line = new Label { StyleId = name, TextColor = Color.White };
            // Inserting at Count - 1 keeps the close button last. Example: [title, close] has
            // count 2, so the line goes to index 1, giving [title, line, close].
            PopupContent.Children.Insert(PopupContent.Children.Count - 1, line);
            return line;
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
                // Pops the top popup, which is this one when it is on top.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error " + GetType().Name + "-OnBtnClosePopup " + ex.Message);
            }
        }

        public void Dispose()
        {
            // Only clears the visible flag.
            IsShowPopup = false;
        }
    }
}
