/*
 * Reveals the shared table cards for each betting round of a hand, either as a short dealing
 * animation or by setting the card faces directly. OpenCardAnimation hides the pre-play controls
 * and waits for the chips to be collected into the pot. Then, depending on whether the game tab is
 * active, it animates or simply assigns the flop (round 1), turn (round 2) or river (round 3), and
 * records each dealt card on CurrentHandDeatials. The fields OpenCardGroup1 and OpenCardGroup2
 * force the rounds into order, and Count tracks the rounds opened. CommunityCardAnimTask builds
 * the per-card animation: a TableCard0N view moves onto its TableCardN slot, then is hidden and
 * reset while TableCardN is shown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.Models;
using BraroDex.ViewModels.GameTables;
using BraroDex.Views.Base;
using System.Diagnostics;
using Rg.Plugins.Popup.Services;
using BraroDex.Views.SpecialEvents;
using BraroDex.Views.GameTables.PlayerActionControls;
using Newtonsoft.Json;
using BraroDex.Views.Login_and_Registration;
using BraroDex.UserControls.Controls.Base;
using BraroDex.Views.Store;
using BraroDex.UserControls.Popup;
using BraroDex.UtilityClasses;
using BraroDex.UserControls.FirstPurchasePopups;
using System.Runtime.Remoting.Contexts;
using BraroDex.WebService.Socket;
using BraroDex.Views.GameLobbies;
using Plugin.Share;
using Plugin.Share.Abstractions;
using BraroDex.UserControls.Popup.GamePlayerSetting;
using BraroDex.UserControls.Popup.OMHPopup;
using Plugin.SimpleAudioPlayer;
using BraroDex.UserControls.Popup.OMHPopup.AdminBonusProformance;
using BraroDex.UserControls.Popup.ActivityPopup;
using BraroDex.UserControls.Popup.Pocket5Chart;
using BraroDex.Views.GameTables.GamePlayerControls;
using BraroDex.UserControls.Popup.VisitorPopup;
using BraroDex.WebService.JsonRequest;
using BraroDex.UserControls.Popup.RankingPopup;
using BraroDex.UserControls.Popup.InvitationShare;
using System.Threading.Tasks;
using BraroDex.UserControls.Popup.Maintenance;
using BraroDex.UserControls.Popup.PotBet;
using BraroDex.UserControls.FirstPurchase;
using BraroDex.Views.GamePromotions;
using BraroDex.UserControls.Popup.StackWinOMHPopup;
using BraroDex.UserControls.Popup.GameHand;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage
    {
        /// <summary>
        /// Takes the round number (1 flop, 2 turn, 3 river) and card ids, and reveals those cards
        /// on the table. For the turn and river only card1 is used, and card2 and card3 are
        /// ignored. Any other round value passes through both switches without changing anything.
        /// Every step sits inside one try, so an exception from any card, view model or animation
        /// call is logged through ModCommon.TraceLog and is not passed on to the awaiting caller.
        /// </summary>
        private async System.Threading.Tasks.Task OpenCardAnimation(int round, int card1, int card2, int card3)
        {
            try
            {
                // The pre-play action control is told to hide before any card opens. The
                // null-conditional call skips this when no such control is attached, and the
                // method carries on.
                objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "HIDEPREPLAY" });
                // Awaited before any card is touched, so the chip-collecting step finishes before
                // the new cards appear. If it throws, the outer catch logs the error and no card
                // in this call is revealed.
                await CollectAllChipsToPot();

                // Chooses the path. When the game tab is active the cards are revealed with
                // animation and sound. Otherwise the same state changes are made with no
                // animation, so the table stays consistent for when the user returns.
                if (objGameTablesViewModel.IsGameTabActive)
                {
                    // One parent animation per call. The flop adds three child animations to it,
                    // and the turn or river adds one.
                    Animation animation = new Animation();
                    switch (round)
                    {

                        case 1:
                            // Marks the flop as opened. Rounds 2 and 3 check this flag and do
                            // nothing until it is set.
                            OpenCardGroup1 = true;

                            // isRoundCommand stays true while the dealing animation runs. The last
                            // card's completion callback in CommunityCardAnimTask (card 3, 4 or 5)
                            // sets it back to false.
                            isRoundCommand = true;
                            objGameTablesViewModel.IsPreFlopTable = false;

                            // The three flop slots are cleared first. A new value is then written
                            // to a slot only if its CardSource equals GameTableCard.BLANKIMAGE at
                            // that point, so any other source already on the slot is left in
                            // place.
                            TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                            TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                            TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);

                            if (TableCard1.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                TableCard1.SetTableCardValue(card1.ToString());
                            }
                            if (TableCard2.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                TableCard2.SetTableCardValue(card2.ToString());
                            }
                            if (TableCard3.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                TableCard3.SetTableCardValue(card3.ToString());
                            }
                            // sPos and EPos mark consecutive 0.3-wide slots of the parent
                            // animation's 0..1 timeline. Each child is then widened by 0.15 on
                            // both sides, so the three cards overlap.
                            double sPos = 0.0;
                            double EPos = 0.0;

                            // Traced values: i=1 gives 0 to 0.45, i=2 gives 0.15 to 0.75, i=3
                            // gives 0.45 to 1.0. Over the 650 ms commit, the three cards run at
                            // about 0–292, 97–487 and 292–650 ms.
                            for (int i = 1; i <= 3; i++)
                            {
                                sPos = EPos;
                                EPos += 0.3;

                                // The first window is not moved earlier, because 0 is the parent
                                // animation's earliest point.
                                double start = sPos > 0 ? sPos - 0.15 : 0.0;
                                // The last window would end at 1.05, so it is capped at 1.0, the
                                // end of the parent timeline.
                                double end = EPos + 0.15 > 1 ? 1.0 : (EPos + 0.15);
                                animation.Add(start, end, CommunityCardAnimTask(i));
                            }
                            // The deal sound is in its own try, so a sound failure is only logged
                            // and the animation below is still committed.
                            try
                            {
                                PlayGameTableSound("DealCCard");
                            }
                            catch (Exception e1)
                            {
                                ModCommon.TraceLog("Error GameTable  PlayGameTableSound(DealCCard) " + e1.Message.ToString() + e1.StackTrace);
                            }

                            // Runs the flop on TableCard1 under the name "DEALANIM", with a 16 ms
                            // frame rate, 650 ms length and linear easing. The child animations
                            // move the TableCard0N views and show each TableCardN near the end of
                            // that card's own window.
                            animation.Commit(TableCard1, "DEALANIM", 16, 650, Easing.Linear);
                            // Count goes up once per opened round. The river resets it to 1 after
                            // its own increment.
                            Count++;
                            // The hand record is optional. When it is present, each slot is filled
                            // with what ModCommon.GetDeckCard returns for the matching card id.
                            if (CurrentHandDeatials != null)
                            {
                                CurrentHandDeatials.OpenCard1 = (ModCommon.GetDeckCard(card1));
                                CurrentHandDeatials.OpenCard2 = (ModCommon.GetDeckCard(card2));
                                CurrentHandDeatials.OpenCard3 = (ModCommon.GetDeckCard(card3));
                            }
                            break;

                        // The turn. The TableCard4 slot is filled from card1.
                        case 2:
                            // Without a prior flop the whole case is skipped, so the turn cannot
                            // open out of order. In that case the flag, the card, Count and the
                            // hand record are all left unchanged.
                            if (OpenCardGroup1)
                            {
                                // Marks the turn as opened, which the river case requires.
                                OpenCardGroup2 = true;

                                isRoundCommand = true;
                                TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                                // The same BLANKIMAGE check as the flop. A slot whose CardSource
                                // is something else after the clear keeps it.
                                if (TableCard4.CardSource == GameTableCard.BLANKIMAGE)
                                {
                                    TableCard4.SetTableCardValue(card1.ToString());
                                }
                                // A single card takes the whole 0..1 timeline.
                                animation.Add(0, 1, CommunityCardAnimTask(4));
                                try
                                {
                                    PlayGameTableSound("DealCCard");
                                }
                                catch (Exception e2)
                                {
                                    ModCommon.TraceLog("Error GameTable Case2:- PlayGameTableSound(DealCCard) " + e2.Message.ToString() + e2.StackTrace);
                                }

                                // A shorter 300 ms run for the single card, with the same
                                // animation name as the flop, committed on TableCard4.
                                animation.Commit(TableCard4, "DEALANIM", 16, 300, Easing.Linear);
                                Count++;
                                if (CurrentHandDeatials != null)
                                {
                                    CurrentHandDeatials.OpenCard4 = (ModCommon.GetDeckCard(card1));
                                }
                            }
                            break;

                        // The river. The TableCard5 slot is filled from card1.
                        case 3:
                            // Both earlier rounds must have opened. For example, a river arriving
                            // after only the flop is ignored.
                            if (OpenCardGroup1 && OpenCardGroup2)
                            {
                                isRoundCommand = true;
                                TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                                if (TableCard5.CardSource == GameTableCard.BLANKIMAGE)
                                {
                                    TableCard5.SetTableCardValue(card1.ToString());
                                }
                                animation.Add(0, 1, CommunityCardAnimTask(5));
                                try
                                {
                                    PlayGameTableSound("DealCCard");
                                }
                                catch (Exception e3)
                                {
                                    ModCommon.TraceLog("Error GameTable case 3: PlayGameTableSound(DealCCard) " + e3.Message.ToString() + e3.StackTrace);
                                }

                                animation.Commit(TableCard5, "DEALANIM", 16, 300, Easing.Linear);
                                Count++;
                                // Overwrites the increment just above, so after the river Count is
                                // 1 no matter how many rounds were counted.
                                Count = 1;
                                // Clearing both flags ends the hand's sequence. The next hand's
                                // turn or river is then ignored until round 1 runs again.
                                OpenCardGroup1 = false;
                                OpenCardGroup2 = false;
                                if (CurrentHandDeatials != null)
                                {
                                    CurrentHandDeatials.OpenCard5 = (ModCommon.GetDeckCard(card1));
                                }
                            }
                            break;

                    }
                }
                else
                {

                    // The same round logic without animation or sound. Values go straight through
                    // SetCardValue instead of SetTableCardValue, and isRoundCommand is set here
                    // but not reset in this method.
                    switch (round)
                    {

                        case 1:
                            OpenCardGroup1 = true;

                            isRoundCommand = true;
                            objGameTablesViewModel.IsPreFlopTable = false;

                            TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                            TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                            TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);

                            if (TableCard1.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                // Assigned directly rather than animated, so the flop face is in
                                // place at once.
                                TableCard1.SetCardValue(card1.ToString());
                            }
                            if (TableCard2.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                TableCard2.SetCardValue(card2.ToString());
                            }
                            if (TableCard3.CardSource == GameTableCard.BLANKIMAGE)
                            {
                                TableCard3.SetCardValue(card3.ToString());
                            }

                            // Count and the flags change exactly as in the animated path, so a
                            // later round is accepted the same way on either path.
                            Count++;
                            if (CurrentHandDeatials != null)
                            {
                                CurrentHandDeatials.OpenCard1 = (ModCommon.GetDeckCard(card1));
                                CurrentHandDeatials.OpenCard2 = (ModCommon.GetDeckCard(card2));
                                CurrentHandDeatials.OpenCard3 = (ModCommon.GetDeckCard(card3));
                            }
                            break;

                        // The turn without animation, still dependent on OpenCardGroup1.
                        case 2:
                            if (OpenCardGroup1)
                            {
                                OpenCardGroup2 = true;

                                isRoundCommand = true;
                                TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                                if (TableCard4.CardSource == GameTableCard.BLANKIMAGE)
                                {
                                    // card1 is again the single turn card.
                                    TableCard4.SetCardValue(card1.ToString());
                                }

                                Count++;
                                if (CurrentHandDeatials != null)
                                {
                                    CurrentHandDeatials.OpenCard4 = (ModCommon.GetDeckCard(card1));
                                }
                            }
                            break;

                        // The river without animation, still dependent on both flags.
                        case 3:
                            if (OpenCardGroup1 && OpenCardGroup2)
                            {
                                isRoundCommand = true;
                                TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                                if (TableCard5.CardSource == GameTableCard.BLANKIMAGE)
                                {
                                    TableCard5.SetCardValue(card1.ToString());
                                }

                                Count++;
                                // The same reset as the animated river, leaving Count at 1 and
                                // both flags false.
                                Count = 1;
                                OpenCardGroup1 = false;
                                OpenCardGroup2 = false;
                                if (CurrentHandDeatials != null)
                                {
                                    CurrentHandDeatials.OpenCard5 = (ModCommon.GetDeckCard(card1));
                                }
                            }
                            break;

                    }
                }
            }
            catch (Exception e)
            {
                // Logs the message and stack trace, and the method then returns normally. A
                // failure part way through can leave some slots, flags or Count already changed.
                ModCommon.TraceLog("Error OpenCardAnimation " + e.Message.ToString() + e.StackTrace);
            }
        }
        /// <summary>
        /// Builds, but does not start, the animation for community card id 1 to 5. Each id targets
        /// the matching pair of views, TableCard0N and TableCardN. The caller adds the result into
        /// a parent animation and commits it. Any other id returns null.
        /// </summary>
        public Xamarin.Forms.Animation CommunityCardAnimTask(int id)
        {
            // Each case adds four child animations to this parent and one completion callback. All
            // child windows are fractions of the parent's own time, however long the caller makes
            // it.
            Animation animation = new Animation();
            switch (id)
            {
                // The first flop card. Cases 2 to 5 follow the same pattern for their own pair of
                // views.
                case 1:

                    // Makes TableCard01 visible within the first 1% of the card's time, before it
                    // starts to move.
                    animation.Add(
                        0,
                        0.01,
                        new Animation(
                            (vo) => TableCard01.Opacity = 1,
                            0,
                            1
                        )
                    );
                    // TableCard01 grows from 0.7 to full size over the rest of the card's time.
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard01.Scale = v1,
                            0.7,
                            1.0,
                            Easing.Linear
                        )
                    );

                    // The start and end positions are read when this method is called, not on each
                    // frame. TableCard01 therefore moves from where it stood then to where
                    // TableCard1 stood then, even if either view moves later.
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard01.TranslationX = v1,
                            TableCard01.TranslationX,
                            TableCard1.TranslationX,
                            Easing.Linear

                        )
                    );
                    // The vertical move works the same way, ending at TableCard1's TranslationY.
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard01.TranslationY = v1,
                            TableCard01.TranslationY,
                            TableCard1.TranslationY,
                            Easing.Linear

                        )
                    );
                    // Runs in the last 1% of the card's time (0.99 to 1). The callback may run on
                    // more than one frame in that window, and its steps only set fixed values, so
                    // repeating them leaves the same result.
                    animation.WithConcurrent(
                        (obj) =>
                        {
                            // Each property change is wrapped in a 1 ms, one-frame Animate call
                            // under its own name. Here TableCard01 is hidden.
                            TableCard01.Animate("TableCard01HD",
                                new Animation(
                                    (vo) => TableCard01.Opacity = 0,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            // Puts TableCard01 back to horizontal offset 0, ready for the next
                            // deal.
                            TableCard01.Animate("TableCard01XHD",
                                new Animation(
                                    (vo) => TableCard01.TranslationX = 0,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            // Puts TableCard01 back to the vertical offset held in
                            // defualtCardYLocation, not to 0.
                            TableCard01.Animate("TableCard01YHD",
                                new Animation(
                                    (vo) => TableCard01.TranslationY = defualtCardYLocation,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            // Shows the real TableCard1 slot once the moving card has reached it.
                            TableCard1.Animate("TableCard1",
                                new Animation(
                                    (v1) => TableCard1.IsVisible = true,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            // Cards 1 and 2 play the deal sound again as they land, and any
                            // failure is swallowed without logging. Cards 3 to 5 clear
                            // isRoundCommand here instead.
                            try
                            {
                                PlayGameTableSound("DealCCard");
                            }
                            catch { }

                        },
                        0,
                        1,
                        null,
                        0.99,
                        1);

                    // Returned without starting. Nothing moves until the caller commits the parent
                    // animation.
                    return animation;
                // The second flop card, through TableCard02 and TableCard2. It is the same as case
                // 1, including the landing sound.
                case 2:

                    animation.Add(
                        0,
                        0.01,
                        new Animation(
                            (vo) => TableCard02.Opacity = 1,
                            0,
                            1
                        )
                    );
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard02.Scale = v1,
                            0.7,
                            1.0,
                            Easing.Linear
                        )
                    );

                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard02.TranslationX = v1,
                            TableCard02.TranslationX,
                            TableCard2.TranslationX,
                            Easing.Linear

                        )
                    );
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard02.TranslationY = v1,
                            TableCard02.TranslationY,
                            TableCard2.TranslationY,
                            Easing.Linear

                        )
                    );
                    animation.WithConcurrent(
                        (obj) =>
                        {
                            TableCard02.Animate("TableCard02HD",
                                new Animation(
                                    (vo) => TableCard02.Opacity = 0,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard02.Animate("TableCard02XHD",
                                new Animation(
                                    (vo) => TableCard02.TranslationX = 0,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard02.Animate("TableCard02YHD",
                                new Animation(
                                    (vo) => TableCard02.TranslationY = defualtCardYLocation,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard2.Animate("TableCard2",
                                new Animation(
                                    (v1) => TableCard2.IsVisible = true,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            try
                            {
                                PlayGameTableSound("DealCCard");
                            }
                            catch { }

                        },
                        0,
                        1,
                        null,
                        0.99,
                        1);

                    return animation;

                // The third flop card, and the last card of round 1.
                case 3:

                    animation.Add(
                        0,
                        0.01,
                        new Animation(
                            (vo) => TableCard03.Opacity = 1,
                            0,
                            1
                        )
                    );
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard03.Scale = v1,
                            0.7,
                            1.0,
                            Easing.Linear
                        )
                    );

                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard03.TranslationX = v1,
                            TableCard03.TranslationX,
                            TableCard3.TranslationX,
                            Easing.Linear

                        )
                    );
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard03.TranslationY = v1,
                            TableCard03.TranslationY,
                            TableCard3.TranslationY,
                            Easing.Linear

                        )
                    );
                    animation.WithConcurrent(
                        (obj) =>
                        {
                            TableCard03.Animate("TableCard03HD",
                                new Animation(
                                    (vo) => TableCard03.Opacity = 0,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard03.Animate("TableCard03XHD",
                                new Animation(
                                    (vo) => TableCard03.TranslationX = 0,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard03.Animate("TableCard03YHD",
                                new Animation(
                                    (vo) => TableCard03.TranslationY = defualtCardYLocation,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard3.Animate("TableCard3",
                                new Animation(
                                    (v1) => TableCard3.IsVisible = true,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            // The flop is finished when its third card lands, so isRoundCommand is
                            // cleared here and no sound plays.
                            isRoundCommand = false;
                        },
                        0,
                        1,
                            null,
                        0.99,
                        1);

                    return animation;

                // The turn card. Its landing ends round 2.
                case 4:

                    animation.Add(
                        0,
                        0.01,
                        new Animation(
                            (vo) => TableCard04.Opacity = 1,
                            0,
                            1
                        )
                    );
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard04.Scale = v1,
                            0.7,
                            1.0,
                            Easing.Linear
                        )
                    );

                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard04.TranslationX = v1,
                            TableCard04.TranslationX,
                            TableCard4.TranslationX,
                            Easing.Linear

                        )
                    );
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard04.TranslationY = v1,
                            TableCard04.TranslationY,
                            TableCard4.TranslationY,
                            Easing.Linear

                        )
                    );
                    animation.WithConcurrent(
                        (obj) =>
                        {
                            TableCard04.Animate("TableCard04HD",
                                new Animation(
                                    (vo) => TableCard04.Opacity = 0,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard04.Animate("TableCard04XHD",
                                new Animation(
                                    (vo) => TableCard04.TranslationX = 0,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard04.Animate("TableCard04YHD",
                                new Animation(
                                    (vo) => TableCard04.TranslationY = defualtCardYLocation,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard4.Animate("TableCard4",
                                new Animation(
                                    (v1) => TableCard4.IsVisible = true,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            // Clears the flag that OpenCardAnimation set for the turn.
                            isRoundCommand = false;
                        },
                        0,
                        1,
                            null,
                        0.99,
                        1);

                    return animation;

                // The river card. Its landing ends round 3.
                case 5:

                    animation.Add(
                        0,
                        0.01,
                        new Animation(
                            (vo) => TableCard05.Opacity = 1,
                            0,
                            1
                        )
                    );
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard05.Scale = v1,
                            0.7,
                            1.0,
                            Easing.Linear
                        )
                    );

                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard05.TranslationX = v1,
                            TableCard05.TranslationX,
                            TableCard5.TranslationX,
                            Easing.Linear

                        )
                    );
                    animation.Add(
                        0.01,
                        1,
                        new Animation(
                            (v1) => TableCard05.TranslationY = v1,
                            TableCard05.TranslationY,
                            TableCard5.TranslationY,
                            Easing.Linear

                        )
                    );
                    animation.WithConcurrent(
                        (obj) =>
                        {
                            TableCard05.Animate("TableCard05HD",
                                new Animation(
                                    (vo) => TableCard05.Opacity = 0,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard05.Animate("TableCard05XHD",
                                new Animation(
                                    (vo) => TableCard05.TranslationX = 0,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard05.Animate("TableCard05YHD",
                                new Animation(
                                    (vo) => TableCard05.TranslationY = defualtCardYLocation,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            TableCard5.Animate("TableCard5",
                                new Animation(
                                    (v1) => TableCard5.IsVisible = true,
                                    0,
                                    1,
                                    null,
                                    null
                                ), 1, 1, null, null, null);
                            // Clears the flag that OpenCardAnimation set for the river.
                            isRoundCommand = false;
                        },
                        0,
                        1,
                            null,
                        0.99,
                        1);

                    return animation;

                // Only ids 1 to 5 have views to animate, so any other id returns null.
                default: return null;
            }
        }
    }
}
