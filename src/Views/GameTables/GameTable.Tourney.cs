/*
 * Turns tournament commands into what a tournament table shows. TourneyCommand takes a command and
 * its fields, moves onto the main thread, and there updates the info bar's labels, the rebuy
 * button or the pot, or loads and shows one of the three tournament popups. Field and Number read
 * fields by index without throwing, so a short or malformed command leaves text empty or values at
 * zero instead of failing. The popups' own buttons reach All_PopupCommand once WireTourneyViews
 * has run, which happens on the first command handled, and the table's rebuy button sends that
 * same handler a single-rebuy request.
 */
using System;
using System.Globalization;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    /// <summary>
    /// A tournament table's own verbs, forwarded by the view model: the level and its time, the breaks, the rebuy and add-on offers
    /// (TourneyAddOnRebuyView), the final table's deal (TourneyDealDetailsView), the player's place and prize (TournamentWinnerView).
    /// The views' buttons come back through All_PopupCommand (REBUYBREAK1/2, ADDON, ICMACCEPT, ICMDECLINED).
    /// </summary>
    public partial class GameTable
    {
        /// <summary>
        /// Set on the first call of WireTourneyViews so the popup handlers are attached at most
        /// once; without it every command would add another handler, and each popup click would
        /// reach All_PopupCommand once per command received.
        /// </summary>
        bool tourneyViewsWired;

        void WireTourneyViews()
        {
            if (tourneyViewsWired)
                return;
            tourneyViewsWired = true;
            ObjTourneyAddOnRebuyView.PopupCommand += obj => All_PopupCommand(obj);
            ObjTourneyDealDetailsView.PopupCommand += obj => All_PopupCommand(obj);
        }

        /// <summary>
        /// Adds an English ordinal suffix to a place given as text, and returns the text unchanged
        /// when it is not an integer. The teens 11 to 13 take "th" whatever their last digit: "112"
        /// gives 112 % 100 = 12, so "112th", while "22" gives 22 % 10 = 2, so "22nd".
        /// </summary>
        static string Ordinal(string place)
        {
            if (!int.TryParse(place, out int n))
                return place;
            return n + (n % 100 is 11 or 12 or 13 ? "th" : (n % 10) switch { 1 => "st", 2 => "nd", 3 => "rd", _ => "th" });
        }

        /// <summary>
        /// Reads field i as an invariant-culture number, so "12.5" parses the same under every
        /// device locale; a missing or unparsable field gives 0.
        /// </summary>
        static double Number(string[] c, int i) => c.Length > i && double.TryParse(c[i], NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0;
        /// <summary>
        /// Field i, or an empty string when the array is too short, so labels built from absent
        /// fields show nothing rather than throwing.
        /// </summary>
        static string Field(string[] c, int i) => c.Length > i ? c[i] : string.Empty;

        /// <summary>
        /// Handles one tournament command: c is taken before the hop to the main thread, every UI
        /// change runs there, and any exception is logged with the command name instead of escaping
        /// the dispatched action. Commands not listed here only make the info bar visible.
        /// </summary>
        void TourneyCommand(CmdEventArgs e)
        {
            string[] c = e.objCommandDetails;
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Wiring here, on the main thread, has the popups forwarding their buttons
                    // before any of them is shown below.
                    WireTourneyViews();
                    TourneyInfoBar.IsVisible = true;
                    switch (e.command)
                    {
                        case "STARTTOURNAMENT":
                            lblTourneyStatus.Text = "The tournament has started.";
                            break;
                        case "LEVEL":                                                   // [1] SB [2] BB [3] ante [4] level
                            // With fields "50", "100", "10", "3" this reads "Level 3: blinds
                            // 50/100, ante 10"; the level prefix needs a fifth element, and the
                            // ante is left out when its field is absent, not numeric, or zero.
                            lblTourneyLevel.Text = (c.Length > 4 ? "Level " + c[4] + ": " : "") + "blinds " + Field(c, 1) + "/" + Field(c, 2) + (Number(c, 3) > 0 ? ", ante " + c[3] : "");
                            break;
                        case "LEVELTIME":                                               // [1] seconds to the next level
                            lblTourneyLevelTime.Text = "Next level in " + Field(c, 1) + "s";
                            break;
                        case "MOVEANTE":
                            MainPot.PlayerChipValue = Number(c, 1);
                            break;
                        case "BREAKTIME":
                            lblTourneyStatus.Text = "Break: " + Field(c, 1) + "s";
                            break;
                        case "CLEARBREAK":
                            lblTourneyStatus.Text = "The break is over.";
                            break;
                        case "ACTIVATEREBUY":
                            btnTourneyRebuy.IsVisible = true;
                            break;
                        case "DEACTIVATEREBUY":
                        case "REBUYPERIODEXPIRED":
                            btnTourneyRebuy.IsVisible = false;
                            lblTourneyStatus.Text = "The rebuy period is over.";
                            break;
                        case "REBUYPOPUP":                                              // [1] text [2] seconds [3] cost [4] chips [5] rebuys so far [6] twice allowed [7] balance
                            // Empty time and cost fall back to "30" and "0"; twice-rebuy is true
                            // only for the text "True" in any letter case, and a missing count or
                            // balance becomes 0.
                            ObjTourneyAddOnRebuyView.LoadTourneyAddonRebuyInfo(new TournamentRebuyAddOnData
                            {
                                HeaderText = App.translateExtension.TranslateTextValue("lblRebuyHeader"),
                                TotalTime = Field(c, 2).Length > 0 ? c[2] : "30",
                                RubuyCost = Field(c, 3).Length > 0 ? c[3] : "0",
                                ChipsToAdded = Field(c, 4),
                                TotalRebuys = Number(c, 5),
                                IsTwiseRebuy = string.Equals(Field(c, 6), "True", StringComparison.OrdinalIgnoreCase),
                                EligibleBalance = Number(c, 7),
                            });
                            ObjTourneyAddOnRebuyView.IsVisible = true;
                            break;
                        case "REBUYCOUNT":                                              // [1] rebuys so far [2] this one
                            btnTourneyRebuy.IsVisible = false;
                            lblTourneyStatus.Text = "Rebuys: " + Field(c, 1);
                            break;
                        case "REBUYFAILED":
                            CustomToast.ShortMessage(Field(c, 1));
                            break;
                        case "ADDONCHIPS":                                              // [1] seconds [2] chips [3] cost
                            // The add-on offer reuses the rebuy popup with a fixed header and only
                            // time, chips and cost set; the time defaults to "30" as for a rebuy.
                            ObjTourneyAddOnRebuyView.LoadTourneyAddonRebuyInfo(new TournamentRebuyAddOnData
                            {
                                HeaderText = "ADD ON",
                                TotalTime = Field(c, 1).Length > 0 ? c[1] : "30",
                                AddOnChips = Number(c, 2),
                                AddOnAmount = Number(c, 3),
                            });
                            ObjTourneyAddOnRebuyView.IsVisible = true;
                            break;
                        case "FINALTBL":
                            lblTourneyStatus.Text = "Final table";
                            break;
                        case "VISIBLEICM":                                              // the slide-up panel's "Make a Deal" box (ICM true/false) shows
                            // The slide-up panel may not exist yet, in which case only the status
                            // text changes.
                            if (slideUp != null)
                                slideUp.IsDealEnable = true;
                            lblTourneyStatus.Text = "A deal is offered.";
                            break;
                        case "FINALDEAL":                                               // [1] n]name-amount|... [2] seconds [3] seconds gone
                            // The cast truncates both timings to whole seconds, so 12.7 becomes
                            // 12; missing values give 0.
                            ObjTourneyDealDetailsView.LoadTourneyDealInfo(Field(c, 1), (int)Number(c, 2), (int)Number(c, 3));
                            ObjTourneyDealDetailsView.IsVisible = true;
                            break;
                        case "ICMAGREEDCOUNT":                                          // [1] agreed [2] asked
                            // The popup shows "agreed/asked", for example "2/3", and the status
                            // line spells the same two numbers out.
                            ObjTourneyDealDetailsView.ReadyToDeal = Field(c, 1) + "/" + Field(c, 2);
                            lblTourneyStatus.Text = "Deal: " + Field(c, 1) + " of " + Field(c, 2) + " agree";
                            break;
                        case "ICMDECLINED":
                            ObjTourneyDealDetailsView.ClosePopup();
                            lblTourneyStatus.Text = "The deal was declined: the tournament goes on.";
                            break;
                        case "NEWTABLEID":
                            lblTourneyStatus.Text = "Moved to table " + Field(c, 1);
                            break;
                        case "TOURNAMENTPAYOUT":                                        // [1] place [2] prize [3] tournament
                            // The tournament name comes from field 3 when present, otherwise from
                            // the view model; a place of "3" is shown as "3rd", and a missing
                            // prize as 0.
                            ObjTournamentWinnerView.AddMessage(Field(c, 3).Length > 0 ? c[3] : objGameTablesViewModel.TourneyName, Number(c, 2), Ordinal(Field(c, 1)));
                            ObjTournamentWinnerView.IsVisible = true;
                            break;
                        case "TOURNAMENTFINISHED":                                      // [1] winner
                            HideActionControlButtons();
                            lblTourneyStatus.Text = "The tournament is over: " + Field(c, 1) + " wins.";
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error GameTable-TourneyCommand " + e.command + " " + ex.Message);
                }
            });
        }

        /// <summary>The table's rebuy button (shown while a rebuy is open to the player): one rebuy.</summary>
        private void OnTourneyRebuyClicked(object sender, EventArgs e)
        {
            // Sends the same REBUYBREAK1 request as the rebuy popup's single-rebuy button; the
            // returned task is discarded, so the click handler does not wait for it.
            _ = All_PopupCommand(new[] { "REBUYBREAK1" });
        }
    }
}
