/*
 * Deals community cards onto the game table with animation and records them on the current hand
 * details. OpenCardAnimation first awaits gathering the chips into the pot. It then sets the round
 * flags and card faces, builds one combined Animation from the per-card pieces that AnimTask
 * returns, and commits it. The OpenCardGroup1 and OpenCardGroup2 flags let rounds 2 and 3 run only
 * after the earlier rounds. isRoundCommand stays true from the start of a round until the last
 * card of that round lands.
 */
using System;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTableVisualizer;
using Xamarin.Forms;
using System.Threading.Tasks;
using BraroDex.Views.GameTables;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage
    {
        /// <summary>
        /// round picks the street: 1 opens three cards from card1, card2 and card3, while 2 and 3
        /// each open one card from card1 alone and ignore card2 and card3. Any other round, or
        /// round 2 or 3 arriving before the earlier flags are set, only collects the chips and
        /// changes nothing else.
        /// </summary>
        private async Task OpenCardAnimation(int round, int card1, int card2, int card3)
        {
            try
            {
                // Chips are gathered before any card is shown, so the dealing animation begins
                // only after CollectAllChipsToPot completes.
                await CollectAllChipsToPot();
                // Parent animation; each card's AnimTask child is added with a window given as a
                // fraction of the committed length.
                Animation animationChain = new Animation();
                switch (round)
                {
                    case 1:
                        // Marks the flop as open so that a later round 2 call is accepted; it is
                        // cleared again after the river.
                        OpenCardGroup1 = true;
                        isRoundCommand = true;
                        objGameTablesViewModel.IsPreFlopTable = false;
                        // Faces are cleared first, then a card value is written only to a slot
                        // whose CardSource equals BLANKIMAGE at that point.
                        TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                        if (TableCard1.CardSource == GameTableCard.BLANKIMAGE)
                            TableCard1.SetTableCardValue(card1.ToString());
                        if (TableCard2.CardSource == GameTableCard.BLANKIMAGE)
                            TableCard2.SetTableCardValue(card2.ToString());
                        if (TableCard3.CardSource == GameTableCard.BLANKIMAGE)
                            TableCard3.SetTableCardValue(card3.ToString());
                        // Gives each flop card a 0.30 slot, widened by 0.15 on either side and
                        // clamped to 0..1, so the three flights overlap: i=1 gives 0–0.45, i=2
                        // gives 0.15–0.75 and i=3 gives 0.45–1 (0.90 + 0.15 is clamped). Over the
                        // 700 ms commit that is about 0–315 ms, 105–525 ms and 315–700 ms.
                        double start = 0, end = 0;
                        for (int i = 1; i <= 3; i++)
                        {
                            start = end;
                            end = end + 0.30;
                            double tmpStart = start > 0 ? start - 0.15 : 0;
                            double tmpEnd = end + 0.15 > 1 ? 1 : end + 0.15;
                            // AnimTask reads the proxy and target translations when the child is
                            // built here, not when it plays.
                            animationChain.Add(tmpStart, tmpEnd, AnimTask(i));
                        }
                        // Sound failures are swallowed so that a missing sound cannot stop the
                        // deal.
                        try { PlayGameTableSound("DealCCard"); }
                        catch (Exception) { }
                        // Runs the chain at a 16 ms frame rate for 700 ms, owned by TableCard1
                        // under the name DEALANIM. The finish callback does nothing, and the
                        // method returns without waiting for the animation to end.
                        animationChain.Commit(TableCard1, "DEALANIM", 16, 700, Easing.Linear, (v, c) => { });
                        // Count rises once per dealt round and is set back to 1 after the river.
                        Count++;
                        // Hand details may be absent, and then the cards are shown but not
                        // recorded. GetDeckCard converts each numeric card id before it is stored.
                        if (CurrentHandDeatials != null)
                        {
                            CurrentHandDeatials.OpenCard1 = ModCommon.GetDeckCard(card1);
                            CurrentHandDeatials.OpenCard2 = ModCommon.GetDeckCard(card2);
                            CurrentHandDeatials.OpenCard3 = ModCommon.GetDeckCard(card3);
                        }
                        break;
                    case 2:
                        // The turn is dealt only after a flop in this hand; otherwise the call
                        // does nothing past the chip collection.
                        if (OpenCardGroup1)
                        {
                            OpenCardGroup2 = true;
                            isRoundCommand = true;
                            TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                            if (TableCard4.CardSource == GameTableCard.BLANKIMAGE)
                                TableCard4.SetTableCardValue(card1.ToString());
                            // The single turn card uses the whole window, so its flight spans the
                            // full 350 ms commit.
                            animationChain.Add(0, 1, AnimTask(4));
                            try { PlayGameTableSound("DealCCard"); }
                            catch (Exception) { }
                            animationChain.Commit(TableCard4, "DEALANIM", 16, 350, Easing.Linear, (v, c) => { });
                            Count++;
                            if (CurrentHandDeatials != null)
                                CurrentHandDeatials.OpenCard4 = ModCommon.GetDeckCard(card1);
                        }
                        break;
                    case 3:
                        // The river needs both earlier flags. Afterwards both flags are cleared
                        // and Count ends at 1, so the next hand starts again from the flop.
                        if (OpenCardGroup1 && OpenCardGroup2)
                        {
                            isRoundCommand = true;
                            TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                            if (TableCard5.CardSource == GameTableCard.BLANKIMAGE)
                                TableCard5.SetTableCardValue(card1.ToString());
                            animationChain.Add(0, 1, AnimTask(5));
                            try
                            {
                                PlayGameTableSound("DealCCard");
                            }
                            catch (Exception) { }
                            animationChain.Commit(TableCard5, "DEALANIM", 16, 350, Easing.Linear, (v, c) => { });
                            Count++;
                            Count = 1;
                            OpenCardGroup1 = false;
                            OpenCardGroup2 = false;
                            if (CurrentHandDeatials != null)
                                CurrentHandDeatials.OpenCard5 = ModCommon.GetDeckCard(card1);
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // Any failure in the sequence is logged with its message and stack trace instead
                // of being thrown to the caller.
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error GameTableHandVisualizer OpenCardAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the flight for one community card: id 1 to 5 picks the proxy TableCard0N and its
        /// target slot TableCardN. The proxy becomes visible, spins one full turn and slides from
        /// its current translation to the target's. At the end the proxy is reset and hidden while
        /// the target slot is shown.
        /// </summary>
        public Animation AnimTask(int id)
        {
            Animation animationChain = new Animation();
            switch (id)
            {
                case 1:
                    {
                        // Opacity is set in the first hundredth of the window, so the proxy is
                        // visible before it moves.
                        animationChain.Add(0, 0.01, new Animation((vo) => { TableCard01.Opacity = 1; }, 0, 1));
                        // Rotation is linear while the slide uses SinInOut, so the spin keeps a
                        // steady speed as the card eases in and out of place.
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard01.Rotation = v1, 0, 360, Easing.Linear));
                        // Start and end values are read now, so a proxy that is not at its resting
                        // place starts its flight from wherever it is.
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard01.TranslationX = v1, TableCard01.TranslationX, TableCard1.TranslationX, Easing.SinInOut));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard01.TranslationY = v1, TableCard01.TranslationY, TableCard1.TranslationY, Easing.SinInOut));
                        // The callback runs in the last hundredth of the card's window (0.99 to
                        // 1), when the proxy has reached the target.
                        animationChain.WithConcurrent((obj) =>
                        {
                            // Each reset is a 1 ms animation with rate 1, which in effect applies
                            // the value at once: the proxy is hidden, X goes back to 0 and Y goes
                            // back to defualtCardYLocation.
                            TableCard01.Animate("TableCard01HD", new Animation((vo) => { TableCard01.Opacity = 0; }, 0, 1), 1, 1);
                            TableCard01.Animate("TableCard01XHD", new Animation((vo) => { TableCard01.TranslationX = 0; }, 0, 1), 1, 1);
                            TableCard01.Animate("TableCard01YHD", new Animation((vo) => { TableCard01.TranslationY = defualtCardYLocation; }, 0, 1), 1, 1);
                            // Showing the table slot as the proxy hides makes the card appear to
                            // settle in place.
                            TableCard1.Animate("TableCard1", new Animation((v1) => TableCard1.IsVisible = true, 0, 1), 1, 1);
                            // The first two flop cards play a landing sound; cards 3, 4 and 5 end
                            // the round instead.
                            try { PlayGameTableSound("DealCCard"); }
                            catch (Exception) { }
                        }, 0, 1, easing: Easing.Linear, 0.99, 1);
                        return animationChain;
                    }
                case 2:
                    {
                        animationChain.Add(0, 0.01, new Animation((vo) => { TableCard02.Opacity = 1; }, 0, 1));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard02.Rotation = v1, 0, 360, Easing.Linear));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard02.TranslationX = v1, TableCard02.TranslationX, TableCard2.TranslationX, Easing.SinInOut));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard02.TranslationY = v1, TableCard02.TranslationY, TableCard2.TranslationY, Easing.SinInOut));
                        animationChain.WithConcurrent((obj) =>
                        {
                            TableCard02.Animate("TableCard02HD", new Animation((vo) => { TableCard02.Opacity = 0; }, 0, 1), 1, 1);
                            TableCard02.Animate("TableCard02XHD", new Animation((vo) => { TableCard02.TranslationX = 0; }, 0, 1), 1, 1);
                            TableCard02.Animate("TableCard02YHD", new Animation((vo) => { TableCard02.TranslationY = defualtCardYLocation; }, 0, 1), 1, 1);
                            TableCard2.Animate("TableCard2", new Animation((v1) => TableCard2.IsVisible = true, 0, 1), 1, 1);
                            try { PlayGameTableSound("DealCCard"); }
                            catch (Exception) { }
                        }, 0, 1, easing: Easing.Linear, 0.99, 1);
                        return animationChain;
                    }
                case 3:
                    {
                        animationChain.Add(0, 0.01, new Animation((vo) => { TableCard03.Opacity = 1; }, 0, 1));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard03.Rotation = v1, 0, 360, Easing.Linear));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard03.TranslationX = v1, TableCard03.TranslationX, TableCard3.TranslationX, Easing.SinInOut));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard03.TranslationY = v1, TableCard03.TranslationY, TableCard3.TranslationY, Easing.SinInOut));
                        animationChain.WithConcurrent((obj) =>
                        {
                            TableCard03.Animate("TableCard03HD", new Animation((vo) => { TableCard03.Opacity = 0; }, 0, 1), 1, 1);
                            TableCard03.Animate("TableCard03XHD", new Animation((vo) => { TableCard03.TranslationX = 0; }, 0, 1), 1, 1);
                            TableCard03.Animate("TableCard03YHD", new Animation((vo) => { TableCard03.TranslationY = defualtCardYLocation; }, 0, 1), 1, 1);
                            TableCard3.Animate("TableCard3", new Animation((v1) => TableCard3.IsVisible = true, 0, 1), 1, 1);
                            // Card 3 is the last flop card, so its landing clears the
                            // isRoundCommand flag that OpenCardAnimation set.
                            isRoundCommand = false;
                        }, 0, 1, easing: Easing.Linear, 0.99, 1);
                        return animationChain;
                    }
                case 4:
                    {
                        animationChain.Add(0, 0.01, new Animation((vo) => { TableCard04.Opacity = 1; }, 0, 1));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard04.Rotation = v1, 0, 360, Easing.Linear));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard04.TranslationX = v1, TableCard04.TranslationX, TableCard4.TranslationX, Easing.SinInOut));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard04.TranslationY = v1, TableCard04.TranslationY, TableCard4.TranslationY, Easing.SinInOut));
                        animationChain.WithConcurrent((obj) =>
                        {
                            TableCard04.Animate("TableCard04HD", new Animation((vo) => { TableCard04.Opacity = 0; }, 0, 1), 1, 1);
                            TableCard04.Animate("TableCard04XHD", new Animation((vo) => { TableCard04.TranslationX = 0; }, 0, 1), 1, 1);
                            TableCard04.Animate("TableCard04YHD", new Animation((vo) => { TableCard04.TranslationY = defualtCardYLocation; }, 0, 1), 1, 1);
                            TableCard4.Animate("TableCard4", new Animation((v1) => TableCard4.IsVisible = true, 0, 1), 1, 1);
                            // The turn has only one card, so it clears the round flag when it
                            // lands.
                            isRoundCommand = false;
                        }, 0, 1, easing: Easing.Linear, 0.99, 1);
                        return animationChain;
                    }
                case 5:
                    {
                        animationChain.Add(0, 0.01, new Animation((vo) => { TableCard05.Opacity = 1; }, 0, 1));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard05.Rotation = v1, 0, 360, Easing.Linear));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard05.TranslationX = v1, TableCard05.TranslationX, TableCard5.TranslationX, Easing.SinInOut));
                        animationChain.Add(0.01, 1, new Animation((v1) => TableCard05.TranslationY = v1, TableCard05.TranslationY, TableCard5.TranslationY, Easing.SinInOut));
                        animationChain.WithConcurrent((obj) =>
                        {
                            TableCard05.Animate("TableCard05HD", new Animation((vo) => { TableCard05.Opacity = 0; }, 0, 1), 1, 1);
                            TableCard05.Animate("TableCard05XHD", new Animation((vo) => { TableCard05.TranslationX = 0; }, 0, 1), 1, 1);
                            TableCard05.Animate("TableCard05YHD", new Animation((vo) => { TableCard05.TranslationY = defualtCardYLocation; }, 0, 1), 1, 1);
                            TableCard5.Animate("TableCard5", new Animation((v1) => TableCard5.IsVisible = true, 0, 1), 1, 1);
                            isRoundCommand = false;
                        }, 0, 1, easing: Easing.Linear, 0.99, 1);
                        return animationChain;
                    }
                // Ids outside 1 to 5 give null; OpenCardAnimation passes only 1 to 5.
                default:
                    return null;
            }
        }
    }
}
