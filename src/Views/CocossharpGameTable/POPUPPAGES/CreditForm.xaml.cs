/*
 * A buy-in and reload popup that lets the player choose a chip amount on a range slider bounded by
 * the limits and balances in ObjCreditBox. The caller sets ObjCreditBox, IsSeated and the button
 * mode (through IsShowSeatButton) before the page appears; OnAppearing then fills the labels and
 * slider bounds and, for automatic prompts, starts a one-second countdown that closes the page at
 * zero. Each button reports its outcome through PopupCommand as a string array led by "CREDIT",
 * "SEATONTABLE" or "CLOSECREDITPOPUP", may raise PopupClose, and pops the popup. Every exit path
 * stops and nulls the shared timer and clears IsPageOpen, and ClickCounter lets only one tap act
 * until a rejected amount resets it.
 */
using System;
using System.Threading.Tasks;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditForm : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {

        /// <summary>
        /// Backing store for BalanceBGHeight; its default of 90 matches the value the constructor
        /// assigns, and the two-way mode lets a bound view write a new height back into the page.
        /// </summary>
        public static readonly BindableProperty _BalanceBGHeight = BindableProperty.Create(propertyName: "BalanceBGHeight", returnType: typeof(double), declaringType: typeof(CreditForm), defaultValue: 90.0, defaultBindingMode: BindingMode.TwoWay);
        public double BalanceBGHeight
        {
            get
            {
                return (double)GetValue(_BalanceBGHeight);
            }
            set
            {
                SetValue(_BalanceBGHeight, value);
            }
        }

        /// <summary>
        /// Backing store for BalanceBGWidth; its default of 630 matches the value the constructor
        /// assigns.
        /// </summary>
        public static readonly BindableProperty _BalanceBGWidth = BindableProperty.Create(propertyName: "BalanceBGWidth", returnType: typeof(double), declaringType: typeof(CreditForm), defaultValue: 630.0, defaultBindingMode: BindingMode.TwoWay);
        public double BalanceBGWidth
        {
            get
            {
                return (double)GetValue(_BalanceBGWidth);
            }
            set
            {
                SetValue(_BalanceBGWidth, value);
            }
        }

        /// <summary>
        /// Raised after a successful buy-in, seat or min/max choice, by AutoCloseForm, and again
        /// from OnDisappearing, so on those paths a subscriber sees it twice.
        /// </summary>
        public event PopupCloseDelegate PopupClose;

        /// <summary>
        /// Carries the outcome: element 0 is the command name, element 1 the user email, then the
        /// amount as double.ToString() in the current culture, plus the seat number for
        /// SEATONTABLE; CLOSECREDITPOPUP carries the seat number in place of an amount.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;


        /// <summary>
        /// Shared by the countdown and every close path; each exit stops it and sets it to null,
        /// and LoadCreditSetting creates a new one if it finds null. Its Elapsed event runs on a
        /// thread-pool thread, which is why UpdateTime marshals its UI work.
        /// </summary>
        System.Timers.Timer _timer = new System.Timers.Timer();

        /// <summary>
        /// To display current customer credit box data 
        /// </summary>
        public AskCreditData ObjCreditBox;

        /// <summary>
        /// Track the model to display the countdown timer
        /// </summary>
        TimeSpan tint;

        /// <summary>
        /// To track page is open or not
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// Countdown length in seconds; the constructor overwrites the default of 30, and
        /// LoadCreditSetting reads it.
        /// </summary>
        int timeToWait = 30;


        /// <summary>
        /// Set by the caller; decides whether the min and max buttons send CREDIT or SEATONTABLE,
        /// and whether the confirm path may accept a reload below the table minimum.
        /// </summary>
        public bool IsSeated;

        /// <summary>
        /// Convert currency values with culture format
        /// </summary>
        private CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();
        /// <summary>
        /// To format big numbers like returns K for thousands, and M for millions
        /// </summary>
        private BigNumberToKMBConverter ObjBigNumberToKMBConverter = new BigNumberToKMBConverter();

        /// <summary>
        /// Tap guard shared by the confirm, seat, min and max handlers: the first tap raises it to
        /// 1 and acts, and later taps see a value above 1 and return at once. Only a rejected
        /// amount sets it back to 0 so the player can try again.
        /// </summary>
        int ClickCounter;

        public CreditForm(int TimeToWait)
        {
            // Stored before InitializeComponent so the value is ready when LoadCreditSetting
            // starts the countdown.
            timeToWait = TimeToWait;
            InitializeComponent();
            // Binding to the page itself lets the XAML bind to BalanceBGWidth and BalanceBGHeight.
            BindingContext = this;

            BalanceBGWidth = 630;
            BalanceBGHeight = 90;

            // Android screens 720 pixels wide or less get 11-point labels so the balance and
            // stakes text fits.
            if (Device.RuntimePlatform == "Android" && App.DisplayScreenWidth <= 720)
            {   // Smaller devices with 720 * 1280 px screens
                lblBalance.FontSize = 11;
                lblAvailabelCredit.FontSize = 11;
                lblStakesHeader.FontSize = 11;
                lblStakes.FontSize = 11;
            }

            //Rotation: making the blinds range slider's thumb as vertical
            BlindsRangeSlider.Effects.Add(Effect.Resolve("EffectsSlider.NativeRangeSliderRenderer"));
            // Keeps lblCurrentSlidervalue in step with the slider's upper thumb whenever the
            // player drags it.
            BlindsRangeSlider.UpperValueChanged += BlindsRangeSliderOnUpperValueChanged;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Runs on every appearance, so ObjCreditBox must already be set; if it is null,
                // the resulting exception is caught and logged inside LoadCreditSetting.
                LoadCreditSetting();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm " + ex.Message.ToString());
            }
        }

        private void LoadCreditSetting()
        {
            try
            {
                BlindsRangeSlider.Margin = new Thickness(20, 0, 25, 0);
                // The slider moves in steps of the big blind, so a drag changes the amount by
                // whole big blinds.
                BlindsRangeSlider.StepValue = (float)ObjCreditBox.BigBlind;

                lblAvailabelCredit.Text = (string)ObjCurrencyConverter.Convert(ObjCreditBox.Credit, typeof(string), null, App.CustCultureInfo);

                // Room left under the table maximum, for example Max_Limit 1000 with TableCredit
                // 300 leaves 700.
                Double AvailableBalance = ObjCreditBox.Max_Limit - ObjCreditBox.TableCredit;

                bool ismaxlimitzero = false;
                // Wallet credit below the table minimum is still accepted when it is positive and,
                // added to the chips already on the table, reaches the minimum. For example
                // Min_Limit 200, Credit 150 and TableCredit 100 give 250, which is at least 200,
                // so all four slider values are pinned to 150.
                if (ObjCreditBox.Credit < ObjCreditBox.Min_Limit && ObjCreditBox.Credit > 0 && ((ObjCreditBox.TableCredit + ObjCreditBox.Credit) >= ObjCreditBox.Min_Limit))
                {
                    ismaxlimitzero = true;
                    BlindsRangeSlider.MinimumValue = (float)(ObjCreditBox.Credit);
                    BlindsRangeSlider.MaximumValue = (float)(ObjCreditBox.Credit);
                    BlindsRangeSlider.LowerValue = (float)(ObjCreditBox.Credit);
                    BlindsRangeSlider.UpperValue = (float)(ObjCreditBox.Credit);
                }

                // In every other case the slider starts pinned at the table minimum; the maximum
                // is widened below.
                if (!ismaxlimitzero)
                {
                    BlindsRangeSlider.MinimumValue = (float)(ObjCreditBox.Min_Limit);
                    BlindsRangeSlider.MaximumValue = (float)(ObjCreditBox.Min_Limit);
                    BlindsRangeSlider.LowerValue = (float)(ObjCreditBox.Min_Limit);
                    BlindsRangeSlider.UpperValue = (float)(ObjCreditBox.Min_Limit);
                }


                // Limits are shown in shortened K/M form through ModCommon.
                lblMin.Text = ModCommon.ToValidKMB(ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Min_Limit.ToString())));
                lblMax.Text = ModCommon.ToValidKMB(ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Max_Limit.ToString())));

                lblStakes.Text = ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Min_Limit.ToString()))
                             + "/"
                             + ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Max_Limit.ToString()))
                             + " " + App.CurrencySymbol;

                // The top of the slider is the smaller of wallet credit and room under the
                // maximum. For example, with 700 of room and Credit 500 the maximum and thumb are
                // 500; with Credit 900 the maximum is 700 and the thumb starts at Min_Limit.
                if (AvailableBalance > ObjCreditBox.Credit)
                {
                    BlindsRangeSlider.MaximumValue = (float)(ObjCreditBox.Credit);
                    BlindsRangeSlider.UpperValue = (float)(ObjCreditBox.Credit);
                }
                else
                {
                    BlindsRangeSlider.MaximumValue = (float)(AvailableBalance);
                    BlindsRangeSlider.UpperValue = (float)(ObjCreditBox.Min_Limit);
                }

                // The game settings' default credit: sit with the most the player may take, or the table's minimum
                if (SettingsImplementationChanges.DefaultCreditSit == "SITMAXLIMIT")
                    BlindsRangeSlider.UpperValue = BlindsRangeSlider.MaximumValue;
                else if (SettingsImplementationChanges.DefaultCreditSit == "SITMINILIMIT")
                    BlindsRangeSlider.UpperValue = BlindsRangeSlider.MinimumValue;


                // When the player already holds the table maximum, every slider value becomes 0,
                // so the min and max buttons show the "can't buy more chips" toast instead of
                // sending.
                if (ObjCreditBox.TableCredit == ObjCreditBox.Max_Limit)
                {
                    BlindsRangeSlider.MinimumValue = (float)(0);
                    BlindsRangeSlider.MaximumValue = (float)(0);
                    BlindsRangeSlider.UpperValue = (float)(0);
                    BlindsRangeSlider.LowerValue = (float)(0);
                }

                // Shows the starting amount, since UpperValueChanged only reports later changes.
                lblCurrentSlidervalue.Text = (string)ObjCurrencyConverter.Convert(BlindsRangeSlider.UpperValue, typeof(string), null, App.CustCultureInfo);


                // The countdown runs only for automatic prompts; a manually opened form shows no
                // time and stays open until the player acts.
                if (!ObjCreditBox.IsManually)
                {
                    if (_timer == null)
                    {
                        _timer = new System.Timers.Timer();
                    }
                    lblTimeSpan.Text = string.Format("{0}s", timeToWait);

                    // tint holds the remaining time that UpdateTime counts down one second per
                    // tick.
                    tint = TimeSpan.FromSeconds(timeToWait);

                    // Fires UpdateTime every 1000 ms.
                    _timer.Interval = 1000;
                    _timer.Elapsed += UpdateTime;
                    _timer.Start();
                }
                else
                {
                    // Clears the time label for manually opened forms, which have no countdown.
                    lblTimeSpan.Text = "";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadCreditSetting " + ex.Message.ToString());
            }
        }

        private void BlindsRangeSliderOnUpperValueChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                // Formats the float thumb value with the customer's culture for display.
                lblCurrentSlidervalue.Text = (string)ObjCurrencyConverter.Convert(BlindsRangeSlider.UpperValue, typeof(string), null, App.CustCultureInfo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTable-BlindsRangeSliderOnUpperValueChanged " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Update the display countdown time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateTime(object sender, EventArgs e)
        {
            // Subtracts one second on the timer thread, then updates the label and checks for
            // expiry on the main thread. With 30 seconds the label shows 29s, 28s and so on down
            // to 0s, and then the page closes. The "%s" format prints only the seconds component,
            // so 90 seconds shows 29s after the first tick.
            try
            {
                tint = tint.Subtract(TimeSpan.FromSeconds(1));
                Device.BeginInvokeOnMainThread(() =>
               {
                   try
                   {
                       lblTimeSpan.Text = tint.ToString("%s") + "s";
                       if (tint.TotalSeconds <= 0)
                       {
                           // Expiry does not raise PopupClose here; OnDisappearing raises it once
                           // the pop completes.
                           IsPageOpen = false;
                           _timer.Stop();
                           _timer = null;
                           ClosePopup();
                       }
                   }
                   catch (Exception ex)
                   {
                       ModCommon.TraceLog("Error TableCreditForm-UpdateTime1 " + ex.Message.ToString());
                   }
               });

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-UpdateTime " + ex.Message.ToString());
            }
        }



        /// <summary>
        /// Buy in confirm from new user and reseat user. If user is navigating to table
        /// directly from notification screen he will enter to game table by this button.
        /// Pop up fired when new user is selecting a seat on game table (not from spectators list)
        /// or close button is pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnBtnConfirmPopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            // Sends CREDIT with the slider amount when it fits the rules, sends the whole wallet
            // credit in one below-minimum case, and otherwise shows a toast and allows another
            // tap.
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                    return;


                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                // The timer is discarded even if the amount is rejected below, so a rejected
                // confirm also ends the countdown.
                _timer = null;

                // Calculate valid amount to buy                
                double slidervalue = Math.Round(BlindsRangeSlider.UpperValue, 2);

                // Amounts are compared and sent at two decimal places.
                Double FinalTableValue = Math.Round(slidervalue, 2);
                // The amount must not exceed the wallet credit, and the credit must be positive.
                if ((FinalTableValue <= ObjCreditBox.Credit) && (ObjCreditBox.Credit > 0))
                {
                    // Normal case: the table is still below its maximum and the amount reaches the
                    // minimum.
                    if ((ObjCreditBox.TableCredit < ObjCreditBox.Max_Limit) && (slidervalue >= ObjCreditBox.Min_Limit))
                    {
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, slidervalue.ToString() });

                        if (PopupClose != null)
                        {
                            PopupClose?.Invoke();
                        }
                        ClosePopup();
                    }
                    else if ((slidervalue + ObjCreditBox.TableCredit) <= ObjCreditBox.Max_Limit && slidervalue < ObjCreditBox.Min_Limit && ModCommon.allowBelowMinRealodCredit == "Y" && IsSeated == true)
                    {
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, slidervalue.ToString() });

                        if (PopupClose != null)
                        {
                            PopupClose?.Invoke();
                        }
                        ClosePopup();
                    }
                    else
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgCantBuymoreChips"));
                        // Reset so the player can adjust the slider and confirm again.
                        ClickCounter = 0;
                    }
                }
                else if (ModCommon.allowBelowMinRealodCredit == "Y" && IsSeated == true)
                {
                    PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, ObjCreditBox.Credit.ToString() });

                    if (PopupClose != null)
                    {
                        PopupClose?.Invoke();
                    }
                    ClosePopup();
                }
                else
                {
                    // Rejected: the counter is reset for a retry and the table credit and slider
                    // amount are logged.
                    ClickCounter = 0;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgChipsNotAvalible"));
                    ModCommon.TraceLog("Table Credit = " + ObjCreditBox.TableCredit.ToString() + " SliderCount= " + slidervalue.ToString());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Seat on table button in new user entry form if slot is free, request to 
        /// new buy in form is also added.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnBtnSeatOnTable(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Unlike confirm, no limit checks run here; the slider amount goes straight into
                // SEATONTABLE with the seat number.
                ClickCounter++;
                if (ClickCounter > 1)
                    return;

                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;

                // The float thumb value is converted unrounded, so it is not cut to two decimals
                // as on the confirm path.
                Double amt = Convert.ToDouble(BlindsRangeSlider.UpperValue);

                PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, amt.ToString(), ObjCreditBox.SeatNo.ToString() });


                if (PopupClose != null)
                {
                    PopupClose?.Invoke();
                }
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Closes new user entry form if close button is clicked. New user either navigate to 
        /// notification screen or he can see game screen in read only mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Closes without sending any command; PopupClose is raised by OnDisappearing when
                // the page leaves.
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;

                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Closes new user entry form if close button is clicked. New user either navigate to 
        /// notification screen or he can see game screen in read only mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnBtnCloseSeatOnTablePopup(object sender, EventArgs args)
        {
            try
            {
                // Seat-mode close: tells the table that the credit popup for this seat was
                // dismissed, then closes.
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;

                PopupCommand?.Invoke(new string[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });

                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// when player is not seated newentry countdown timer is coming to end pagr will be
        /// closed and navigate to gametable spectatorlist or nofication screen
        /// </summary>
        public void AutoCloseForm()
        {
            try
            {
                // Public and callable from any thread, so all work, including the timer stop, is
                // marshaled to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsPageOpen = false;
                        if (_timer != null)
                        {
                            _timer.Stop();
                        }
                        _timer = null;

                        if (PopupClose != null)
                        {
                            PopupClose?.Invoke();
                        }
                        ClosePopup();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TableCreditForm-AutoCloseForm " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup-AutoCloseForm " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// updating the buttoms
        /// </summary>
        /// <param name="IsShow"></param>
        public void IsShowSeatButton(bool IsShow)
        {
            try
            {
                // Seat mode shows the seat-on-table image and its close image; confirm mode shows
                // the confirm image and the plain close image. Each mode hides the other pair.
                if (IsShow)
                {
                    ImgConfirm.IsVisible = false;
                    ImgSeatOnTable.IsVisible = true;
                    ImgClosePopup.IsVisible = false;
                    ImgClosePopupSeatOnTable.IsVisible = true;
                }
                else
                {
                    ImgSeatOnTable.IsVisible = false;
                    ImgConfirm.IsVisible = true;
                    ImgClosePopupSeatOnTable.IsVisible = false;
                    ImgClosePopup.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-IsShowSeatButton " + ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Covers every way the page leaves, including a pop started elsewhere, by stopping
                // the countdown here as well.
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }

                // Ensure PopupClose event is invoked before clearing content
                PopupClose?.Invoke();

                // Clear the content to break references
                if (this.Content != null)
                {
                    // Dropping the content removes the page's view tree, so the page is not meant
                    // to be shown again after it disappears.
                    this.Content = null;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CreditForm OnDisappearing: " + ex.Message);
            }
        }


        private void OnMinAmountClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                    return;

                // A minimum of 0 means the slider was zeroed because the table maximum is reached.
                if (BlindsRangeSlider.MinimumValue > 0.0)
                {
                    // Seated players reload with CREDIT; others take the seat from
                    // ObjCreditBox.SeatNo with SEATONTABLE.
                    if (IsSeated == true)
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MinimumValue.ToString() });
                    else
                        PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MinimumValue.ToString(), ObjCreditBox.SeatNo.ToString() });

                    if (PopupClose != null)
                    {
                        PopupClose?.Invoke();
                    }
                    ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgCantBuymoreChips"));
                    ClickCounter = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnMinAmountClick " + ex.Message.ToString());
            }
        }

        private void OnMaxAmountClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                    return;

                // A maximum of 0 means the table maximum is already reached, so nothing can be
                // bought.
                if (BlindsRangeSlider.MaximumValue > 0.0)
                {
                    if (IsSeated == true)
                    {
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MaximumValue.ToString() });
                        if (PopupClose != null)
                        {
                            PopupClose?.Invoke();
                        }
                        ClosePopup();
                    }
                    else if (BlindsRangeSlider.MaximumValue >= ObjCreditBox.Min_Limit && BlindsRangeSlider.MaximumValue <= ObjCreditBox.Max_Limit)
                    {
                        PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MaximumValue.ToString(), ObjCreditBox.SeatNo.ToString() });
                        if (PopupClose != null)
                        {
                            PopupClose?.Invoke();
                        }
                        ClosePopup();
                    }
                    else
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgCantBuymoreChips"));
                        ClickCounter = 0;
                    }
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgCantBuymoreChips"));
                    ClickCounter = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnMaxAmountClick " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// to close the popup page
        /// </summary>
        /// <returns></returns>
        public async Task ClosePopup()
        {
            try
            {

                // Pops the top of the popup stack, animated, and only when the stack is not empty.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm- ClosePopup :" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Handles the hardware back button: notifies the table and closes this page
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Same steps as the seat-mode close: stop the countdown, send CLOSECREDITPOPUP
                // with the seat number, then close.
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;

                PopupCommand?.Invoke(new string[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });

                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString());
            }
            // Returning true consumes the back press, so closing is left to the code above.
            return true;
        }


        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~CreditForm()
        {
            Dispose();
        }

        #region IDisposable Support
        public void Dispose()
        {
            try
            {
                Dispose(true);
                // Stops the finalizer from running Dispose a second time.
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-Dispose " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Wraps a zero handle with ownsHandle set to false, so disposing it releases no
        /// operating-system handle.
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        private bool disposed = false; // To detect redundant calls
        /// <summary> 
        /// Releases the held handle once
        /// </summary> 
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // Repeated calls, from the finalizer or from Dispose, return here after the first.
                if (disposed)
                    return;

                if (disposing)
                {
                    handle.Dispose();
                }
                disposed = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-Dispose " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
