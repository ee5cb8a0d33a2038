/*
 * A popup page built from its compiled XAML that removes the topmost popup when its close handler
 * fires, and leaves back-button presses to the default handling.
 */
using BraroDex.LanguageHelpers;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Cobra;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Career
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CareerNotice : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CareerNotice()
        {
            InitializeComponent();
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Popping only when the popup stack has at least one entry avoids asking the
                // navigator to remove a popup when none is open.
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
            // Returning false does not mark the back press as handled.
            return false;
        }
    }
}
