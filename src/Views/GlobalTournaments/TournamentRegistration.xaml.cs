/*
 * Lets the player choose how to pay for a tournament entry (cash, tournament chips, VIP points or
 * a ticket) and sends the registration over the socket. On appearing, the page copies fields from
 * tournamentInfo, which the caller sets, into the bound TournamentViewModel. It then starts async
 * fetches of the registration status and the ticket list, and enables only the payment tabs the
 * player is allowed to use and can afford. Each tab is a pair of stacked buttons: the one whose
 * Btn2 has opacity 1 counts as selected, and SetTab and CheckRegistrationType use that to set
 * TournamentType. OnOK turns that type into a tab-separated REGISTERPLAYER line, and the exit
 * paths raise TournyRegisterCommand.
 */
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Tournament;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentRegistration : PopupPage
    {
        /// <summary>
        /// View model used as the BindingContext; it holds the registration status, the ticket list
        /// and the texts shown on the page.
        /// </summary>
        private TournamentViewModel tvm;
        /// <summary>
        /// Must be assigned before the page appears, because OnAppearing and SetRegistrationList
        /// read it. If it is null, the exception is caught and logged, and the page keeps its
        /// defaults.
        /// </summary>
        public TournamentInfo tournamentInfo;
        /// <summary>
        /// One of "R", "TC", "VP" or "TK". SetTab and CheckRegistrationType set it, and OnOK uses
        /// it to pick the message; it stays null until one of them runs.
        /// </summary>
        private string TournamentType;
        /// <summary>
        /// Cleared in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Set to true only in GetTourTicketList when the first ticket number is non-null, and
        /// never reset for this instance.
        /// </summary>
        private bool IsTicketExists = false;
        /// <summary>
        /// Raised before or while the page closes: by the close button, a successful OK, cancel,
        /// deposit and the back button.
        /// </summary>
        public event RegisterCommandDelegate TournyRegisterCommand;
        /// <summary>
        /// Formats amounts as strings using App.CustCultureInfo.
        /// </summary>
        CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();
        /// <summary>
        /// The view model is created and bound before InitializeComponent, so XAML bindings resolve
        /// against it from the start.
        /// </summary>
        public TournamentRegistration()
        {
            tvm = new TournamentViewModel(0);
            BindingContext = tvm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                tvm.GenericTicket = tournamentInfo.GenericTicket;
                tvm.SpecificTicket = tournamentInfo.SpecificTicket;
                // Tournamentid must be numeric; otherwise Convert throws, and the remaining setup
                // is skipped and logged.
                tvm.TourID = Convert.ToInt32(tournamentInfo.Tournamentid);
                // BuyIn is dash-separated, for example "10-1", which shows as the converted 11.
                // "FREEROLL" skips the split because it has no second part to index.
                if (tournamentInfo.BuyIn != "FREEROLL")
                    tvm.BuyIn = (string)ObjCurrencyConverter.Convert(Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[0]) + Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[1]), typeof(string), null, App.CustCultureInfo);
                tvm.TourneyChips = tournamentInfo.TourneyChips;
                tvm.VipPoints = tournamentInfo.VipPoints;
                tvm.IsFreeRoll = tournamentInfo.IsFreeRoll;
                tvm.RegisterTicketNote = "";
                // Async void and not awaited, so the status may still be loading when
                // SetRegistrationList runs. Only OnOK reads the result.
                GetTourRegStatus(tvm.TourID);
                // Runs before the ticket list arrives; GetTourTicketList may later overwrite
                // TicketName and switch to the tickets tab.
                SetRegistrationList();
                // When the tournament accepts no tickets, the "no ticket" text is set directly, in
                // Spanish when Lang is "es" and in English otherwise.
                if (tournamentInfo.AcceptTicket == "Y")
                {
                    GetTourTicketList();
                }
                else
                {
                    if (SettingsImplementationChanges.Lang == "es")
                    {
                        tvm.TicketName = "No se encontró ticket";
                    }
                    else
                    {
                        tvm.TicketName = "No Ticket Found";
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the page stays with whatever was assigned before the
                // failure.
                ModCommon.TraceLog("Error TournamentRegistration OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Async void, so a fault in the awaited call can only be caught here and never reaches the
        /// caller.
        /// </summary>
        public async void GetTourRegStatus(long TourID)
        {
            try
            {
                await tvm.GetTournamentRegStatus(TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourRegStatus " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Awaits the ticket list, fills the picker with the ticket numbers and preselects the
        /// first one. When that first entry is non-null, it marks a ticket as existing and selects
        /// the tickets tab. A null or empty list falls through to the "no ticket" text and note.
        /// </summary>
        public async void GetTourTicketList()
        {
            try
            {
                tvm.tourTickets = await tvm.TourTicketList();

                if (tvm.tourTickets != null)
                {
                    // Keeps the list order and any duplicates, so the picker shows exactly what
                    // the server returned.
                    var TicketNo = tvm.tourTickets.Select(x => x.TicketNo).ToList().ToList();

                    if (TicketNo.Count > 0)
                    {
                        TicketPicker.ItemsSource = TicketNo;
                        // Only the bound TicketName is preset; the picker's SelectedIndex is not
                        // changed.
                        tvm.TicketName = TicketNo[0];
                        if (tvm.TicketName != null)
                        {
                            IsTicketExists = true;
                            SetTab("TICKETS");
                        }
                    }
                }

                // Also reached when the list is null or empty, because IsTicketExists is still
                // false in those cases.
                if (!IsTicketExists)
                {
                    tvm.TicketName = "No Ticket Found";
                    tvm.RegisterTicketNote = App.translateExtension.TranslateTextValue("TMsgTourTicketNotAvalible");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourTicketList " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets up the tabs in one of two ways depending on IsFreeRoll. For a freeroll, every tab
        /// that is allowed and affordable is enabled and highlighted, and the cash tab is left
        /// unhighlighted. Otherwise tabs are only enabled, and cash is highlighted when the balance
        /// covers the fee.
        /// </summary>
        private void SetRegistrationList()
        {
            try
            {
                if (tournamentInfo.BuyIn == "FREEROLL")
                {
                    tournamentInfo.BuyIn = "FREEROLL";
                }
                else
                {
                    // TourFeeTotal is the sum of the first two parts: "10-1-0.5" gives 11, and a
                    // third part is ignored. The cash check below compares against this sum.
                    tvm.TourFeeTotal = Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[0]) + Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[1]);
                }

                // When several tabs end up with Btn2 at opacity 1, CheckRegistrationType picks the
                // first in this order: cash, chips, VIP, tickets.
                if (tvm.IsFreeRoll == "Y")
                {
                    // Needs both the allow flag and a balance at least the required chips.
                    // Otherwise the controls keep their XAML state.
                    if (tournamentInfo.IsAllowRegWithTournyChip == true && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints == true && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    // The ticket tab is enabled whenever the tournament accepts tickets, even if
                    // the player holds none; the note then explains it.
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;

                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;

                        // IsTicketExists is true here only if an earlier ticket fetch on this same
                        // instance has already finished.
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = App.translateExtension.TranslateTextValue("TMsgTourTicketNotAvalible");
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }
                    // In a freeroll the cash tab is shown but never selected.
                    PayCashBtn1.Opacity = 1;
                    PayCashBtn2.Opacity = 0;
                }
                else
                {
                    // Unlike the freeroll branch, opacities are not changed here, so the selection
                    // comes from the cash check or from the user.
                    if (tournamentInfo.IsAllowRegWithTournyChip == true && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints == true && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    // Cash is enabled and selected only when PlayerChip is at least TourFeeTotal.
                    if (App.objMainUserViewModel.PlayerChip >= tvm.TourFeeTotal)
                    {
                        PayCashBtn1.IsEnabled = true;
                        PayCashBtn2.IsEnabled = true;
                        LblPayCash.IsEnabled = true;
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        LblPayCash.TextColor = Color.White;

                        // Splits BuyIn into base fee, service fee and an optional third amount,
                        // each converted for display.
                        string[] BuyIn = tournamentInfo.BuyIn.Split('-');
                        string convertedFee = "";

                        if (BuyIn.Length >= 2)
                        {
                            string convertedBaseFee = (string)ObjCurrencyConverter.Convert(Convert.ToDouble(BuyIn[0]), typeof(string), null, App.CustCultureInfo);
                            string convertedServicesFee = (string)ObjCurrencyConverter.Convert(Convert.ToDouble(BuyIn[1]), typeof(string), null, App.CustCultureInfo);
                            // With only two parts the third amount is shown as "0".
                            string convertedRakeFee = BuyIn.Length > 2 ? (string)ObjCurrencyConverter.Convert(Convert.ToDouble(BuyIn[2]), typeof(string), null, App.CustCultureInfo) : "0";

                            // Parses the text before the first space of the converted third
                            // amount. A value of 2 or less is displayed as "0", so 1.5 shows as 0.
                            if (Convert.ToDouble(convertedRakeFee.Split(' ')[0]) <= 2)
                            {
                                convertedRakeFee = "0";
                            }

                            // Concatenate the converted fees with "+" in between
                            convertedFee = convertedBaseFee + " + " + convertedServicesFee + " + " + convertedRakeFee;
                        }
                        // If BuyIn has fewer than two parts, convertedFee stays empty inside the
                        // question text.
                        if(SettingsImplementationChanges.Lang == "es")
                            tvm.RegisterTicketNote = "¿Quieres pagar  " + convertedFee +" por este evento?";
                        else
                            tvm.RegisterTicketNote = "Do you wish to pay " + convertedFee + " for this event?";

                    }
                    else
                    {
                        // The cash tab stays disabled, and the note says the balance is too low.
                        tvm.RegisterTicketNote = App.translateExtension.TranslateTextValue("TMsgBalanceNotAvalible");
                    }
                    // Same ticket setup as in the freeroll branch, but without highlighting the
                    // tab.
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;

                        // If no ticket is known yet, the ticket note replaces the cash question
                        // set above.
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = App.translateExtension.TranslateTextValue("TMsgTourTicketNotAvalible");
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetRegistrationList " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// The tab handlers only call SetTab; which tabs can be tapped is decided in
        /// SetRegistrationList.
        /// </summary>
        public void OnPayCash(object sender, EventArgs args)
        {
            try
            {
                SetTab("CASH");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayCash " + ex.Message.ToString());
            }
        }
        public void OnPayTourneyChips(object sender, EventArgs args)
        {
            try
            {
                SetTab("TOURNEYCHIPS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayTourneyChips " + ex.Message.ToString());
            }
        }
        public void OnPayVIPPoints(object sender, EventArgs args)
        {
            try
            {
                SetTab("VIPPOINTS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayVIPPoints " + ex.Message.ToString());
            }
        }
        public void OnUseTickets(object sender, EventArgs args)
        {
            try
            {
                SetTab("TICKETS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnUseTickets " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Opens the picker once a ticket list object exists, even if it is empty.
        /// </summary>
        public void OnTapSelectTicket(object sender, EventArgs args)
        {
            try
            {
                if (tvm.tourTickets != null)
                {
                    TicketPicker.Focus();
                    TicketPicker.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnTapSelectTicket " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Shows the chosen tab's Btn2 and every other tab's Btn1, so exactly one tab appears
        /// selected. It also records TournamentType and updates the note. An unknown name changes
        /// nothing.
        /// </summary>
        private void SetTab(string RegisterOn)
        {
            try
            {
                switch (RegisterOn)
                {
                    case "CASH":
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        TournamentType = "R";
                        // Shows the raw BuyIn string, for example "10-1", not the converted
                        // amounts.
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";
                        break;
                    case "TOURNEYCHIPS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        TournamentType = "TC";
                        tvm.RegisterTicketNote = "Do you wish to pay by Tournament chips " + tournamentInfo.TourneyChips.ToString() + " for this event?";
                        break;
                    case "VIPPOINTS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        TournamentType = "VP";
                        tvm.RegisterTicketNote = "Do you wish to pay by VIP Points " + tournamentInfo.VipPoints.ToString() + " for this event?";
                        break;
                    case "TICKETS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;
                        TournamentType = "TK";
                        // Without a ticket the note is left as it was, which is the "not
                        // available" message set earlier.
                        if (IsTicketExists)
                        {
                            tvm.RegisterTicketNote = "Congratulations!!! You already have a ticket for this tournament.";
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetTab " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// The close button raises the event and then pops the top popup.
        /// </summary>
        private void OnBtnClosePopup(object o, EventArgs args)
        {
            TournyRegisterCommand?.Invoke();
            ClosePopup();
        }
        /// <summary>
        /// Works out the payment type from which Btn2 is fully opaque, checking cash, chips, VIP
        /// and then tickets. If none is, TournamentType keeps its previous value.
        /// </summary>
        public void CheckRegistrationType()
        {
            if (PayCashBtn2.Opacity == 1)
            {
                TournamentType = "R";
            }
            else if (TourneyChipsBtn2.Opacity == 1)
            {
                TournamentType = "TC";
            }
            else if (VIPPointsBtn2.Opacity == 1)
            {
                TournamentType = "VP";
            }
            else if (UseTicketsBtn2.Opacity == 1)
            {
                TournamentType = "TK";
            }
        }
        /// <summary>
        /// Checks the registration status and builds at most one REGISTERPLAYER message. It sends
        /// that message followed by CREDITINFO and closes the page; if no message was built, it
        /// shows a toast explaining why.
        /// </summary>
        private void OnOK(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                CheckRegistrationType();
                // REGALWD comes from the status fetched in OnAppearing. If that status is still
                // null, the exception is caught and logged, and nothing is sent.
                if (tvm.playerRegStatus.REGALWD == "Y")
                {
                    string msg = string.Empty;

                    // Zero MinLimit with WithOutTicket "true" registers with the FREEROLLTICKET
                    // field and method "O", whatever tab is selected.
                    if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) == 0 && tvm.WithOutTicket == "true")
                    {
                        msg = string.Format("REGISTERPLAYER\t{0}\t{1}\tFREEROLLTICKET\tR\t{2}\tO\t{3}\n",
                            tvm.TourID,
                            App.objMainUserViewModel.UserEmail,
                            ModCommon.MyIPAddress,
                            ModCommon.CurrentDevice);
                    }
                    else if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) >= 0 &&
                        TournamentType == "R" && App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        // The fields are tab-separated and end with a newline, in this order:
                        // command, tour id, email, ticket (empty), "R", IP address, method ("RM"
                        // for cash), device.
                        msg = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tRM\t{3}\n",
                            tvm.TourID,
                            App.objMainUserViewModel.UserEmail,
                            ModCommon.MyIPAddress,
                            ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        // For chips and VIP points, the player's balance is compared with
                        // MinLimit, not with the tournament's TourneyChips or VipPoints.
                        msg = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tTC\t{3}\n",
                            tvm.TourID,
                            App.objMainUserViewModel.UserEmail,
                            ModCommon.MyIPAddress,
                            ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        msg = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tVP\t{3}\n",
                            tvm.TourID,
                            App.objMainUserViewModel.UserEmail,
                            ModCommon.MyIPAddress,
                            ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "TK" && tvm.TicketName != "Select Ticket" && tvm.TicketName != "No Ticket Found" && !String.IsNullOrEmpty(tvm.TicketName))
                    {
                        // Takes the text before the first '|', trimmed, as the ticket number:
                        // "AB12 | x" gives "AB12".
                        string ticketNo = tvm.TicketName.Split('|')[0].ToString().Trim();
                        msg = string.Format("REGISTERPLAYER\t{0}\t{1}\t{2}\tR\t{3}\tTK\t{4}\n",
                            tvm.TourID,
                            App.objMainUserViewModel.UserEmail,
                            ticketNo,
                            ModCommon.MyIPAddress,
                            ModCommon.CurrentDevice);
                    }

                    // The sends are not awaited, so the page raises the event and closes right
                    // after queuing both messages.
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(msg);
                        LanmeRen.UtilityClasses.AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));
                        TournyRegisterCommand?.Invoke();
                        ClosePopup();
                    }
                    else if (TournamentType == "TK" && (String.IsNullOrEmpty(tvm.TicketName) || tvm.TicketName == "Select Ticket" || tvm.TicketName == "No Ticket Found"))
                    {
                        // The failure toasts mirror the send conditions in the same order;
                        // shortfalls for cash, and cases with no type, fall through to the generic
                        // balance message.
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTourTicketNotAvalible"));
                    }
                    else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTourChipsNotAvalible"));
                    }
                    else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTourVIPPointNotAvalible"));
                    }
                    else
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgBalanceNotAvalible"));
                    }
                }
                else
                {
                    // Any REGALWD other than "Y" is reported as already registered.
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgAlreadyRegister"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnOK " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Cancel raises the event and then pops the top popup.
        /// </summary>
        private void OnBtnCancel(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                TournyRegisterCommand?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnCancel " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Queues the cashier deposit page on the main thread unless it is already on top of the
        /// modal stack. The popup is closed and the event raised without waiting for that push, and
        /// errors inside the queued action are swallowed.
        /// </summary>
        private void OnBtnDepositClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (Navigation.ModalStack.Count() == 0 || Navigation.ModalStack.Last().GetType() != typeof(Cashier.CashierHomePage))
                        {
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new Cashier.CashierHomePage("DEPOSIT"));
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
                ClosePopup();
                TournyRegisterCommand?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnDeposit " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Copies the chosen item's text into TicketName, which OnOK later splits on '|', and hides
        /// the picker. An index of -1 is ignored.
        /// </summary>
        private void TicketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (TicketPicker.SelectedIndex >= 0)
                {
                    tvm.TicketName = TicketPicker.Items[TicketPicker.SelectedIndex];
                    TicketPicker.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration TicketPicker_SelectedIndexChanged " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Pops whatever popup is on top of the stack, and only when the stack is non-empty.
        /// Because it is async void, callers carry on before the pop finishes.
        /// </summary>
        public async void ClosePopup()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// Raises the event but returns false, so the back press is not marked as handled here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();

            return false;
        }
        /// <summary>
        /// Clears IsPageOpen whenever the popup leaves the screen, whichever path closed it.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
