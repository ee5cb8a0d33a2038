/*
 * A confirmation popup for closing a payment gateway. Yes removes the popup and then raises
 * PopupClose. No and the close handler only remove it. Every path goes through ClosePopup, which
 * removes the page only when IsPageOpen is true and the page is still on the popup stack.
 * OnDisappearing resets that flag and drops the content.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Services;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;

namespace BraroDex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePaymentGatewayPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Variables
        /// <summary>
        /// Whoever pushes the popup must set this to true; while it is false, ClosePopup leaves the
        /// page on screen.
        /// </summary>
        public bool IsPageOpen = false;
        public event PopupCloseDelegate PopupClose;
        #endregion Variables

        #region Constructor
        public ClosePaymentGatewayPopup()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Events
        private async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
                // This is raised only after the removal has been awaited, so listeners run once
                // the popup is gone; No never raises it.
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnYes " + ex.Message.ToString());
            }
        }

        private async void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnNo " + ex.Message.ToString());
            }
        }


        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        #endregion Events

        #region Methods

        public async Task ClosePopup()
        {
            try
            {
                // The stack check makes a repeated close, such as a double tap, a no-op instead of
                // removing a page that is already gone.
                if (IsPageOpen && PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup-ClosePopup " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed() => false;
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Once Content is cleared, this instance would show an empty page if pushed again.
            Content = null;

        }
        #endregion Methods
    }
}
