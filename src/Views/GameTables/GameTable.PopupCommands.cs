/*
 * Turns popup commands into tab-separated, newline-terminated protocol messages sent through the
 * view model's socket client, and places community cards on the table. The first element of each
 * command array picks the action, and the later elements supply its fields. FOLD and CHECK also
 * hide the local action and bet controls. Some commands add to BoughtInChips, request CREDITINFO
 * through the DB socket manager, leave the table or open the cashier modally. The card method
 * fills only blank, idle card slots and records each shown card in CurrentHandDeatials. Both
 * methods catch exceptions and log them through ModCommon.TraceLog instead of passing them on.
 */
using BraroDex.CrossPlatformService;
using BraroDex.CrossPlatformService.Implementation;
using BraroDex.CrossPlatformService.SoundService;
using BraroDex.Custom.CustomImageCropper;
using BraroDex.Models;
using BraroDex.Services;
using BraroDex.Services.Dialogs;
using BraroDex.Services.Dialogs.Implementation;
using BraroDex.UtilityClasses;
using BraroDex.Views.AutoPopups;
using BraroDex.Views.Cashier;
using BraroDex.Views.GameSettings;
using BraroDex.Views.GameTables.Android_Implemention;
using BraroDex.Views.GameTables.Tutorial;
using BraroDex.Views.SignUpLogin;
using BraroDex.Views.TransactionPopups;
using BraroDex.Views.TransactionPopups.FreerollBuyintritypePoup;
using BraroDex.Views.TransactionPopups.TournamentPopup.Deposit;
using BraroDex.Views.TransactionPopups.TournamentPopup.Tournaments;
using BraroDex.Views.TransactionPopups.TournamentPopup.Withdrawal;
using ProgressRingControl.Forms.Plugin;
using Rg.Plugins.Popup.Extensions;
using SkiaSharp.Views.Forms;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using AppServices = LanmeRen.UtilityClasses.AppServices;
using Views.CustomControls.TurnTimer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Timer = System.Timers.Timer;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        #region ### PopUp DataTrigger Events ###

        /// <summary>
        /// Each case reads its own indexes of objCommandParameter, for example [1] to [3] for EMOJI
        /// and [2] as the chip amount for CREDIT and SEATONTABLE. If an index is missing, the
        /// IndexOutOfRangeException is caught below and logged, so that command is dropped. Unknown
        /// commands reach default and do nothing.
        /// </summary>
        private async Task All_PopupCommand(string[] objCommandParameter)
        {
            try
            {
                switch (objCommandParameter[0])
                {
                    case "ICMDECLINED":

                        // One call sends two protocol lines, ICMDECLINED false and then ICM false.
                        // The format string has no placeholders, so it is sent exactly as written.
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("ICMDECLINED\tfalse\nICM\tfalse\n"));

                        try
                        {
                            // This is wrapped in its own try, so a failure here is logged
                            // separately after the decline has already been sent.
                            if (slideUp != null)
                                slideUp.IsReadyToDeal = false;
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog($"ERROR ICMDECLINED MESSAGE : {ex.Message} STACK STRACE : {ex.StackTrace} ");
                        }
                        break;

                    case "ICMACCEPT":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("ICMACCEPT\ttrue\n"));
                        break;

                    case "CREDIT":
                        // The amount is parsed before anything is sent, so a non-numeric [2]
                        // throws here and nothing goes out. For example, BoughtInChips 100 with
                        // "50" becomes 150.
                        BoughtInChips += Convert.ToDouble(objCommandParameter[2]);
                        if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            // Placeholders {0} and {2} are reused for the BACK line. With user u,
                            // amount 50 and table 7, this sends
                            // "RELOADCREDIT\tu\t50\t7\nBACK\tu\t7\n".
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("RELOADCREDIT\t{0}\t{1}\t{2}\nBACK\t{0}\t{2}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[2], objTable.tableid));
                        }

                        // This runs even when SendCommand is null, and the call is not awaited.
                        AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));

                        break;

                    case "EMOJI":
                        // When emoticons are disabled, nothing is sent and only a translated toast
                        // is shown.
                        if (!SettingsImplementationChanges.DisableEmoticons)
                        {
                            // An own emoji, marked by [3], is sent at once and skips the cooldown
                            // check. Any other emoji needs IsEmojiTimerEnds to be true first.
                            if (objCommandParameter[3] == "ISOWNEMOJI")
                            {
                                if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                {
                                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("EMOJI\t{0}\t{1}\t{2}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[1], objCommandParameter[2]));
                                }
                            }
                            else
                            {
                                if (objGameTablesViewModel.IsEmojiTimerEnds)
                                {
                                    if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                    {
                                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("EMOJI\t{0}\t{1}\t{2}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[1], objCommandParameter[2]));
                                    }
                                    // The timer restarts even if SendCommand was null, so the
                                    // cooldown applies whether or not the message went out.
                                    objGameTablesViewModel.StartEmojiTimer();
                                }
                                else
                                {
                                    CustomToast.ShortMessage("Please wait...!\nEmoji can not send so frequently");
                                }
                            }
                        }
                        else
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEmoticonsDisable"));
                        }

                        break;

                    case "ADDON":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute("ADDONCHIPS\tY\n");
                        break;

                    case "REBUYBREAK":
                        // REBUYBREAK and REBUYBREAK1 send the same message with a count of 1.
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute("REBUYOK\tY\t1\n");
                        break;

                    case "REBUYBREAK1":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute("REBUYOK\tY\t1\n");
                        break;

                    case "REBUYBREAK2":
                        // Only this variant asks for a count of 2.
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute("REBUYOK\tY\t2\n");
                        break;

                    case "AUTHORISEPLAYER":
                        string Seat = objCommandParameter[1];
                        string val = objCommandParameter[2];
                        string id = objCommandParameter[3];
                        // Seat, value and id are forwarded unchanged from elements [1], [2] and
                        // [3].
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTHORISEPLAYER\t{0}\t{1}\t{2}\n", Seat, val, id));
                        break;

                    case "AUTHORISETABLE":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTHORISETABLE\t{0}\n", objCommandParameter[1]));
                        break;

                    case "FOLD":
                        {
                            // The third field is always the literal 0. The user email and table id
                            // come from app and view model state, not from the parameters.
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("FOLD\t{0}\t{1}\t{2}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid, 0));
                            objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                            ShowHideBetBar(false);

                            // Fold also hides the pre-play controls, which CHECK leaves as they
                            // are.
                            objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                        }
                        break;

                    case "CHECK":
                        {
                            // Unlike FOLD, both fields are taken from parameters [1] and [2].
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CHECK\t{0}\t{1}\n", objCommandParameter[1], objCommandParameter[2]));

                            objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                            ShowHideBetBar(false);
                        }
                        break;

                    case "AUTOMUCK":
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTOMUCK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[1]));
                        break;

                    case "SEATONTABLE":
                        try
                        {
                            // Here [2] is the buy-in amount and [3] is the seat.
                            BoughtInChips += Convert.ToDouble(objCommandParameter[2]);
                            if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                            {
                                // The order matters: UNRESERVE releases the seat reservation, then
                                // LOGIN sits down with the buy-in, then auto blind and muck are
                                // set.
                                objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("UNRESERVE\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[3]));
                                // LOGIN fields in order: email, seat [3], game id, table id,
                                // buy-in [2], money type, minimum stake, maximum stake and minimum
                                // limit.
                                objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("LOGIN\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[3], objGameTablesViewModel.GameID, objGameTablesViewModel.tableid, objCommandParameter[2], objGameTablesViewModel.MoneyType, objGameTablesViewModel.MinStake, objGameTablesViewModel.MaxStake, objGameTablesViewModel.Min_Limit));
                                // The AUTOMUCK value comes from the table settings popup's current
                                // state, so it must be set before seating.
                                objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTOPOSTBLINDON\t{0}\nAUTOMUCK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, ObjTableSettingPopup.AUTOMUCK.ToString()));
                            }
                            AppServices.DBSocketManager.SendAsync(string.Format("CREDITINFO\n"));
                        }
                        catch (Exception ex)
                        {
                            // Because of this inner catch, a parse or send failure here never
                            // reaches the outer handler.
                            ModCommon.TraceLog($"ERROR CMD SEATONTABLE : {ex.Message} STACK STRACE : {ex.StackTrace} ");
                        }

                        break;

                    case "CLOSECREDITPOPUP":
                        // The seat is released only while the user has no seat (MySeatNo <= 0).
                        // This case uses [2] as the seat, where SEATONTABLE uses [3].
                        if (objGameTablesViewModel.MySeatNo <= 0 && objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("UNRESERVE\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[2]));
                        }
                        break;

                    case "EXITTABLE":
                        // EXITTABLE and CLOSETABLE take the same path, OnExitTable(true).
                        OnExitTable(true);
                        break;

                    case "CLOSETABLE":
                        OnExitTable(true);
                        break;

                    case "DEPOSIT":
                        // This stops a second CashierHomePage from being stacked on one already on
                        // top. The Count check comes first because Last() throws on an empty
                        // stack.
                        if (Navigation.ModalStack.Count != 0 && Navigation.ModalStack.Last().GetType() == typeof(CashierHomePage))
                            break;
                        await Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                        break;

                    default:
                        break;
                }
            }
            catch (Exception popupEX)
            {
                ModCommon.TraceLog($"ERROR AT All_PopupCommand MESSAGE : {popupEX.Message} STACK STRACE : {popupEX.StackTrace} ");
            }
        }
        #endregion ### PopUp DataTrigger Events ###

        #region ### Post Community Cards ###

        /// <summary>
        /// A value of -1 means the slot has no card. Each slot is checked on its own, so a later
        /// call with the full board fills only the slots that are still blank. For example,
        /// (12,30,5,-1,-1) on an empty board fills slots 1 to 3, sets OpenCardGroup1 and leaves
        /// slots 4 and 5 alone.
        /// </summary>
        private async Task DrawCommunityCards1(int card1, int card2, int card3, int card4, int card5)
        {
            try
            {
                // This if has no braces, so its body is the nested animation check. The card is
                // set only when the slot is blank, no round command is in progress and the
                // matching TableCard0N animation is idle.
                if (TableCard1.CardSource == GameTableCard.BLANKIMAGE && !isRoundCommand && card1 != -1)

                    if (!TableCard01.AnimationIsRunning("TABLECARD1"))
                    {
                        // The slot is cleared before the new value is applied.
                        TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard1.SetCardValue(card1.ToString());
                        // Only the first card ends the pre-flop state.
                        objGameTablesViewModel.IsPreFlopTable = false;
                        OpenCardGroup1 = true;

                        if (CurrentHandDeatials != null)
                            CurrentHandDeatials.OpenCard1 = ModCommon.GetDeckCard(card1);
                    }

                if (TableCard2.CardSource == GameTableCard.BLANKIMAGE && !isRoundCommand && card2 != -1)

                    if (!TableCard02.AnimationIsRunning("TABLECARD2"))
                    {
                        TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard2.SetCardValue(card2.ToString());
                        OpenCardGroup1 = true;

                        if (CurrentHandDeatials != null)
                            CurrentHandDeatials.OpenCard2 = ModCommon.GetDeckCard(card2);
                    }

                if (TableCard3.CardSource == GameTableCard.BLANKIMAGE && !isRoundCommand && card3 != -1)
                    if (!TableCard03.AnimationIsRunning("TABLECARD3"))
                    {
                        TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard3.SetCardValue(card3.ToString());
                        OpenCardGroup1 = true;

                        if (CurrentHandDeatials != null)
                            CurrentHandDeatials.OpenCard3 = ModCommon.GetDeckCard(card3);
                    }

                if (TableCard4.CardSource == GameTableCard.BLANKIMAGE && !isRoundCommand && card4 != -1)
                    if (!TableCard04.AnimationIsRunning("TABLECARD4"))
                    {
                        TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard4.SetCardValue(card4.ToString());
                        // The fourth card sets the second group flag instead of the first.
                        OpenCardGroup2 = true;

                        if (CurrentHandDeatials != null)
                            CurrentHandDeatials.OpenCard4 = ModCommon.GetDeckCard(card4);
                    }

                if (TableCard5.CardSource == GameTableCard.BLANKIMAGE && !isRoundCommand && card5 != -1)
                    if (!TableCard05.AnimationIsRunning("TABLECARD5"))
                    {
                        TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard5.SetCardValue(card5.ToString());
                        // The fifth card resets both group flags to false.
                        OpenCardGroup1 = false;
                        OpenCardGroup2 = false;

                        if (CurrentHandDeatials != null)
                            CurrentHandDeatials.OpenCard5 = ModCommon.GetDeckCard(card5);
                    }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so slots already set before the failure
                // stay shown.
                ModCommon.TraceLog($"Error DrawCommunityCards1 {ex.Message}{ex.StackTrace}");
            }
        }

        #endregion ### Post Community Cards ###

        #region ### Close Status UI Menu Control ###


        #endregion ### Close Status UI Menu Control ###
    }
}
