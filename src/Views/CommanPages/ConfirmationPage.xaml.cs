/*
 * Shows a yes/no confirmation popup. Tapping Yes raises PopupClose for the subscriber to act on
 * and then closes the popup, while No and the close control only close it. Closing checks the
 * popup stack first, and the page clears its content once it disappears.
 */
using BraroDex.LanguageHelpers;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : PopupPage
    {
        /// <summary>
        /// Raised only from Yes, before the page is removed, so handlers run while the popup is
        /// still on the stack.
        /// </summary>
        public event PopupCloseDelegate PopupClose;
        public bool IsPageOpen = false;
        public ConfirmationPage()
        {
            InitializeComponent();
        }
        void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // If a handler throws, the exception is logged and ClosePopup is skipped, which
                // leaves the popup open.
                PopupClose?.Invoke();
                this.ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage OnBtnYes " + ex.Message.ToString());
            }
        }
        void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            this.ClosePopup();
        }
        void OnBtnClosePopup(object sender, EventArgs eventArgs)
        {
            this.ClosePopup();
        }
        public void ClosePopup()
        {
            try
            {
                // Removing only when the page is on the stack keeps repeated taps or a second
                // close from trying to remove it twice.
                var checkpopup = PopupNavigation.Instance.PopupStack.Contains(this);
                if (checkpopup == true)
                {
                    PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage ClosePopup " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as unhandled.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Drops the view tree once the page leaves the screen.
            Content = null;
        }
    }
}
