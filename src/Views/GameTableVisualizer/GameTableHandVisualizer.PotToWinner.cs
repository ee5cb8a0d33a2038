/*
 * Drives two table animations on the hand view: showing the shared board cards and sliding pot
 * chips to the seats that won them. DrawCommunityCards checks each of the five table card slots on
 * its own and fills only slots that are still blank, not animating, and given a real card value.
 * That lets it be called again as the board grows without redrawing cards already shown. It also
 * copies each shown card onto CurrentHandDeatials and updates the OpenCardGroup1/OpenCardGroup2
 * flags. MovePotToWinner either slides MainPot to one seat or sends per-seat chip views out
 * through the pot position, then calls OnCompleteMovePotToWinner.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BraroDex.Controls.CardsVisualizer;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTableViewModel;
using BraroDex.Views.GameTables;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BraroDex.UtilityClasses.CommonConstants;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        /// <summary>
        /// No await appears in the body, so the whole method runs synchronously on the caller. Each
        /// argument is a card value for board slot 1 to 5, and -1 means that slot is not dealt yet.
        /// Example: on an empty board, a call with (c1, c2, c3, -1, -1) shows three cards. A later
        /// call with (c1, c2, c3, c4, -1) skips slots 1 to 3, because they no longer hold
        /// BLANKIMAGE, and shows only slot 4.
        /// </summary>
        private async Task DrawCommunityCards(int card1, int card2, int card3, int card4, int card5)
        {
            // The five blocks below are independent ifs that run in order, so one call can reveal
            // any mix of slots. The flag changes in later blocks win over those in earlier blocks.
            try
            {
                //F1 Card
                if ((TableCard1.CardSource == GameTableCard.BLANKIMAGE)
                    && (isRoundCommand == false)
                    && (card1 != -1)
                    && (TableCard01.AnimationIsRunning(TableCardAnim.TABLECARD1.ToString()) == false))
                {
                    // The slot is cleared before the new value is set, so the card control always
                    // moves from CLEARIMAGE to the card. It is never set straight over a stale
                    // image.
                    TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard1.SetCardValue(card1.ToString());
                    // Only the first board card ends the pre-flop state on the view model. Slots 2
                    // to 5 leave IsPreFlopTable as it is.
                    objGameTablesViewModel.IsPreFlopTable = false;
                    // The animation's callback ignores its progress value and only sets IsVisible
                    // to true. With a rate of 1 and a length of 1, the card becomes visible almost
                    // at once. The animation exists under a named handle rather than for any
                    // visible fade.
                    TableCard1.Animate("TBLCRDOPACITY1", new Animation(v1 => TableCard1.IsVisible = true, 0, 1), 1, 1);
                    // The shown card is mirrored onto the current hand record through
                    // ModCommon.GetDeckCard, but only when a hand record exists. The on-screen
                    // card is drawn either way.
                    if (CurrentHandDeatials != null)
                        CurrentHandDeatials.OpenCard1 = ModCommon.GetDeckCard(card1);
                }

                //F2 Card
                if ((TableCard2.CardSource == GameTableCard.BLANKIMAGE)
                    && (isRoundCommand == false)
                    && (card2 != -1)
                    && (TableCard02.AnimationIsRunning(TableCardAnim.TABLECARD2.ToString()) == false))
                {
                    TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard2.SetCardValue(card2.ToString());
                    TableCard2.Animate("TBLCRDOPACITY2", new Animation(v2 => TableCard2.IsVisible = true, 0, 1), 1, 1);
                    if (CurrentHandDeatials != null)
                        CurrentHandDeatials.OpenCard2 = ModCommon.GetDeckCard(card2);
                }

                //F3 Card
                if ((TableCard3.CardSource == GameTableCard.BLANKIMAGE)
                    && (isRoundCommand == false)
                    && (card3 != -1)
                    && (TableCard03.AnimationIsRunning(TableCardAnim.TABLECARD3.ToString()) == false))
                {
                    TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard3.SetCardValue(card3.ToString());
                    TableCard3.Animate("TBLCRDOPACITY3", new Animation(v3 => TableCard3.IsVisible = true, 0, 1), 1, 1);
                    // Showing the third card (the first three cards, dealt together) raises
                    // OpenCardGroup1.
                    OpenCardGroup1  = true;
                    if (CurrentHandDeatials != null)
                        CurrentHandDeatials.OpenCard3 = ModCommon.GetDeckCard(card3);
                }

                //F4 Card
                if ((TableCard4.CardSource == GameTableCard.BLANKIMAGE)
                    && (isRoundCommand == false)
                    && (card4 != -1)
                    && (TableCard04.AnimationIsRunning(TableCardAnim.TABLECARD4.ToString()) == false))
                {
                    TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard4.SetCardValue(card4.ToString());
                    TableCard4.Animate("TBLCRDOPACITY4", new Animation(v4 => TableCard4.IsVisible = true, 0, 1), 1, 1);
                    // Showing the fourth card raises OpenCardGroup2. OpenCardGroup1 keeps whatever
                    // value it had.
                    OpenCardGroup2 = true;
                    if (CurrentHandDeatials != null)
                        CurrentHandDeatials.OpenCard4 = ModCommon.GetDeckCard(card4);
                }

                //F5 Card
                if ((TableCard5.CardSource == GameTableCard.BLANKIMAGE)
                    && (isRoundCommand == false)
                    && (card5 != -1)
                    && (TableCard05.AnimationIsRunning(TableCardAnim.TABLECARD5.ToString()) == false))
                {
                    TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard5.SetCardValue(card5.ToString());
                    TableCard5.Animate("TBLCRDOPACITY5", new Animation(v5 => TableCard5.IsVisible = true, 0, 1), 1, 1);
                    // Showing the fifth card clears both group flags. If all five slots are filled
                    // in one call, the flags set by blocks 3 and 4 are overwritten here and end
                    // false.
                    OpenCardGroup1 = false;
                    OpenCardGroup2 = false;
                    if (CurrentHandDeatials != null)
                        CurrentHandDeatials.OpenCard5 = ModCommon.GetDeckCard(card5);
                }
                
            }
            catch (Exception ex)
            {
                // Any exception in the reveal steps is logged with its message and stack trace and
                // then swallowed. Slots filled before the failure stay shown.
                ModCommon.TraceLog("Error GameTableHandVisualizer DrawCommunityCards1 " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// seatNumber arrives as object and is unboxed with (int) in the single-pot branch.
        /// Anything other than a boxed int throws an InvalidCastException there, which the catch
        /// below logs. As async void with no await, all the setup runs synchronously. Code inside
        /// the animation callbacks runs later, outside this try/catch.
        /// </summary>
        private async void MovePotToWinner(object seatNumber)
        {
            try
            {
                // One parent animation collects every child move. Committing it once makes all
                // chips share a single clock, name and completion callback.
                Animation swingAnimation = new Animation();

                // A SplitPotCount of 0 or 1 is treated as one pot going to the seat passed in. Any
                // larger count uses splitPotList instead.
                if (SplitPotCount == 1 || SplitPotCount == 0)
                {
                    // The pot total is written both to the view model and to the MainPot chip view
                    // before the move, so the amount shown while sliding is ObjMainPot.
                    objGameTablesViewModel.PotValue = (float) ObjMainPot;
                    MainPot.PlayerChipValue = (float) ObjMainPot;

                    // GetChipLocation turns the seat number into the X/Y translation that MainPot
                    // should end at.
                    PlayerChipCoOrdinates obj1 = GetChipLocation((int) seatNumber);

                    // The X and Y children both cover the full 0 to 1 span, so the pot moves in a
                    // straight line. Their start values are MainPot's translation at the moment
                    // this Animation is built.
                    swingAnimation.Add(0, 1,
                        new Animation(
                            v => MainPot.TranslationX = v,
                            MainPot.TranslationX, obj1.X));
                    swingAnimation.Add(0, 1,
                        new Animation(v => MainPot.TranslationY = v,
                            MainPot.TranslationY, obj1.Y));

                    // The pot sound plays once, as the single-pot move starts.
                    PlayGameTableSound("Pot");
                    // Rate 16 means a frame about every 16 ms over 300 ms. The finished callback
                    // ignores its cancelled flag, so OnCompleteMovePotToWinner(0, false) runs
                    // whether the move ends or is cancelled.
                    swingAnimation.Commit(MainPot, MainPotAnimations.MovePotToWinner.ToString(), 16, 300, Easing.CubicOut, (v, c) => OnCompleteMovePotToWinner(0, false));
                }
                else
                {
                    // Each entry pairs a seat key with that seat's share of the pot. The key picks
                    // which PlayerChip view carries the share. MainPot itself does not move in
                    // this branch.
                    foreach (var t in splitPotList)
                    {
                        // Only keys 1 to 10 have a case. Any other key adds no child animation,
                        // but the sound and pot reset below still run for it.
                        switch (t.Key)
                        {
                            case 1:
                                var obj = GetChipLocation(t.Key);
                                // Phase one, from 0 to 0.15 of the timeline, pulls the seat's chip
                                // view from where it sits to the pot position. The pot translation
                                // is read now, while the animation is built, so it is the value at
                                // this moment.
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip1.TranslationX = v,
                                        PlayerChip1.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip1.TranslationY = v,
                                        PlayerChip1.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                // The share is set on the chip view during setup, not partway
                                // through the animation. The chip already shows its final amount
                                // while it travels toward the pot.
                                PlayerChip1.PlayerChipValue = t.Value;
                                // Phase two, from 0.2 to 1, carries the chip from the pot position
                                // to the winner's seat. With the 1500 ms length committed below,
                                // phase one takes 0 to 225 ms, the chip waits at the pot until 300
                                // ms, and then flies out until 1500 ms.
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip1.TranslationX = v,
                                        MainPot.TranslationX, obj.X, Easing.CubicOut));
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip1.TranslationY = v,
                                        MainPot.TranslationY, obj.Y, Easing.CubicOut));
                                break;
                            // Cases 2 to 10 repeat the case 1 pattern, each on its own PlayerChip
                            // view, with the same timeline and the same seat lookup by key.
                            case 2:
                                var obj2 = GetChipLocation(t.Key);
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip2.TranslationX = v,
                                        PlayerChip2.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip2.TranslationY = v,
                                        PlayerChip2.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip2.PlayerChipValue = t.Value;
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip2.TranslationX = v,
                                        MainPot.TranslationX, obj2.X, Easing.CubicOut));
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip2.TranslationY = v,
                                        MainPot.TranslationY, obj2.Y, Easing.CubicOut));
                                break;
                            case 3:
                                var obj3 = GetChipLocation(t.Key);
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip3.TranslationX = v,
                                        PlayerChip3.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip3.TranslationY = v,
                                        PlayerChip3.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip3.PlayerChipValue = t.Value;
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip3.TranslationX = v,
                                        MainPot.TranslationX, obj3.X, Easing.CubicOut));
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip3.TranslationY = v,
                                        MainPot.TranslationY, obj3.Y, Easing.CubicOut));
                                break;
                            case 4:
                                var obj4 = GetChipLocation(t.Key);
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip4.TranslationX = v,
                                        PlayerChip4.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip4.TranslationY = v,
                                        PlayerChip4.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip4.PlayerChipValue = t.Value;
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip4.TranslationX = v,
                                        MainPot.TranslationX, obj4.X, Easing.CubicOut));
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip4.TranslationY = v,
                                        MainPot.TranslationY, obj4.Y, Easing.CubicOut));
                                break;
                            case 5:
                                var obj5 = GetChipLocation(t.Key);
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip5.TranslationX = v,
                                        PlayerChip5.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip5.TranslationY = v,
                                        PlayerChip5.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip5.PlayerChipValue = t.Value;
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip5.TranslationX = v,
                                        MainPot.TranslationX, obj5.X, Easing.CubicOut));
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip5.TranslationY = v,
                                        MainPot.TranslationY, obj5.Y, Easing.CubicOut));
                                break;
                            case 6:
                                var obj6 = GetChipLocation(t.Key);
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip6.TranslationX = v,
                                        PlayerChip6.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip6.TranslationY = v,
                                        PlayerChip6.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip6.PlayerChipValue = t.Value;
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip6.TranslationX = v,
                                        MainPot.TranslationX, obj6.X, Easing.CubicOut));
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip6.TranslationY = v,
                                        MainPot.TranslationY, obj6.Y, Easing.CubicOut));
                                break;
                            case 7:
                                var obj7 = GetChipLocation(t.Key);
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip7.TranslationX = v,
                                        PlayerChip7.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip7.TranslationY = v,
                                        PlayerChip7.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip7.PlayerChipValue = t.Value;
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip7.TranslationX = v,
                                        MainPot.TranslationX, obj7.X, Easing.CubicOut));
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip7.TranslationY = v,
                                        MainPot.TranslationY, obj7.Y, Easing.CubicOut));
                                break;
                            case 8:
                                var obj8 = GetChipLocation(t.Key);
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip8.TranslationX = v,
                                        PlayerChip8.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip8.TranslationY = v,
                                        PlayerChip8.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip8.PlayerChipValue = t.Value;
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip8.TranslationX = v,
                                        (MainPot.TranslationX), obj8.X, Easing.CubicOut));
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip8.TranslationY = v,
                                        MainPot.TranslationY, obj8.Y, Easing.CubicOut));
                                break;
                            case 9:
                                var obj9 = GetChipLocation(t.Key);
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip9.TranslationX = v,
                                        PlayerChip9.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip9.TranslationY = v,
                                        PlayerChip9.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip9.PlayerChipValue = t.Value;
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip9.TranslationX = v,
                                        MainPot.TranslationX, obj9.X, Easing.CubicOut));
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip9.TranslationY = v,
                                        MainPot.TranslationY, obj9.Y, Easing.CubicOut));
                                break;
                            // Seat 10 is the highest key with a chip view. It follows the same
                            // gather-then-fly pattern as the other seats.
                            case 10:
                                var obj10 = GetChipLocation(t.Key);
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip10.TranslationX = v,
                                        PlayerChip10.TranslationX, MainPot.TranslationX, Easing.CubicOut));
                                swingAnimation.Add(0, 0.15,
                                    new Animation(v => PlayerChip10.TranslationY = v,
                                        PlayerChip10.TranslationY, MainPot.TranslationY, Easing.CubicOut));

                                PlayerChip10.PlayerChipValue = t.Value;
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip10.TranslationX = v,
                                        (MainPot.TranslationX), obj10.X, Easing.CubicOut));
                                swingAnimation.Add(0.2, 1,
                                    new Animation(v => PlayerChip10.TranslationY = v,
                                        MainPot.TranslationY, obj10.Y, Easing.CubicOut));
                                break;
                        }

                        // This runs once per split entry, so the pot sound is triggered once for
                        // each winner as the animation is built. The sounds do not wait for each
                        // chip's flight.
                        PlayGameTableSound("Pot");

                        // The pot display is zeroed inside the loop, so it is already empty when
                        // the chips start to move. With an empty splitPotList this never runs, and
                        // the pot values stay as they were.
                        objGameTablesViewModel.PotValue = 0;
                        MainPot.PlayerChipValue = 0; 
                    }

                    // The split path commits on MainPot under the same animation name as the
                    // single-pot path, but with a 1500 ms length so both phases fit. The
                    // completion call is the same as in the single-pot path and also ignores
                    // cancellation.
                    swingAnimation.Commit(MainPot, MainPotAnimations.MovePotToWinner.ToString(), 16, 1500, Easing.CubicOut, (v, c) => OnCompleteMovePotToWinner(0, false));
                }


            }
            catch (Exception ex)
            {
                // Setup failures, including a bad seatNumber cast or a failing GetChipLocation,
                // are logged and swallowed. Any child animations added before the failure are then
                // never committed.
                ModCommon.TraceLog("Error GameTableHandVisualizer MovePotToWinner " + ex.Message.ToString() + ex.StackTrace);
            }
        }
    }
}
