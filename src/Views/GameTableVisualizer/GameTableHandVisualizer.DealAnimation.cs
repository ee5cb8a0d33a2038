/*
 * Builds, for one dealt card, a Xamarin.Forms Animation that fades a deal-card view in, spins it
 * half a turn and slides it from where it sits toward the matching player view. In the last tenth
 * of its timeline, the animation snaps the deal card back to hidden at translation 0 and asks the
 * player view to show the card. The seat number picks one of ten DealCardsN/PlayerN view pairs;
 * any other number falls back to the first pair. The method only builds the animation: the caller
 * must commit it, and a null result means building failed and was logged.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;
using BraroDex.Views;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using BraroDex.Classes.Reports;
using Android.Graphics;
using BraroDex.Service;

namespace BraroDex.Views.GameTableVisualizer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        /// <summary>
        /// num selects the seat, and cardPos and CardNo are passed through to ShowPlayerCard, with
        /// cardPos also built into the animation handle names. Children are placed on the parent's
        /// 0-to-1 timeline, so the real timing comes from the length the caller commits with. For
        /// example, with a 1000 ms commit the fade-in runs in the first 10 ms, the spin and move
        /// run from 10 ms to 1000 ms, and the reveal window starts at 900 ms.
        /// </summary>
        public Animation GetAnimationObjectNew(int delayCount, int num, int cardPos, int CardNo)
        {
            // The try covers only building the animation. The WithConcurrent callback runs later,
            // after this method has returned, so an exception thrown inside it, including one from
            // ShowPlayerCard, is not caught by this block.
            try
            {
                // The parent has no callback of its own; it only drives the children added below
                // at their fractions of its timeline.
                Animation animationcontent = new Animation();
                // This per-call flag is captured by the callback below. That callback is invoked
                // on every animation tick inside its 0.9 to 1.0 window, so without the flag the
                // reset and the reveal would run many times for one card. Each call of this method
                // gets its own flag, so animations built by different calls do not block each
                // other.
                bool cardShown = false;
                // Cases 1 to 10 repeat the same steps on a different DealCardsN/PlayerN pair and
                // differ only in the views and the digits in the handle names, so an edit to one
                // case does not carry over to the others.
                switch (num)
                {
                    case 1:
                        // The lambda ignores v and sets Opacity to 1 on each tick, so the card is
                        // fully visible within the first hundredth of the timeline, before the
                        // spin and move begin at 0.01.
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards1.Opacity = 1, 0, 1));
                        // Turns the card from 0 to -180 degrees at constant speed while it
                        // travels. The callback does not reset Rotation, but this child always
                        // starts from 0, so a -180 left over from an earlier deal is overwritten
                        // on its first tick.
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards1.Rotation = v, 0, -180, Easing.Linear)); //spin
                        // The start value is read from DealCards1.TranslationX when this method
                        // runs, not when the animation is committed, so the card moves from
                        // wherever it sits at build time. The end is Player1's TranslationX
                        // offset, so the card lands on the player view only when both views share
                        // the same layout position. SinOut slows the card as it nears the end.
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards1.TranslationX = v, DealCards1.TranslationX, Player1.TranslationX, Easing.SinOut));
                        // Because this child uses the same window and easing as the X child, both
                        // axes cover the same fraction of their distance on each tick, so the card
                        // travels in a straight line.
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards1.TranslationY = v, DealCards1.TranslationY, Player1.TranslationY, Easing.SinOut));
                        // WithConcurrent adds a callback child active from 0.9 to 1.0 of the
                        // parent timeline; the 0-to-1 value it receives is ignored. The async
                        // lambda is not awaited by the animation, so the parent can finish before
                        // ShowPlayerCard completes.
                        animationcontent.WithConcurrent(async (obj) => {
                            if (cardShown) return; cardShown = true;
                            // With rate 1 and length 1, each of these three Animate calls runs for
                            // about a millisecond, which amounts to an immediate reset: the card
                            // is hidden and moved back to translation 0, ready for the next deal.
                            // The handles include cardPos because starting an animation under a
                            // handle already running on the same view aborts the running one.
                            // Distinct names let resets for different card positions proceed side
                            // by side.
                            DealCards1.Animate("DEALOPACITY1" + cardPos.ToString(), new Animation(v => DealCards1.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards1.Animate("DEAL1X" + cardPos.ToString(), new Animation(v1 => DealCards1.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards1.Animate("DEAL1Y" + cardPos.ToString(), new Animation(v1 => DealCards1.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                            // This comes last, so the player view is asked to show the card only
                            // after the three reset animations have been started on the deal card.
                            await Player1.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        // Returned uncommitted; nothing moves until the caller commits it.
                        return animationcontent;
                    // Seat 2 repeats the case 1 steps on DealCards2 and Player2, with 2 in the
                    // handle names.
                    case 2:
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards2.Opacity = 1, 0, 1));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards2.Rotation = v, 0, -180, Easing.Linear)); //spin
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards2.TranslationX = v, DealCards2.TranslationX, Player2.TranslationX, Easing.SinOut));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards2.TranslationY = v, DealCards2.TranslationY, Player2.TranslationY, Easing.SinOut));
                        animationcontent.WithConcurrent(async (obj) => {
                                if (cardShown) return; cardShown = true;
                                DealCards2.Animate("DEALOPACITY2" + cardPos.ToString(), new Animation(v => DealCards2.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards2.Animate("DEAL2X" + cardPos.ToString(), new Animation(v1 => DealCards2.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards2.Animate("DEAL2Y" + cardPos.ToString(), new Animation(v1 => DealCards2.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                                await Player2.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return animationcontent;
                    // Seat 3 repeats the same steps on DealCards3 and Player3.
                    case 3:
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards3.Opacity = 1, 0, 1));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards3.Rotation = v, 0, -180, Easing.Linear)); //spin
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards3.TranslationX = v, DealCards3.TranslationX, Player3.TranslationX, Easing.SinOut));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards3.TranslationY = v, DealCards3.TranslationY, Player3.TranslationY, Easing.SinOut));
                        animationcontent.WithConcurrent(async (obj) => {
                                if (cardShown) return; cardShown = true;
                                DealCards3.Animate("DEALOPACITY3" + cardPos.ToString(), new Animation(v => DealCards3.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards3.Animate("DEAL3X" + cardPos.ToString(), new Animation(v1 => DealCards3.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards3.Animate("DEAL3Y" + cardPos.ToString(), new Animation(v1 => DealCards3.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                                await Player3.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return animationcontent;
                    case 4:
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards4.Opacity = 1, 0, 1));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards4.Rotation = v, 0, -180, Easing.Linear)); //spin
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards4.TranslationX = v, DealCards4.TranslationX, Player4.TranslationX, Easing.SinOut));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards4.TranslationY = v, DealCards4.TranslationY, Player4.TranslationY, Easing.SinOut));
                        animationcontent.WithConcurrent(async (obj) => {
                                if (cardShown) return; cardShown = true;
                                DealCards4.Animate("DEALOPACITY4" + cardPos.ToString(), new Animation(v => DealCards4.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards4.Animate("DEAL4X" + cardPos.ToString(), new Animation(v1 => DealCards4.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards4.Animate("DEAL4Y" + cardPos.ToString(), new Animation(v1 => DealCards4.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                                await Player4.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return animationcontent;
                    case 5:
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards5.Opacity = 1, 0, 1));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards5.Rotation = v, 0, -180, Easing.Linear)); //spin
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards5.TranslationX = v, DealCards5.TranslationX, Player5.TranslationX, Easing.SinOut));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards5.TranslationY = v, DealCards5.TranslationY, Player5.TranslationY, Easing.SinOut));
                        animationcontent.WithConcurrent(async (obj) => {
                                if (cardShown) return; cardShown = true;
                                DealCards5.Animate("DEALOPACITY5" + cardPos.ToString(), new Animation(v => DealCards5.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards5.Animate("DEAL5X" + cardPos.ToString(), new Animation(v1 => DealCards5.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards5.Animate("DEAL5Y" + cardPos.ToString(), new Animation(v1 => DealCards5.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                                await Player5.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return animationcontent;
                    // Seat 6 repeats the same steps on DealCards6 and Player6.
                    case 6:
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards6.Opacity = 1, 0, 1));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards6.Rotation = v, 0, -180, Easing.Linear)); //spin
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards6.TranslationX = v, DealCards6.TranslationX, Player6.TranslationX, Easing.SinOut));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards6.TranslationY = v, DealCards6.TranslationY, Player6.TranslationY, Easing.SinOut));
                        animationcontent.WithConcurrent(async (obj) => {
                                if (cardShown) return; cardShown = true;
                                DealCards6.Animate("DEALOPACITY6" + cardPos.ToString(), new Animation(v => DealCards6.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards6.Animate("DEAL6X" + cardPos.ToString(), new Animation(v1 => DealCards6.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards6.Animate("DEAL6Y" + cardPos.ToString(), new Animation(v1 => DealCards6.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                                await Player6.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return animationcontent;
                    case 7:
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards7.Opacity = 1, 0, 1));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards7.Rotation = v, 0, -180, Easing.Linear)); //spin
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards7.TranslationX = v, DealCards7.TranslationX, Player7.TranslationX, Easing.SinOut));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards7.TranslationY = v, DealCards7.TranslationY, Player7.TranslationY, Easing.SinOut));
                        animationcontent.WithConcurrent(async (obj) => {
                                if (cardShown) return; cardShown = true;
                                DealCards7.Animate("DEALOPACITY7" + cardPos.ToString(), new Animation(v => DealCards7.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards7.Animate("DEAL7X" + cardPos.ToString(), new Animation(v1 => DealCards7.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards7.Animate("DEAL7Y" + cardPos.ToString(), new Animation(v1 => DealCards7.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                                await Player7.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return animationcontent;
                    case 8:
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards8.Opacity = 1, 0, 1));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards8.Rotation = v, 0, -180, Easing.Linear)); //spin
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards8.TranslationX = v, DealCards8.TranslationX, Player8.TranslationX, Easing.SinOut));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards8.TranslationY = v, DealCards8.TranslationY, Player8.TranslationY, Easing.SinOut));
                        animationcontent.WithConcurrent(async (obj) => {
                            if (cardShown) return; cardShown = true;
                            DealCards8.Animate("DEALOPACITY8" + cardPos.ToString(), new Animation(v => DealCards8.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards8.Animate("DEAL8X" + cardPos.ToString(), new Animation(v1 => DealCards8.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards8.Animate("DEAL8Y" + cardPos.ToString(), new Animation(v1 => DealCards8.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                                await Player8.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return animationcontent;
                    case 9:
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards9.Opacity = 1, 0, 1));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards9.Rotation = v, 0, -180, Easing.Linear)); //spin
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards9.TranslationX = v, DealCards9.TranslationX, Player9.TranslationX, Easing.SinOut));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards9.TranslationY = v, DealCards9.TranslationY, Player9.TranslationY, Easing.SinOut));
                        animationcontent.WithConcurrent(async (obj) => {
                                if (cardShown) return; cardShown = true;
                                DealCards9.Animate("DEALOPACITY9" + cardPos.ToString(), new Animation(v => DealCards9.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards9.Animate("DEAL9X" + cardPos.ToString(), new Animation(v1 => DealCards9.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards9.Animate("DEAL9Y" + cardPos.ToString(), new Animation(v1 => DealCards9.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                                await Player9.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return animationcontent;
                    // Seat 10 repeats the same steps on DealCards10 and Player10, with handles
                    // beginning DEAL10 and DEALOPACITY10.
                    case 10:
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards10.Opacity = 1, 0, 1));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards10.Rotation = v, 0, -180, Easing.Linear)); //spin
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards10.TranslationX = v, DealCards10.TranslationX, Player10.TranslationX, Easing.SinOut));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards10.TranslationY = v, DealCards10.TranslationY, Player10.TranslationY, Easing.SinOut));
                        animationcontent.WithConcurrent(async (obj) => {
                            if (cardShown) return; cardShown = true;
                            DealCards10.Animate("DEALOPACITY10" + cardPos.ToString(), new Animation(v => DealCards10.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards10.Animate("DEAL10X" + cardPos.ToString(), new Animation(v1 => DealCards10.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards10.Animate("DEAL10Y" + cardPos.ToString(), new Animation(v1 => DealCards10.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                                await Player10.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return animationcontent;

                    // Any num outside 1 to 10, including 0 and negative values, animates seat 1's
                    // views.
                    default:
                        animationcontent.Add(0.00, 0.01, new Animation(v => DealCards1.Opacity = 1, 0, 1));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards1.Rotation = v, 0, -180, Easing.Linear)); //spin
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards1.TranslationX = v, DealCards1.TranslationX, Player1.TranslationX, Easing.SinOut));
                        animationcontent.Add(0.01, 1, new Animation(v => DealCards1.TranslationY = v, DealCards1.TranslationY, Player1.TranslationY, Easing.SinOut));
                        animationcontent.WithConcurrent(async (obj) => {
                            if (cardShown) return; cardShown = true;
                            // The fallback handles use 11 instead of 1. A case 1 reset for the
                            // same cardPos that is still running on DealCards1 therefore keeps its
                            // own name and is not aborted by this one.
                            DealCards1.Animate("DEALOPACITY11" + cardPos.ToString(), new Animation(v => DealCards1.Opacity = 0, 0, 1), 1, 1, null, null, null);
                            DealCards1.Animate("DEAL11X" + cardPos.ToString(), new Animation(v1 => DealCards1.TranslationX = 0, 0, 1), 1, 1, null, null, null);
                            DealCards1.Animate("DEAL11Y" + cardPos.ToString(), new Animation(v1 => DealCards1.TranslationY = 0, 0, 1), 1, 1, null, null, null);
                                await Player1.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return animationcontent;
                }
            }
            catch(Exception Ex)
            {
                // Logs the exception message and stack trace without rethrowing, then returns
                // null, so callers must check for null before committing the result.
                ModCommon.TraceLog("Error GameTableHandVisualizer - GetAnimationObject " + Ex.Message.ToString() + Ex.StackTrace);
                // No partial animation is returned; children added before the failure are
                // discarded with the local.
                return null;
            }
        }
    }
}
