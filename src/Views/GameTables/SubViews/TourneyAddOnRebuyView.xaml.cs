/*
 * Shows a tournament popup that offers either rebuys or an add-on, fills its labels from a
 * TournamentRebuyAddOnData, and closes itself when a countdown runs out or an option is chosen.
 * LoadTourneyAddonRebuyInfo works on the main thread: it picks the mode from the header text, sets
 * the bindable visibility and enable flags, and starts a one-second System.Timers.Timer. That
 * timer's UpdateTime handler counts down the shared TimeSpan tint. The button handlers report the
 * choice as a one-item string array through PopupCommand, and most of them call ClosePopup, which
 * hides the view and stops and drops the timer.
 */
using Plugin.SimpleAudioPlayer;
using BraroDex.UtilityClasses;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyAddOnRebuyView : ContentView
    {
        #region delegate
        /// <summary>
        /// Raised with a one-element string array naming the chosen action: REBUYBREAK1,
        /// REBUYBREAK2, ADDON or DEPOSIT; nothing is sent when no handler is attached.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        #endregion

        #region Public variables
        /// <summary>
        /// Countdown text, set on load from TotalTime and then once per timer tick from UpdateTime,
        /// always through the main thread.
        /// </summary>
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create("TimerCount", typeof(string), typeof(TourneyAddOnRebuyView), "0", BindingMode.OneWay);
        public string TimerCount
        {
            get { return (string)GetValue(TimerCountProperty); }
            set { SetValue(TimerCountProperty, value); }
        }

        public static readonly BindableProperty IsVisibleRebuyProperty = BindableProperty.Create("IsVisibleRebuy", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);
        public bool IsVisibleRebuy
        {
            get { return (bool)GetValue(IsVisibleRebuyProperty); }
            set { SetValue(IsVisibleRebuyProperty, value); }
        }

        /// <summary>
        /// Second rebuy option, shown only when the loaded data allows a double rebuy.
        /// </summary>
        public static readonly BindableProperty IsVisibleRebuy2Property = BindableProperty.Create("IsVisibleRebuy2", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);
        public bool IsVisibleRebuy2
        {
            get { return (bool)GetValue(IsVisibleRebuy2Property); }
            set { SetValue(IsVisibleRebuy2Property, value); }
        }

        public static readonly BindableProperty IsVisibleAddOnProperty = BindableProperty.Create("IsVisibleAddOn", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);
        public bool IsVisibleAddOn
        {
            get { return (bool)GetValue(IsVisibleAddOnProperty); }
            set { SetValue(IsVisibleAddOnProperty, value); }
        }

        /// <summary>
        /// Enable flags for the two rebuy buttons; both are cleared when the rebuy is deactivated.
        /// </summary>
        public static readonly BindableProperty IsEnableRebuy1Property = BindableProperty.Create("IsEnableRebuy1", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);
        public bool IsEnableRebuy1
        {
            get { return (bool)GetValue(IsEnableRebuy1Property); }
            set { SetValue(IsEnableRebuy1Property, value); }
        }

        public static readonly BindableProperty IsEnableRebuy2Property = BindableProperty.Create("IsEnableRebuy2", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);
        public bool IsEnableRebuy2
        {
            get { return (bool)GetValue(IsEnableRebuy2Property); }
            set { SetValue(IsEnableRebuy2Property, value); }
        }

        /// <summary>
        /// Dimmed to 0.5 together with hiding and disabling the second rebuy, and set to 1 when it
        /// is offered.
        /// </summary>
        public static readonly BindableProperty Rebuy2OpacityProperty = BindableProperty.Create("Rebuy2Opacity", typeof(double), typeof(TourneyAddOnRebuyView), 0.5, BindingMode.OneWay);
        public double Rebuy2Opacity
        {
            get { return (double)GetValue(Rebuy2OpacityProperty); }
            set { SetValue(Rebuy2OpacityProperty, value); }
        }

        /// <summary>
        /// Data of the current popup, replaced on every load and read again by UpdateTime and
        /// OnBtnAddOn.
        /// </summary>
        public Models.TournamentRebuyAddOnData ObjTourneyRebuyData = new Models.TournamentRebuyAddOnData();
        #endregion
        #region Private variables
        /// <summary>
        /// Formats amounts with App.CustCultureInfo, called below with either null or
        /// "WithoutSymbol" as its parameter.
        /// </summary>
        private CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();
        #endregion

        #region PopUp Constructor
        /// <summary>
        /// Ticks once a second while a popup is open; ClosePopup stops and nulls it, and the next
        /// load creates a fresh one.
        /// </summary>
        System.Timers.Timer _timer = new System.Timers.Timer();
        /// <summary>
        /// Time left on the countdown, reduced by one second per tick.
        /// </summary>
        TimeSpan tint;
        public TourneyAddOnRebuyView()
        {
            try
            {

                // Set before InitializeComponent so the XAML bindings read this view's own
                // bindable properties.
                BindingContext = this;

                InitializeComponent();
                // Every section starts hidden until a load picks rebuy or add-on mode.
                IsVisibleRebuy = IsVisibleAddOn = IsVisibleRebuy2 = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView InitializeComponent : " + ex.Message.ToString());
            }
        }
        #endregion

        #region Load Popup information
        public void LoadTourneyAddonRebuyInfo(Models.TournamentRebuyAddOnData ObjTempDataData)
        {
            try
            {
                // The work is queued to the main thread because it touches labels and bindable
                // properties, so the caller returns before it runs.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Reset so that only the branch matching the header turns its section back
                        // on; a header matching neither leaves every section hidden.
                        IsVisibleRebuy = IsVisibleRebuy2 = IsVisibleAddOn = false;
                        ObjTourneyRebuyData = ObjTempDataData;

   

                        if (_timer == null)
                        {
                            _timer = new System.Timers.Timer();
                        }
                        // The initial text shows the full TotalTime with the suffix attached
                        // directly, e.g. 30sec or 30seg depending on Lang; later ticks add a space
                        // before it.
                        TimerCount = string.Format("{0}" + ((SettingsImplementationChanges.Lang == "es") ? "sec" : "seg"), ObjTourneyRebuyData.TotalTime);
                        TimeSpan ttsp = new TimeSpan();
                        // Rebuy mode is recognised by comparing the header with the translated
                        // lblRebuyHeader text, so the header must be built from the same
                        // translation.
                        if (ObjTourneyRebuyData.HeaderText == App.translateExtension.TranslateTextValue("lblRebuyHeader"))
                        {
                            IsVisibleRebuy = true;
                            IsVisibleRebuy2 = true;

                            lblDeactivateRebuyMsg.IsVisible = false;
                            IsEnableRebuy1 = IsEnableRebuy2 = true;
                            Rebuy2Opacity = 1;
                            // Without a double rebuy, the second option is hidden, disabled and
                            // dimmed, undoing the defaults just set.
                            if (ObjTourneyRebuyData.IsTwiseRebuy == false)
                            {
                                IsVisibleRebuy2 = false;
                                IsEnableRebuy2 = false;
                                Rebuy2Opacity = 0.5;
                            }
                            lblTourneyPopupHeader.Text = ObjTourneyRebuyData.HeaderText;
                            lblEligibleBalanceValue.Text = (string)ObjCurrencyConverter.Convert(ObjTourneyRebuyData.EligibleBalance, typeof(string), null, App.CustCultureInfo);
                            string[] rebuyCostParts = ObjTourneyRebuyData.RubuyCost.Split('+');
                            lblRebuyCostValue.Text = (string)ObjCurrencyConverter.Convert(Convert.ToDouble(rebuyCostParts[0]), typeof(string), "WithoutSymbol", App.CustCultureInfo) + " + " + (string)ObjCurrencyConverter.Convert(Convert.ToDouble(rebuyCostParts[rebuyCostParts.Length > 1 ? 1 : 0]), typeof(string), "WithoutSymbol", App.CustCultureInfo) + App.CurrencySymbol;
                            lblChipsToAddValue.Text = ObjTourneyRebuyData.ChipsToAdded;
                            lblTotalRebuyValue.Text = (string)ObjCurrencyConverter.Convert(ObjTourneyRebuyData.TotalRebuys, typeof(string), null, App.CustCultureInfo);

                            // Deactivation keeps the section visible but shows the message and
                            // disables both buttons, overriding the enables set above.
                            if(ObjTourneyRebuyData.IsDeactivateRebuy)
                            {
                                lblDeactivateRebuyMsg.IsVisible = true;
                                IsEnableRebuy1 = IsEnableRebuy2 = false;
                            }

                            // TotalTime is taken as seconds, e.g. 30 gives 00:00:30.
                            ttsp = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                        }
                        else if (ObjTourneyRebuyData.HeaderText == "ADD ON")
                        {
                            IsVisibleAddOn = true;
                            lblTourneyPopupHeader.Text = ObjTourneyRebuyData.HeaderText;
                            // The message is built from addonmsg1, the chip count without symbol,
                            // addonmsg2, the formatted price and a question mark.
                            lblMessage.Text = App.translateExtension.TranslateTextValue("addonmsg1") + (string)ObjCurrencyConverter.Convert(ObjTourneyRebuyData.AddOnChips, typeof(string), "WithoutSymbol", App.CustCultureInfo) + " " + App.translateExtension.TranslateTextValue("addonmsg2") + " " + (string)ObjCurrencyConverter.Convert(ObjTourneyRebuyData.AddOnAmount, typeof(string), null, App.CustCultureInfo) + "?";
                            ttsp = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                        }
                        // Round-trips through hh:mm:ss text, which keeps hours, minutes and
                        // seconds and drops whole days, e.g. 90 seconds stays 00:01:30; when
                        // neither branch ran, ttsp is zero.
                        string dtn = ttsp.ToString(@"hh\:mm\:ss");
                        tint = TimeSpan.ParseExact(dtn, @"hh\:mm\:ss",
                                                System.Globalization.CultureInfo.InvariantCulture);
                        // Elapsed fires on a thread-pool thread, not the main thread, so
                        // UpdateTime marshals its UI change.
                        _timer.Interval = 1000;
                        _timer.Elapsed += UpdateTime;
                        _timer.Start();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TourneyAddOnRebuyView " + ex.Message.ToString());
                    }

                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Subtracts one second from tint, publishes the new text on the main thread, and closes
        /// the popup once the minutes and seconds both reach zero; hours are not checked.
        /// </summary>
        private void UpdateTime(object sender, EventArgs e)
        {
            try
            {
                tint = tint.Subtract(TimeSpan.FromSeconds(1));

                if (ObjTourneyRebuyData.HeaderText == App.translateExtension.TranslateTextValue("lblRebuyHeader"))
                {
                    // Rebuy mode shows only the seconds component, e.g. 00:00:29 shows 29, while
                    // the add-on branch shows minutes and seconds, e.g. 01:29.
                    string count = tint.ToString("ss") + ((SettingsImplementationChanges.Lang == "es") ? " sec" : " seg");
                    Device.BeginInvokeOnMainThread(() => TimerCount = count);
                }
                else
                {
                    string count = tint.ToString(@"mm\:ss") + ((SettingsImplementationChanges.Lang == "es") ? " sec" : " seg");
                    Device.BeginInvokeOnMainThread(() => TimerCount = count);
                }

                // With a TotalTime of 30, the thirtieth tick brings tint to zero and closes the
                // popup.
                if (tint.Minutes == 0 && tint.Seconds == 0)
                {
                    ClosePopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-UpdateTime " + ex.Message.ToString());
            }
        }
        #endregion

        #region Common Functions to call tourney, addon,rebuy

        void OnBtnRebuy1(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The command is handled synchronously, then the popup closes.
                PopupCommand?.Invoke(new string[] { "REBUYBREAK1" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy1 " + ex.Message.ToString());
            }
        }

        void OnBtnRebuy2(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "REBUYBREAK2" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy2 " + ex.Message.ToString());
            }
        }

        void OnBtnAddOn(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The add-on is sent only when the player's chips cover AddOnAmount; otherwise a
                // toast is shown and the popup stays open.
                if (App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(ObjTourneyRebuyData.AddOnAmount))
                {
                    PopupCommand?.Invoke(new string[] { "ADDON" });
                    ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTourChipsNotAvalibleForAddon"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnAddOn " + ex.Message.ToString());
            }
        }

        void OnBtnDeposit(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Sets the back button flag before sending the deposit command, and leaves the
                // popup open.
                App.objMainUserViewModel.isBackBtnVisible = true;
                PopupCommand?.Invoke(new string[] { "DEPOSIT" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnDeposit " + ex.Message.ToString());
            }
        }

        void OnBtnClosePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        #endregion

        #region ClosePopup
        /// <summary>
        /// Called from the timer thread as well as from buttons, so hiding the view and stopping
        /// the timer are queued to the main thread.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsVisible = false;
                        if(_timer!=null)
                        {
                            _timer.Stop();
                        }
                        // Nulling the timer makes the next LoadTourneyAddonRebuyInfo create a new
                        // one.
                        _timer = null;
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup INNER " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup " + ex.Message.ToString());
            }

        }
        #endregion
    }
}
