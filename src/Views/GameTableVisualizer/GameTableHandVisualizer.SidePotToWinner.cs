/*
 * Animates the side-pot views toward the seats that win them, deals the "RIT" board cards in three
 * rounds, records the user's hole cards and the dealt board cards in CurrentHandDeatials, and
 * forwards two reserve/player actions. The animation methods build Xamarin.Forms Animation trees
 * and commit them on the page; they contain no await, so each returns once its animation is
 * committed, not when it finishes. OpenRITCardAnimation keeps Count and the OpenRITCardGroup1/2
 * flags across calls and expects rounds 1, 2 and 3 in that order, because round 3 resets them.
 * Every method catches exceptions and logs them through ModCommon.TraceLog rather than rethrowing.
 */
using Plugin.Settings;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.ViewModels.TablesViewModel;
using BraroDex.Views.GameCustomControls.EmoticonsPopup;
using BraroDex.Views.GameCustomControls.JetonPopUp;
using BraroDex.Views.GameTables;
using BraroDex.ViewModels.BeforeLoginViewModels;
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage
    {
        /// <summary>
        /// Schedules one child animation per positive-keyed entry of moveSidePotArray; the key
        /// picks SidePot1 to SidePot9 and the value is passed to GetChipLocation to find the target
        /// seat. Each entry gets its own overlapping window of the 0 to 1 timeline, so pots leave
        /// one after another rather than all at once.
        /// </summary>
        private async Task MoveSidePotToWinner()
        {
            try
            {

                // One fewer than the number of entries. The per-pot windows are sized from this
                // count, so they fill the timeline exactly when that many entries have a positive
                // key.
                int ICountOfSeats = moveSidePotArray.Count() - 1;
                if (ICountOfSeats > 0)
                {
                    double iSteps = 0.1;
                    // speedDivider * 0.1 works out to 1 / ICountOfSeats. For example, with 3
                    // entries the count is 2 and each pot's base slot is 0.5 wide.
                    double speedDivider = 10.0 / ICountOfSeats;

                    double totalSteps = speedDivider * iSteps;
                    double temp = 0;
                    double tempSteps = 0;
                    // Half a slot. It is used to widen every window on both sides so that
                    // neighbouring pots overlap.
                    double inTotalSteps = totalSteps / 2;

                    Animation animation = new Animation();
                    if (moveSidePotArray.Count > 1)
                    {
                        foreach (var item in moveSidePotArray)
                        {
                            // Entries with a key of 0 or less are skipped and do not advance
                            // tempSteps, so they take no time on the shared timeline.
                            if (item.Key > 0)
                            {
                                temp = tempSteps;
                                tempSteps = tempSteps + totalSteps;
                                // Worked trace with a slot of 0.5 and a half-slot of 0.25: the
                                // first pot gets start 0 and stop 0.75, and the second gets start
                                // 0.25 and stop 1, because 1.25 is capped. The first window never
                                // begins before 0.
                                double start = temp > 0 ? temp - inTotalSteps : 0;
                                // Caps the widened end at 1, since Animation.Add windows must lie
                                // inside the parent's 0 to 1 range.
                                double stop = tempSteps + inTotalSteps > 1 ? 1 : tempSteps + inTotalSteps;
                                switch (item.Key)
                                {
                                    case 1:
                                        {
                                            var PlayerChipLocation = GetChipLocation(item.Value);
                                            // The child callback ignores v and starts a 250 ms
                                            // TranslateTo of the side pot to the seat's chip
                                            // location. Key values outside 1 to 9 match no case,
                                            // so they still consume a slot but animate nothing.
                                            animation.Add(start, stop, new Animation(
                                                v => SidePot1.TranslateTo(PlayerChipLocation.X, PlayerChipLocation.Y, 250)
                                            ));
                                            // Adds tik1 as a concurrent child whose begin and
                                            // finish are both stop, so it is tied to the moment
                                            // this pot's window ends.
                                            animation.WithConcurrent(tik1, 0, 1, null, stop, stop);
                                            break;
                                        }
                                    case 2:
                                        {
                                            var PlayerChipLocation = GetChipLocation(item.Value);
                                            animation.Add(start, stop, new Animation(
                                                v => SidePot2.TranslateTo(PlayerChipLocation.X, PlayerChipLocation.Y, 250)
                                            ));
                                            animation.WithConcurrent(tik2, 0, 1, null, stop, stop);
                                            break;
                                        }
                                    case 3:
                                        {
                                            var PlayerChipLocation = GetChipLocation(item.Value);
                                            animation.Add(start, stop, new Animation(
                                                v => SidePot3.TranslateTo(PlayerChipLocation.X, PlayerChipLocation.Y, 250)
                                            ));
                                            animation.WithConcurrent(tik3, 0, 1, null, stop, stop);
                                            break;
                                        }
                                    case 4:
                                        {
                                            var PlayerChipLocation = GetChipLocation(item.Value);
                                            animation.Add(start, stop, new Animation(
                                                v => SidePot4.TranslateTo(PlayerChipLocation.X, PlayerChipLocation.Y, 250)
                                            ));
                                            animation.WithConcurrent(tik4, 0, 1, null, stop, stop);
                                            break;
                                        }
                                    case 5:
                                        {
                                            var PlayerChipLocation = GetChipLocation(item.Value);
                                            animation.Add(start, stop, new Animation(
                                                v => SidePot5.TranslateTo(PlayerChipLocation.X, PlayerChipLocation.Y, 250)
                                            ));
                                            animation.WithConcurrent(tik5, 0, 1, null, stop, stop);
                                            break;
                                        }
                                    case 6:
                                        {
                                            var PlayerChipLocation = GetChipLocation(item.Value);
                                            animation.Add(start, stop, new Animation(
                                                v => SidePot6.TranslateTo(PlayerChipLocation.X, PlayerChipLocation.Y, 250)
                                            ));
                                            animation.WithConcurrent(tik6, 0, 1, null, stop, stop);
                                            break;
                                        }
                                    case 7:
                                        {
                                            var PlayerChipLocation = GetChipLocation(item.Value);
                                            animation.Add(start, stop, new Animation(
                                                v => SidePot7.TranslateTo(PlayerChipLocation.X, PlayerChipLocation.Y, 250)
                                            ));
                                            animation.WithConcurrent(tik7, 0, 1, null, stop, stop);
                                            break;
                                        }
                                    case 8:
                                        {
                                            var PlayerChipLocation = GetChipLocation(item.Value);
                                            animation.Add(start, stop, new Animation(
                                                v => SidePot8.TranslateTo(PlayerChipLocation.X, PlayerChipLocation.Y, 250)
                                            ));
                                            animation.WithConcurrent(tik8, 0, 1, null, stop, stop);
                                            break;
                                        }
                                    case 9:
                                        {
                                            var PlayerChipLocation = GetChipLocation(item.Value);
                                            animation.Add(start, stop, new Animation(
                                                v => SidePot9.TranslateTo(PlayerChipLocation.X, PlayerChipLocation.Y, 250)
                                            ));
                                            animation.WithConcurrent(tik9, 0, 1, null, stop, stop);
                                            break;
                                        }
                                }
                            }
                        }
                    }
                    // The total length is 700 ms per counted seat; for example, 2 seats give 1400
                    // ms, sampled every 16 ms with CubicInOut easing. The finished callback does
                    // nothing.
                    animation.Commit(this, "MoveSidePotToWinner", rate: 16, length: Convert.ToUInt32(ICountOfSeats * 700), easing: Easing.CubicInOut, finished: (v, k) =>
                    { });
                }
            }
            catch (Exception ex)
            {
                // The log line carries both the exception message and its stack trace.
                ModCommon.TraceLog("Error GameTableHandVisualizer MoveSidePotToWinner " + ex.Message.ToString() + ex.StackTrace);
            }
        }



        /// <summary>
        /// Marks the seat held in objGameTablesViewModel.SeatNoForReserve as reserved by passing it
        /// to OnMarkReserveAction.
        /// </summary>
        private async Task OnOpenCustomCreditPopup1(object sender, EventArgs e)
        {
            try
            {
                // OnMarkReserveAction takes command details as a string array, so the seat number
                // is sent as its single element.
                string[] s = { this.objGameTablesViewModel.SeatNoForReserve.ToString() };
                OnMarkReserveAction(s);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnOpenCustomCreditPopup1 " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Forwards the action name obj to the base game table as a player-control notification.
        /// </summary>
        private async void OnSetAllPlayerAction(string obj, string[] objCommandDetails)
        {
            {
                try
                {
                    // The seat argument is 0 and the details are a single empty string. If
                    // objBaseGameTable is null, the null-conditional call skips the notification
                    // without throwing.
                    objBaseGameTable?.NotifyPlayerControl(0, obj, new string[] { "" });
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetAllPlayerAction " + ex.Message.ToString() + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Deals the RIT board in three calls. Round 1 deals three cards into TableRITCard1 to 3,
        /// round 2 deals card1 into TableRITCard4, and round 3 deals card1 into TableRITCard5.
        /// card2 and card3 are read only in round 1. Any other round value only collects chips.
        /// </summary>
        private async Task OpenRITCardAnimation(int round, int card1, int card2 = 0, int card3 = 0)
        {
            try
            {
                // Runs before any round is checked, so chips are gathered into the pot even when
                // round matches no case.
                CollectAllChipsToPot();
                Animation animation = new Animation();
                switch (round)
                {
                    case 1:
                        {
                            // This flag stays true until round 3 clears it.
                            OpenRITCardGroup1 = true;
                            TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);//clear image
                            TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);//clear image
                            TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);//clear image
                            // After a card is cleared, it is filled only if its source is the
                            // blank image; a card showing anything else keeps its image.
                            if (TableRITCard1.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                TableRITCard1.SetTableCardValue(card1.ToString());
                            }
                            if (TableRITCard2.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                TableRITCard2.SetTableCardValue(card2.ToString());
                            }
                            if (TableRITCard3.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                TableRITCard3.SetTableCardValue(card3.ToString());
                            }
                            // The callback ignores v and writes a fixed offset, so the card takes
                            // its final position on the first tick. For example, a DisplayScaleY
                            // of 1.25 gives a TranslationY of -35.
                            TableCard1.Animate("TableCard1Y", new Animation(v => TableCard1.TranslationY = Math.Round((double)(App.DisplayScaleY * -28f))), 16, 300, Easing.CubicInOut);
                            TableCard2.Animate("TableCard2Y", new Animation(v => TableCard2.TranslationY = Math.Round((double)(App.DisplayScaleY * -28f))), 16, 300, Easing.CubicInOut);
                            TableCard3.Animate("TableCard3Y", new Animation(v => TableCard3.TranslationY = Math.Round((double)(App.DisplayScaleY * -28f))), 16, 300, Easing.CubicInOut);
                            double tmpstep = 0;
                            double iSteps1 = 0.3;
                            double temp = 0;
                            // Staggers the three cards in 0.3 steps, each widened by 0.15 on
                            // either side. Card 1 runs from 0 to 0.45, card 2 from 0.15 to 0.75,
                            // and card 3 from 0.45 to 1, because 1.05 is capped.
                            for (int id = 1; id <= 3; id++)
                            {
                                temp = tmpstep;
                                tmpstep += iSteps1;
                                double start = temp > 0 ? temp - (iSteps1 / 2) : 0;
                                double stop = tmpstep + (iSteps1 / 2) > 1 ? 1 : tmpstep + (iSteps1 / 2);
                                animation.Add(start, stop, RITAnimTask(id));
                            }
                            // The sound call is wrapped on its own so that a failure there cannot
                            // prevent the deal animation from being committed.
                            try
                            {
                                PlayGameTableSound("DealCCard");
                            }
                            catch (Exception) { }
                            // Each round commits under its own handle so that it does not replace
                            // the animation of another round still running on this page. The
                            // three-card round runs for 700 ms.
                            animation.Commit(this, "DEALRITANIM", length: 700, rate: 16, easing: Easing.Linear);
                            Count++;
                            // Converts the dealt numbers with ModCommon.GetDeckCard and stores
                            // them only when a hand record exists; the cards on screen are set
                            // either way.
                            if (CurrentHandDeatials != null)
                            {
                                CurrentHandDeatials.OpenRITCard1 = ModCommon.GetDeckCard(card1);
                                CurrentHandDeatials.OpenRITCard2 = ModCommon.GetDeckCard(card2);
                                CurrentHandDeatials.OpenRITCard3 = ModCommon.GetDeckCard(card3);
                            }
                            break;
                        }
                    case 2:
                        {
                            OpenRITCardGroup2 = true;
                            TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE); //clear image
                            if (TableRITCard4.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                TableRITCard4.SetTableCardValue(card1.ToString());
                            }
                            TableCard4.Animate("TableCard4Y", new Animation(v => TableCard4.TranslationY = Math.Round((double)(App.DisplayScaleY * -28f))), 16, 300, Easing.CubicInOut);
                            animation.Add(0, 1, RITAnimTask(4));
                            try
                            {
                                PlayGameTableSound("DealCCard");
                            }
                            catch (Exception) { }
                            // A single card needs only one window, covering 0 to 1, and a 300 ms
                            // run.
                            animation.Commit(this, "DEALRITANIM4", length: 300, rate: 16, easing: Easing.Linear);
                            Count++;
                            if (CurrentHandDeatials != null)
                            {
                                CurrentHandDeatials.OpenRITCard4 = ModCommon.GetDeckCard(card1);
                            }
                            break;
                        }
                    // The final round sets no group flag of its own; instead it clears both
                    // earlier flags.
                    case 3:
                        {
                            TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE); //clear image
                            if (TableRITCard5.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                TableRITCard5.SetTableCardValue(card1.ToString());
                            }
                            TableCard5.Animate("TableCard5Y", new Animation(v => TableCard5.TranslationY = Math.Round((double)(App.DisplayScaleY * -28f))), 16, 300, Easing.CubicInOut);
                            animation.Add(0, 1, RITAnimTask(5));
                            try
                            {
                                PlayGameTableSound("DealCCard");
                            }
                            catch (Exception) { }
                            animation.Commit(this, "DEALRITANIM5", length: 300, rate: 16, easing: Easing.Linear);
                            Count++;
                            // The increment above is immediately overwritten, so after round 3
                            // Count is always 1, ready for the next RIT sequence.
                            Count = 1;
                            OpenRITCardGroup1 = false;
                            OpenRITCardGroup2 = false;
                            if (CurrentHandDeatials != null)
                            {
                                CurrentHandDeatials.OpenRITCard5 = ModCommon.GetDeckCard(card1);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OpenRITCardAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Despite its name, this starts no animation; it only copies the user's dealt cards from
        /// cardArry into CurrentHandDeatials. Indexes from 1 upward hold card numbers, and how many
        /// are read depends on the table type.
        /// </summary>
        private async Task RunCardAniation(string[] cardArry)
        {
            try
            {
                // A first card of -1 or -2 skips all recording. Bad numeric text, too few
                // elements, or a null CurrentHandDeatials throws, and the exception is logged
                // below.
                if (Convert.ToInt32(cardArry[1]) != -1 && Convert.ToInt32(cardArry[1]) != -2)
                {
                    CurrentHandDeatials.HandNumber = HandNum;
                    CurrentHandDeatials.PlayerName = App.objMainUserViewModel.UserEmail;
                    CurrentHandDeatials.MyCard1 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[1]));
                    // The second card goes into MyCard4, not MyCard2. For example, with
                    // cardArry[1]=12 and cardArry[2]=40, MyCard1 gets GetDeckCard(12) and MyCard4
                    // gets GetDeckCard(40).
                    CurrentHandDeatials.MyCard4 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[2]));
                    // All Omaha variants read two more cards, at indexes 3 and 4, into MyCard2 and
                    // MyCard3.
                    if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                    {
                        CurrentHandDeatials.MyCard2 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[3]));
                        CurrentHandDeatials.MyCard3 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[4]));
                        if (IsOmahaTable5)
                        {
                            CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[5]));
                        }
                        // The six-card table reads indexes 5 and 6.
                        if (IsOmahaTable6)
                        {
                            CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[5]));
                            CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[6]));
                        }
                        else
                        {
                            // The seven-card table is checked only when IsOmahaTable6 is false,
                            // and it reads indexes 5 to 7.
                            if (IsOmahaTable7)
                            {
                                CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[5]));
                                CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[6]));
                                CurrentHandDeatials.MyCard7 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[7]));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The "(inner)" tag in this message distinguishes it from the other log lines in
                // this file.
                ModCommon.TraceLog("Error GameTableHandVisualizer RunCardAniation (inner) " + ex.Message.ToString() + ex.StackTrace);
            }
        }

    }
}
