/*
 * A loading popup that ignores the back button and clears IsPageOpen when it disappears. A tap on
 * its grid closes the topmost popup, but only while a game table is open and the popup stack is
 * not empty.
 */
using System;
using System.Diagnostics;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPagePopup
    {
        /// <summary>
        /// This class only clears the flag; nothing here sets it to true.
        /// </summary>
        public bool IsPageOpen;
        public LoadingPagePopup()
        {
            InitializeComponent();

        }

        public void OnGridTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsGameTableOpen && PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // This pops the topmost popup, which may not be this page.
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"LoadingPagePopup - OnGridTap {ex.Message} {ex.StackTrace}");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so only code or a grid tap closes the popup.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
