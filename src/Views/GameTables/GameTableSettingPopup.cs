/*
 * Shows the table's player settings in a popup and saves them when it closes. The five checkboxes
 * start from the stored settings, and only the rows that apply are laid out: credit reload for
 * tables that are not tournaments, and run-it-twice for run-it-twice tables. Close writes all five
 * back to the stored settings, raises OnButtonClickEvent so the table can read the new values,
 * then pops the popup.
 */
using System;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public class GameTableSettingPopup : PopupPage, IDisposable
    {
        public event ButtonClickDelegate OnButtonClickEvent;
        /// <summary>
        /// True between OnAppearing and OnDisappearing, so callers can tell whether the popup is on
        /// screen.
        /// </summary>
        public bool IsShowPopup;

        /// <summary>
        /// These read the live checkboxes, so they reflect changes made before Close is pressed.
        /// </summary>
        public bool AUTOMUCK { get { return chkAutoMuck.IsChecked; } }
        public bool IsAutopPostBlind { get { return chkAutoPostBlind.IsChecked; } }
        public bool IsAutoReloadCredit { get { return chkAutoReloadCredit.IsChecked; } }
        public bool IsVibrationOnturn { get { return chkVibrationOnTurn.IsChecked; } }
        public bool IsRunItTwice { get { return chkRunItTwice.IsChecked; } }

        private readonly bool IsRITTable, IsTourney;
        private readonly CheckBox chkAutoMuck, chkAutoPostBlind, chkAutoReloadCredit, chkVibrationOnTurn, chkRunItTwice;

        public GameTableSettingPopup(bool IsRITTable, bool IsTourney)
        {
            this.IsRITTable = IsRITTable;
            this.IsTourney = IsTourney;
            // The checkboxes are built before the try block so the properties above have something
            // to read even if laying out the rows fails.
            chkAutoMuck = new CheckBox { IsChecked = SettingsImplementationChanges.AUTOMUCK };
            chkAutoPostBlind = new CheckBox { IsChecked = SettingsImplementationChanges.IsAutopPostBlind };
            chkAutoReloadCredit = new CheckBox { IsChecked = SettingsImplementationChanges.IsAutoReloadCredit };
            chkVibrationOnTurn = new CheckBox { IsChecked = SettingsImplementationChanges.IsVibrationOnturn };
            chkRunItTwice = new CheckBox { IsChecked = SettingsImplementationChanges.IsRunItTwice };
            try
            {
                Button btnClose = new Button { Text = "Close" };
                btnClose.Clicked += OnBtnClosePopup;
                StackLayout Settings = new StackLayout { BackgroundColor = Color.FromHex("#1f2a38"), Padding = 15, VerticalOptions = LayoutOptions.Center };
                Settings.Children.Add(SettingRow("Auto muck", chkAutoMuck));
                Settings.Children.Add(SettingRow("Auto post blind", chkAutoPostBlind));
                // A hidden row's checkbox still exists and keeps its stored value, so saving on
                // close writes that value back unchanged.
                if (!IsTourney)
                    Settings.Children.Add(SettingRow("Auto reload credit", chkAutoReloadCredit));
                Settings.Children.Add(SettingRow("Vibrate on turn", chkVibrationOnTurn));
                if (IsRITTable)
                    Settings.Children.Add(SettingRow("Run it twice", chkRunItTwice));
                Settings.Children.Add(btnClose);
                Content = Settings;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableSettingPopup-GameTableSettingPopup " + ex.Message);
            }
        }

        private static View SettingRow(string Title, CheckBox Setting)
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { new Label { Text = Title, TextColor = Color.White, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center }, Setting }
            };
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
                SettingsImplementationChanges.AUTOMUCK = AUTOMUCK;
                SettingsImplementationChanges.IsAutopPostBlind = IsAutopPostBlind;
                SettingsImplementationChanges.IsAutoReloadCredit = IsAutoReloadCredit;
                SettingsImplementationChanges.IsVibrationOnturn = IsVibrationOnturn;
                SettingsImplementationChanges.IsRunItTwice = IsRunItTwice;
                // Raised with empty arguments after every setting is saved, so the listener sees
                // the new values.
                OnButtonClickEvent?.Invoke("", 0);
                // PopAsync is skipped when the popup stack is empty.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableSettingPopup-OnBtnClosePopup " + ex.Message);
            }
        }

        public void Dispose()
        {
            // Clearing the event drops every subscriber, so a disposed popup no longer calls back
            // into the table.
            OnButtonClickEvent = null;
        }
    }
}
