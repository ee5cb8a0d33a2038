/*
 * Shows a tournament deal popup that lists each player's proposed payout and counts down until it
 * closes itself. LoadTourneyDealInfo parses a pipe-separated deal string into rows, binds them to
 * the list and starts a one-second timer from PopupTime minus ElapsedTime. UpdateTime lowers the
 * shared remaining time on each tick and calls ClosePopup when it reaches zero. The accept, reject
 * and close handlers raise PopupCommand before calling ClosePopup, which hides the view, stops the
 * timer and drops it so the next load builds a new one.
 */
using System;
using System.Collections.ObjectModel;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.Views.CocossharpGameTable;
using BraroDex.UtilityClasses;


namespace BraroDex.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyDealDetailsView : ContentView
    {
        /// <summary>
        /// Raised with a one-element array holding "ICMACCEPT" for accept, or "ICMDECLINED" for
        /// reject or close.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;

        ObservableCollection<DealDataClass> TourneyDealPlayerlist = new ObservableCollection<DealDataClass>();
 
        System.Timers.Timer DealPopupOpenTimer = new System.Timers.Timer();
        /// <summary>
        /// Remaining countdown time, set by LoadTourneyDealInfo and lowered by UpdateTime on the
        /// timer's thread.
        /// </summary>
        TimeSpan tint;
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create("TimerCount", typeof(string), typeof(TourneyDealDetailsView), "0", defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);
        public static readonly BindableProperty ReadyToDealProperty = BindableProperty.Create("ReadyToDeal", typeof(string), typeof(TourneyDealDetailsView), "0", defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        public string TimerCount
        {
            get { return (string)GetValue(TimerCountProperty); }
            set { SetValue(TimerCountProperty, value); }
        }
        public string ReadyToDeal
        {
            get { return (string)GetValue(ReadyToDealProperty); }
            set { SetValue(ReadyToDealProperty, value); }
        }

        public TourneyDealDetailsView()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this view's own
            // bindable properties, such as TimerCount.
            BindingContext = this;
            InitializeComponent();

        }

//----------------------------
//Load SIT & GO Tournament ICM DEAL & TIMER DATA
//----------------------------
        public void LoadTourneyDealInfo(String DealData, Int32 PopupTime,Int32 ElapsedTime)
        {                    
            // All work is posted to the main thread because it changes the list's ItemsSource and
            // bindable properties.
            Device.BeginInvokeOnMainThread(() => {
                try
                {
                    // Clearing first means each load replaces the rows; an empty DealData leaves
                    // the list empty and skips the ItemsSource assignment.
                    TourneyDealPlayerlist.Clear();
                    if (DealData != "")
                    {
                        String[] PlayersDealDetails = DealData.Split('|');
                        if (PlayersDealDetails.Length > 0)
                        {
                            for (Int32 k = 0; k < PlayersDealDetails.Length; k++)
                            {
                                // An entry such as "1]name-500" splits into {"1", "name", "500"};
                                // an entry with fewer than three parts throws, and the catch logs
                                // it and skips the remaining entries.
                                String[] TD = PlayersDealDetails[k].Split(']', '-');
                                // The row whose name part equals the signed-in user's email is
                                // drawn yellow, and every other row white.
                                String PlayerColor = (TD[1].Trim() == App.objMainUserViewModel.UserEmail) ? "#FFFF00" : "#FFFFFF";                               
                                TourneyDealPlayerlist.Add(new DealDataClass()
                                {
                                    PlayerSrNo = TD[0].Trim(),
                                    PlayerName = TD[1].Trim(),
                                    PlayerPayout = TD[2].Trim(),
                                    PlayerColor = PlayerColor
                                });
                            }
                        }
                        TourneyDealPlayerList.ItemsSource = TourneyDealPlayerlist;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 1]" + ex.Message.ToString() + ex.StackTrace);
                }

                
                // This is a separate try block, so the countdown still starts even if parsing the
                // deal data failed.
                try
                {   
                    // For example, PopupTime 30 and ElapsedTime 12 give 18 seconds left, shown
                    // first as "18 sec".
                    Int32 DsplCnt = PopupTime - ElapsedTime;                   
                    if (DealPopupOpenTimer == null)
                    {
                        DealPopupOpenTimer = new System.Timers.Timer();
                    }
                    TimerCount =string.Format("{0} sec", DsplCnt);
                    TimeSpan t = TimeSpan.FromSeconds(Convert.ToInt32(DsplCnt));
                    string duration = t.ToString(@"hh\:mm\:ss");
                    // The value goes through an hh:mm:ss string, so 18 becomes "00:00:18" and is
                    // parsed back into tint.
                    tint = TimeSpan.ParseExact(duration, @"hh\:mm\:ss", System.Globalization.CultureInfo.InvariantCulture);

                    DealPopupOpenTimer.Interval = 1000;
                    // Removing the handler before adding it keeps a reused timer from running
                    // UpdateTime twice per tick.
                    DealPopupOpenTimer.Elapsed -= UpdateTime;
                    DealPopupOpenTimer.Elapsed += UpdateTime;
                    DealPopupOpenTimer.Start();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 2]" + ex.Message.ToString() + ex.StackTrace);
                }              
            });
            
        }
        void UpdateTime(Object sender, EventArgs e)
        {
            try
            {
                // System.Timers.Timer raises Elapsed off the UI thread, so the label text is
                // posted to the main thread below.
                tint = tint.Subtract(TimeSpan.FromSeconds(1));
                // Ticks use mm:ss, so after the first tick 18 seconds becomes "00:17 sec", in a
                // different format from the initial "18 sec".
                string count = tint.ToString(@"mm\:ss") + " sec";
                Device.BeginInvokeOnMainThread(() => { TimerCount = count; });

                // With 18 seconds left, this is true on the eighteenth tick.
                if (tint.Minutes == 0 && tint.Seconds == 0)
                {
                    ClosePopup();
                }

            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo-UpdateTime " + ex.Message.ToString());
            }
        }

//----------------------------
//            Events
//----------------------------
        void OnBtnAccept(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            // If a PopupCommand handler throws, ClosePopup is skipped and the error is only
            // logged.
            try
            {   PopupCommand?.Invoke(new System.String[] { "ICMACCEPT" });
                ClosePopup();
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnAccept " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        void OnBtnReject(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new System.String[] { "ICMDECLINED" });
                ClosePopup();
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnReject " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        void OnBtnClosePopup(System.Object sender, System.EventArgs args)
        {
            try
            {
                // Closing the popup sends the same decline command as the reject button.
                PopupCommand?.Invoke(new System.String[] { "ICMDECLINED" });
                ClosePopup();
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        public void ClosePopup()
        {
            try
            {                
                // The hide and timer stop are posted to the main thread, so ClosePopup returns
                // before they take effect.
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                        this.IsVisible = false;

                        if (DealPopupOpenTimer != null)
                        {
                            DealPopupOpenTimer.Stop();
                        }
                        // Setting the timer to null makes the next LoadTourneyDealInfo call create
                        // a fresh timer.
                        DealPopupOpenTimer = null;                       
                    }
                    catch (System.Exception ex)
                    {
                        ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup INNER " + ex.Message.ToString());
                    }
                });
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup " + ex.Message.ToString());
            }
        }

    }
}
