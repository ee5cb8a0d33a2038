/*
 * Shows a popup that reveals either the deposit note grid or the withdraw note grid, chosen by a
 * caller-supplied tag, and closes itself through the popup navigation stack when its close button
 * is tapped.
 */
using System;
using BraroDex.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierDepositNotePopup : PopupPage
    {
        public CashierDepositNotePopup(string CallFrom)
        {
            InitializeComponent();
            // The tag is matched exactly and case-sensitively; any other value leaves both grids
            // at their XAML visibility.
            if (CallFrom == "CallFromDepositeNote")
            {
                NoteGrid.IsVisible = true;
                WithdrawNoteGrid.IsVisible = false;
            }
            else if (CallFrom == "CallFromWithdrawNote")
            {
                WithdrawNoteGrid.IsVisible = true;
                NoteGrid.IsVisible = false;
            }
        }
        // ########### Component Events ########### //
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when a popup is open, so the call is skipped on an empty stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {
            }
        }
        // ########### Hardware Back Button Press ########### //
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press to the default handling.
            return false;
        }
    }
}
