/*
 * Part of the table page that updates seat chip stacks, writes tournament countdown text, resets
 * the table between hands and starts the credit gifting check. The three timer handlers each
 * decrement a counter once per elapsed event and write the result, formatted by convertToHHMMSS,
 * into objGameTablesViewModel.LevelTime. OnTimedEvent and OnTourneyStart share levelChangeCounter,
 * and OnTourneyBreak uses tourneyCounter. The two reset methods zero the same chips, pots and pot
 * lists and then send HIDECARDS through objBaseGameTable. They are coupled by
 * objGameTablesViewModel.IsClearTableWithAnimation: the animated reset sets it, and while it is
 * set the instant reset does nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BraroDex.Behaviors;
using BraroDex.Controls;
using BraroDex.Models;
using BraroDex.Models.Events.Models.Base;
using BraroDex.Services;
using BraroDex.Sockets;
using BraroDex.Sockets.DrawnGames;
using BraroDex.Sockets.Tournament;
using BraroDex.Sockets.Tournament.Blackjack;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.Views.AccountCashier;
using BraroDex.Views.GameTables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Timer = System.Timers.Timer;
using System.Runtime.CompilerServices;

namespace BraroDex.Views.GameTableVisualizer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        #region Player Chips and Clear Table Button Action
        /// <summary>
        /// Maps a seat number from 1 to 10 to its PlayerChip control and sets its displayed amount.
        /// Any other seat number, including 0 or negatives, falls to the default branch and is
        /// ignored without an error.
        /// </summary>
        void OnSetPlayerChipsAction(int seatNo, double ChipValue)
        {
            try
            {
                switch (seatNo)
                {
                    case 1:
                        PlayerChip1.PlayerChipValue = ChipValue;
                        break;
                    case 2:
                        PlayerChip2.PlayerChipValue = ChipValue;
                        break;
                    case 3:
                        PlayerChip3.PlayerChipValue = ChipValue;
                        break;
                    case 4:
                        PlayerChip4.PlayerChipValue = ChipValue;
                        break;
                    case 5:
                        PlayerChip5.PlayerChipValue = ChipValue;
                        break;
                    case 6:
                        PlayerChip6.PlayerChipValue = ChipValue;
                        break;
                    case 7:
                        PlayerChip7.PlayerChipValue = ChipValue;
                        break;
                    case 8:
                        PlayerChip8.PlayerChipValue = ChipValue;
                        break;
                    case 9:
                        PlayerChip9.PlayerChipValue = ChipValue;
                        break;
                    case 10:
                        PlayerChip10.PlayerChipValue = ChipValue;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Failures are written to the trace log and swallowed, so the caller never sees an
                // exception from a chip update.
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetPlayerChipsAction " + e.Message.ToString() + e.StackTrace);
            }
        }
        #endregion

        #region Reset Tourney Action

        /// <summary>
        /// Builds a clock string from a count of seconds, leaving out the hours part when it is
        /// zero. For example, 3725 gives hours 1, minutes floor(62.08 % 60) = 2 and seconds 5, so
        /// the result is "01:02:05". An input of 65 gives "01:05" with no hours field.
        /// </summary>
        private string convertToHHMMSS(double seconds)
        {
            try
            {
                // The seconds part is not floored, so whole-number input gives whole seconds. The
                // timer handlers pass whole counters.
                double sec = seconds % 60;
                double mins = Math.Floor((seconds / 60) % 60);
                double hours = Math.Floor(seconds / (60 * 60));
                // Leaving out a zero hours field makes an under-an-hour countdown end as exactly
                // "00:00". OnTourneyBreak compares against that exact text.
                string hoursDisplay = hours == 0 ? "" : doubleDigitFormat(hours) + ":";
                string minsDisplay = doubleDigitFormat(mins) + ":";
                string secondsDisplay = doubleDigitFormat(sec);
                return hoursDisplay + minsDisplay + secondsDisplay;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  convertToHHMMSS " + e.Message.ToString() + e.StackTrace);
                // On failure the caller gets the text "0" instead of a clock string.
                return "0";
            }
        }

        /// <summary>
        /// Left-pads values below 10 with one zero, so 7 becomes "07" and 12 stays "12". Values of
        /// 100 or more keep all their digits, so an hours field can be wider than two characters.
        /// </summary>
        private string doubleDigitFormat(double num)
        {
            try
            {
                if (num < 10)
                {
                    return "0" + num.ToString();
                }

                return num.ToString();
            }
            catch (Exception e1)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  doubleDigitFormat " + e1.Message.ToString() + e1.StackTrace);
                return num.ToString();
            }
        }

        /// <summary>
        /// Level countdown handler. Each elapsed event takes one from levelChangeCounter and shows
        /// the remaining time behind the translated lblLavelTime label.
        /// </summary>
        private void OnTimedEvent(Object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {

                // Once the counter is zero or below it is no longer decremented. The translated
                // lblLavelChangeHand text is shown on every later tick instead of a time.
                if (levelChangeCounter <= 0)
                {
                    objGameTablesViewModel.LevelTime = App.translateExtension.TranslateTextValue("lblLavelChangeHand");
                }
                else
                {
                    // The counter is decremented before it is formatted, so a counter of 3 shows
                    // "00:02" on the next tick and "00:00" two ticks later.
                    levelChangeCounter--;
                    objGameTablesViewModel.LevelTime = App.translateExtension.TranslateTextValue("lblLavelTime") + convertToHHMMSS(Convert.ToDouble(levelChangeCounter));

                }

            }
            catch (Exception e2)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnTimedEvent2 " + e2.Message.ToString() + e2.StackTrace);
            }
        }

        /// <summary>
        /// Break countdown handler. It counts tourneyCounter down and shows the time until play
        /// resumes.
        /// </summary>
        private void OnTourneyBreak(Object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (tourneyCounter <= 0)
                {
                    // After the counter reaches zero, every later tick keeps LevelTime blank. This
                    // handler does not stop the timer that raises it.
                    objGameTablesViewModel.LevelTime = "";

                }
                else
                {
                    tourneyCounter--;
                    objGameTablesViewModel.LevelTime = "Tournament resumes in: " + convertToHHMMSS(Convert.ToDouble(tourneyCounter));

                    // The exact text match happens on the tick that takes the counter from 1 to 0,
                    // because only then does the formatted time read "00:00" with no hours field.
                    // It clears the text and stops and releases levelChangeTimer.
                    if (objGameTablesViewModel.LevelTime == "Tournament resumes in: 00:00")
                    {

                        objGameTablesViewModel.LevelTime = string.Empty;
                        if (levelChangeTimer != null)
                        {
                            levelChangeTimer?.Stop();
                        }
                        // Setting the field to null after Stop lets other code test
                        // levelChangeTimer for null to see that no level timer is running.
                        levelChangeTimer = null;
                    }
                }

            }
            catch (Exception e3)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnTourneyBreak " + e3.Message.ToString() + e3.StackTrace);
            }
        }

        /// <summary>
        /// Start countdown handler. It counts down the same levelChangeCounter as OnTimedEvent, so
        /// running both at once would take two from the counter per interval.
        /// </summary>
        private void OnTourneyStart(Object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (levelChangeCounter <= 0)
                {
                    // When the counter is used up the label is blanked and no longer decremented.
                    objGameTablesViewModel.LevelTime = "";

                }
                else
                {
                    levelChangeCounter--;
                    objGameTablesViewModel.LevelTime = "Tournament starting in " + convertToHHMMSS(Convert.ToDouble(levelChangeCounter));

                }

            }
            catch (Exception e3)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnTourneyStart " + e3.Message.ToString() + e3.StackTrace);
            }
        }

        #endregion

        #region Clear Table Action

        /// <summary>
        /// Forwards a clear request to the base table as CLEARDETAILS. The argument is "1" when the
        /// local user has a seat (MySeatNo greater than 0) and "0" otherwise. If objBaseGameTable
        /// is null nothing is sent.
        /// </summary>
        void OnClearTableAction()
        {
            if (objGameTablesViewModel.MySeatNo > 0)
            {
                objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", "1");
            }
            else
            {
                objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", "0");
            }
        }


        /// <summary>
        /// Resets the table at once with no animation. It zeroes every seat chip and side pot, the
        /// main pot and the pot lists, turns the board cards to the clear image and then tells the
        /// base table to hide cards.
        /// </summary>
        void OnSetClearTableAction()
        {
            try
            {
                // While the animated reset has the flag set, this method returns without touching
                // anything, so it cannot cut into a reset in progress.
                // OnSetClearTableActionWithAnimation sets the flag on entry and resets it to false
                // in its catch block.
                if (objGameTablesViewModel.IsClearTableWithAnimation)
                {
                    return;
                }

                PlayerChip1.PlayerChipValue = 0;
                PlayerChip2.PlayerChipValue = 0;
                PlayerChip3.PlayerChipValue = 0;
                PlayerChip4.PlayerChipValue = 0;
                PlayerChip5.PlayerChipValue = 0;
                PlayerChip6.PlayerChipValue = 0;
                PlayerChip7.PlayerChipValue = 0;
                PlayerChip8.PlayerChipValue = 0;
                PlayerChip9.PlayerChipValue = 0;
                PlayerChip10.PlayerChipValue = 0;

                objGameTablesViewModel.PotValue = 0;
                objGameTablesViewModel.IsPlayerChipsVisible = false;
                // Returns the view model to its pre-flop state so the next hand starts from the
                // pre-flop layout.
                if (objGameTablesViewModel.IsPreFlopTable != true)
                {
                    objGameTablesViewModel.IsPreFlopTable = true;

                }

                MainPot.PlayerChipValue = 0;
                // Clears the pending action buttons text so no earlier option carries into the
                // next hand.
                ActionButtons = string.Empty;
                moveSidePotArray.Clear();
                sidePotArray.Clear();
                // splitPotList may be null and is skipped when it is. The two side pot lists above
                // are cleared directly, so a null there throws, and the card reset below is
                // skipped while the error is logged.
                if (splitPotList != null)
                {
                    splitPotList.Clear();
                }

                SplitPotCount = 0;

                SidePot1.PlayerChipValue = 0;
                SidePot2.PlayerChipValue = 0;
                SidePot3.PlayerChipValue = 0;
                SidePot4.PlayerChipValue = 0;
                SidePot5.PlayerChipValue = 0;
                SidePot6.PlayerChipValue = 0;
                SidePot7.PlayerChipValue = 0;
                SidePot8.PlayerChipValue = 0;
                SidePot9.PlayerChipValue = 0;

                TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                // The second row of five board cards is reset only when IsRITTable is true.
                if (IsRITTable)
                {
                    TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                }
                // Hiding cards comes last, after the board and pots are cleared.
                objBaseGameTable?.NotifyPlayerControl(0, "HIDECARDS", "HIDECARDS");
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetClearTableAction" + e.Message.ToString() + e.StackTrace);
            }
        }



        /// <summary>
        /// Animated form of the reset. Chips, pots and pot lists are zeroed at once, while the five
        /// board cards, and the second row on IsRITTable tables, fly to the TableCard01 to
        /// TableCard05 positions before they are cleared.
        /// </summary>
        void OnSetClearTableActionWithAnimation()
        {
            try
            {
                // Setting the flag first makes OnSetClearTableAction a no-op for as long as it
                // stays set.
                objGameTablesViewModel.IsClearTableWithAnimation = true;
                PlayerChip1.PlayerChipValue = 0;
                PlayerChip2.PlayerChipValue = 0;
                PlayerChip3.PlayerChipValue = 0;
                PlayerChip4.PlayerChipValue = 0;
                PlayerChip5.PlayerChipValue = 0;
                PlayerChip6.PlayerChipValue = 0;
                PlayerChip7.PlayerChipValue = 0;
                PlayerChip8.PlayerChipValue = 0;
                PlayerChip9.PlayerChipValue = 0;
                PlayerChip10.PlayerChipValue = 0;

                objGameTablesViewModel.PotValue = 0;
                objGameTablesViewModel.IsPlayerChipsVisible = false;
                if (objGameTablesViewModel.IsPreFlopTable != true)
                {
                    objGameTablesViewModel.IsPreFlopTable = true;

                }

                MainPot.PlayerChipValue = 0;
                ActionButtons = string.Empty;
                moveSidePotArray.Clear();
                sidePotArray.Clear();
                if (splitPotList != null)
                {
                    splitPotList.Clear();
                }

                SplitPotCount = 0;

                SidePot1.PlayerChipValue = 0;
                SidePot2.PlayerChipValue = 0;
                SidePot3.PlayerChipValue = 0;
                SidePot4.PlayerChipValue = 0;
                SidePot5.PlayerChipValue = 0;
                SidePot6.PlayerChipValue = 0;
                SidePot7.PlayerChipValue = 0;
                SidePot8.PlayerChipValue = 0;
                SidePot9.PlayerChipValue = 0;

                // Each card gets four child animations on the 0 to 1 timeline of the parent. With
                // the 500 ms length used at Commit, the BounceOut scale-up to 1.2 runs from 5 to
                // 15 ms, the SpringIn move to the TableCard0N offsets runs from 5 to 500 ms, and
                // the CubicIn shrink to 0.7 runs from 47.5 to 500 ms.
                Animation animation = new Animation();

                animation.Add(0.01, 0.03, new Animation(v => TableCard1.Scale = v, TableCard1.Scale, 1.2, Easing.BounceOut));
                animation.Add(0.01, 1, new Animation(v => TableCard1.TranslationX = v, TableCard1.TranslationX, TableCard01.TranslationX, Easing.SpringIn));
                animation.Add(0.01, 1, new Animation(v => TableCard1.TranslationY = v, TableCard1.TranslationY, TableCard01.TranslationY, Easing.SpringIn));
                animation.Add(0.095, 1, new Animation(v => TableCard1.Scale = v, TableCard1.Scale, 0.7, Easing.CubicIn));

                animation.Add(0.01, 0.03, new Animation(v => TableCard2.Scale = v, TableCard2.Scale, 1.2, Easing.BounceOut));
                animation.Add(0.01, 1, new Animation(v => TableCard2.TranslationX = v, TableCard2.TranslationX, TableCard02.TranslationX, Easing.SpringIn));
                animation.Add(0.01, 1, new Animation(v => TableCard2.TranslationY = v, TableCard2.TranslationY, TableCard02.TranslationY, Easing.SpringIn));
                animation.Add(0.095, 1, new Animation(v => TableCard2.Scale = v, TableCard2.Scale, 0.7, Easing.CubicIn));

                animation.Add(0.01, 0.03, new Animation(v => TableCard3.Scale = v, TableCard3.Scale, 1.2, Easing.BounceOut));
                animation.Add(0.01, 1, new Animation(v => TableCard3.TranslationX = v, TableCard3.TranslationX, TableCard03.TranslationX, Easing.SpringIn));
                animation.Add(0.01, 1, new Animation(v => TableCard3.TranslationY = v, TableCard3.TranslationY, TableCard03.TranslationY, Easing.SpringIn));
                animation.Add(0.095, 1, new Animation(v => TableCard3.Scale = v, TableCard3.Scale, 0.7, Easing.CubicIn));

                animation.Add(0.01, 0.03, new Animation(v => TableCard4.Scale = v, TableCard4.Scale, 1.2, Easing.BounceOut));
                animation.Add(0.01, 1, new Animation(v => TableCard4.TranslationX = v, TableCard4.TranslationX, TableCard04.TranslationX, Easing.SpringIn));
                animation.Add(0.01, 1, new Animation(v => TableCard4.TranslationY = v, TableCard4.TranslationY, TableCard04.TranslationY, Easing.SpringIn));
                animation.Add(0.095, 1, new Animation(v => TableCard4.Scale = v, TableCard4.Scale, 0.7, Easing.CubicIn));

                animation.Add(0.01, 0.03, new Animation(v => TableCard5.Scale = v, TableCard5.Scale, 1.2, Easing.BounceOut));
                animation.Add(0.01, 1, new Animation(v => TableCard5.TranslationX = v, TableCard5.TranslationX, TableCard05.TranslationX, Easing.SpringIn));
                animation.Add(0.01, 1, new Animation(v => TableCard5.TranslationY = v, TableCard5.TranslationY, TableCard05.TranslationY, Easing.SpringIn));
                animation.Add(0.095, 1, new Animation(v => TableCard5.Scale = v, TableCard5.Scale, 0.7, Easing.CubicIn));

                // The deal sound plays only when the first board card is showing something other
                // than the blank image. Sound errors are swallowed so they cannot stop the reset.
                try
                {
                    if (TableCard1.CardSource != GameTableCard.BLANKIMAGE)
                    {
                        PlayGameTableSound("DealCCard");
                    }
                }
                catch (Exception)
                {

                }

                // Commit returns at once and the animation runs at about 16 ms per frame for 500
                // ms. The finished callback ignores isAbortive, so the cards are set to the clear
                // image whether the animation ends normally or is aborted.
                animation.Commit(TableCard1, "DEALANIMRETURN", 16, Convert.ToUInt32(500), Easing.Linear, (obj, isAbortive) =>
                {
                    TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                });

                // The second row uses the same target positions as the main board, so both rows
                // collapse onto the TableCard01 to TableCard05 spots.
                if (IsRITTable)
                {
                    Animation RITTableAnimation = new Animation();

                    RITTableAnimation.Add(0.01, 0.03, new Animation(v => TableRITCard1.Scale = v, TableRITCard1.Scale, 1.2, Easing.BounceOut));
                    RITTableAnimation.Add(0.01, 1, new Animation(v => TableRITCard1.TranslationX = v, TableRITCard1.TranslationX, TableCard01.TranslationX, Easing.SpringIn));
                    RITTableAnimation.Add(0.01, 1, new Animation(v => TableRITCard1.TranslationY = v, TableRITCard1.TranslationY, TableCard01.TranslationY, Easing.SpringIn));
                    RITTableAnimation.Add(0.095, 1, new Animation(v => TableRITCard1.Scale = v, TableRITCard1.Scale, 0.7, Easing.CubicIn));

                    RITTableAnimation.Add(0.01, 0.03, new Animation(v => TableRITCard2.Scale = v, TableRITCard2.Scale, 1.2, Easing.BounceOut));
                    RITTableAnimation.Add(0.01, 1, new Animation(v => TableRITCard2.TranslationX = v, TableRITCard2.TranslationX, TableCard02.TranslationX, Easing.SpringIn));
                    RITTableAnimation.Add(0.01, 1, new Animation(v => TableRITCard2.TranslationY = v, TableRITCard2.TranslationY, TableCard02.TranslationY, Easing.SpringIn));
                    RITTableAnimation.Add(0.095, 1, new Animation(v => TableRITCard2.Scale = v, TableRITCard2.Scale, 0.7, Easing.CubicIn));

                    RITTableAnimation.Add(0.01, 0.03, new Animation(v => TableRITCard3.Scale = v, TableRITCard3.Scale, 1.2, Easing.BounceOut));
                    RITTableAnimation.Add(0.01, 1, new Animation(v => TableRITCard3.TranslationX = v, TableRITCard3.TranslationX, TableCard03.TranslationX, Easing.SpringIn));
                    RITTableAnimation.Add(0.01, 1, new Animation(v => TableRITCard3.TranslationY = v, TableRITCard3.TranslationY, TableCard03.TranslationY, Easing.SpringIn));
                    RITTableAnimation.Add(0.095, 1, new Animation(v => TableRITCard3.Scale = v, TableRITCard3.Scale, 0.7, Easing.CubicIn));

                    RITTableAnimation.Add(0.01, 0.03, new Animation(v => TableRITCard4.Scale = v, TableRITCard4.Scale, 1.2, Easing.BounceOut));
                    RITTableAnimation.Add(0.01, 1, new Animation(v => TableRITCard4.TranslationX = v, TableRITCard4.TranslationX, TableCard04.TranslationX, Easing.SpringIn));
                    RITTableAnimation.Add(0.01, 1, new Animation(v => TableRITCard4.TranslationY = v, TableRITCard4.TranslationY, TableCard04.TranslationY, Easing.SpringIn));
                    RITTableAnimation.Add(0.095, 1, new Animation(v => TableRITCard4.Scale = v, TableRITCard4.Scale, 0.7, Easing.CubicIn));

                    RITTableAnimation.Add(0.01, 0.03, new Animation(v => TableRITCard5.Scale = v, TableRITCard5.Scale, 1.2, Easing.BounceOut));
                    RITTableAnimation.Add(0.01, 1, new Animation(v => TableRITCard5.TranslationX = v, TableRITCard5.TranslationX, TableCard05.TranslationX, Easing.SpringIn));
                    RITTableAnimation.Add(0.01, 1, new Animation(v => TableRITCard5.TranslationY = v, TableRITCard5.TranslationY, TableCard05.TranslationY, Easing.SpringIn));
                    RITTableAnimation.Add(0.095, 1, new Animation(v => TableRITCard5.Scale = v, TableRITCard5.Scale, 0.7, Easing.CubicIn));

                    try
                    {
                        if (TableRITCard1.CardSource != GameTableCard.BLANKIMAGE)
                        {
                            PlayGameTableSound("DealCCard");
                        }
                    }
                    catch (Exception)
                    {

                    }

                    // Xamarin.Forms keys animations by owner and name. This one is owned by
                    // TableRITCard1 and the main board animation by TableCard1, so the shared name
                    // DEALANIMRETURN does not make one cancel the other.
                    RITTableAnimation.Commit(TableRITCard1, "DEALANIMRETURN", 16, Convert.ToUInt32(500), Easing.Linear, (obj, isAbortive) =>
                    {
                        TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                    });
                }
                // HIDECARDS is sent right after the animations are started, not when they finish,
                // so the base table is told to hide cards while the board is still moving.
                objBaseGameTable?.NotifyPlayerControl(0, "HIDECARDS", "HIDECARDS");
            }
            catch (Exception e)
            {
                // On failure the flag is reset so a later instant reset is not blocked for good.
                objGameTablesViewModel.IsClearTableWithAnimation = false;
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetClearTableAction" + e.Message.ToString() + e.StackTrace);
            }
        }
        #endregion

        #region Open Custom Credit Popup

        /// <summary>
        /// Creates a CurrencyTOPListManage and awaits its check, passing
        /// OnCountinueCanUserInitiateGifting as the callback that the check receives.
        /// </summary>
        private async Task OnOpenCustomCreditPopup()
        {
            CurrencyTOPListManage objCurrencyTOPListManage = new CurrencyTOPListManage();
            await objCurrencyTOPListManage.CheckForSupportedTopListForGiftingIfValidOnlyThen(OnCountinueCanUserInitiateGifting);
        }

        #endregion

        #region CardsTableWithAnimation
        #endregion


        #region Draw Community Cards With Animation

        #endregion
    }
}
