/*
 * Animates the dealing of hole cards at a game table from a command payload. The handler copies
 * the payload entries, switches to the UI thread and runs one dealing round per card index, in
 * order, awaiting each round before starting the next. Omaha variants get four to seven rounds,
 * and other tables get two. Each round builds one Animation with one staggered slice per
 * '&'-separated entry, plays the deal sound, commits the animation and then waits a fixed fraction
 * of its duration.
 */
using BraroDex.Renderers.Effects;
using BraroDex.UtilityClasses;
using BraroDex.ViewModel;
using BraroDex.Views.ChatViews;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : ContentPage
    {
        private async Task ObjGameTablesViewModel_UpdateGameTable(CmdEventArgs e)
        {
            try
            {
                // The work is queued onto the UI thread, so the returned Task completes once it is
                // queued, not when dealing finishes. Failures inside are caught by the inner
                // handler, not the outer one.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                List<string> tempCRDArray = e.objCommandDetails.ToList();
                                if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                                {
                                    await RunCardAniationNew(tempCRDArray, 1);
                                    await RunCardAniationNew(tempCRDArray, 2);
                                    await RunCardAniationNew(tempCRDArray, 3);
                                    await RunCardAniationNew(tempCRDArray, 4);
                                    // Extra rounds follow the table's card count: index 5 for
                                    // five-card tables, 5–6 for six and 5–7 for seven.
                                    if (IsOmahaTable5)
                                        await RunCardAniationNew(tempCRDArray, 5);
                                    if (IsOmahaTable6)
                                    {
                                        await RunCardAniationNew(tempCRDArray, 5);
                                        await RunCardAniationNew(tempCRDArray, 6);
                                    }
                                    else if (IsOmahaTable7)
                                    {
                                        await RunCardAniationNew(tempCRDArray, 5);
                                        await RunCardAniationNew(tempCRDArray, 6);
                                        await RunCardAniationNew(tempCRDArray, 7);
                                    }
                                }
                                else
                                {
                                    await RunCardAniationNew(tempCRDArray, 1);
                                    await RunCardAniationNew(tempCRDArray, 2);
                                }
                            }
                            catch (Exception ex)
                            {
                                UtilityClasses.ModCommon.TraceLog("Error GameTable - ObjGameTablesViewModel_UpdateGameTable (Inner) " + ex.Message + ex.StackTrace);
                            }
                        });
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog(string.Format("GameTable - ObjGameTablesViewModel_UpdateGameTable() {0} {1}",
                        ex.Message, ex.StackTrace));
            }
        }

        public async Task RunCardAniationNew(List<string> playerCardArray, int cardIndex)
        {
            try
            {
                // The first two entries are not counted as dealt slots. num sets each slice's
                // share of the 0–1 animation timeline.
                int num = playerCardArray.ToArray().Count() - 2;
                // This reduces to 1/num: with num = 4, interval = 0.25 and perInterval = 0.125.
                double interval = (10.00 - 0) / (num) * 0.1;
                double perInterval = interval / 2;
                double firstInterval = 0;
                double secondInterval = 0;
                int count = 1;

                var objAnimation = new Animation();

                foreach (var card in playerCardArray.ToArray())
                {
                    if (card.Contains('&'))
                    {
                        var cards = Convert.ToString(card).Split('&');
                        firstInterval = secondInterval;
                        secondInterval = secondInterval + interval;
                        // Slices overlap by half an interval on each side and are clamped to 0..1.
                        // For num = 4, the first runs 0–0.375, the second 0.125–0.625 and the last
                        // 0.625–1.
                        var StartEnd = firstInterval > 0 ? firstInterval - perInterval : 0;
                        var FStart = (secondInterval + perInterval) > 1 ? 1 : (secondInterval + perInterval);
                        // cards[0] and cards[cardIndex] must parse as integers. A short or
                        // non-numeric entry throws, which skips the commit for this whole round
                        // and is only logged.
                        objAnimation.Add(StartEnd, FStart, GetAnimationObjectNew(0, Convert.ToInt32(cards[0]), cardIndex, Convert.ToInt32(cards[cardIndex])));
                        count = count + 1;
                        // Only the first round updates the top card, and only for values other
                        // than -1 and -2.
                        if (cardIndex == 1 && cards[cardIndex] != "-1" && cards[cardIndex] != "-2")
                            SetTopCard(cards);
                    }
                }
                PlayGameTableSound("DealCard");
                float deviceDensity = (float)Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Density;
                double speedFactor = (1000.0 / 60);
                double animSpeed = deviceDensity / 2;
                // speedFactor / 16.67 is about 1, so this is roughly num × 20 × density ms. num =
                // 4 at density 2 gives 159 ms.
                uint totalTime = (uint)(num * 40* animSpeed * speedFactor / 16.67);

                if (IsOmahaTourney == true)
                {
                    // Each round commits under its own name, so a new round does not replace one
                    // that is still running.
                    objAnimation.Commit(this, "DEALANIM" + cardIndex, 16, totalTime, Easing.Linear);
                    // Waiting about 15/40 of totalTime (59 ms in the example) lets the next round
                    // start while this one is still animating.
                    await Task.Delay((int)(num * 15 * animSpeed * speedFactor / 16.67));
                }
                else
                {
                    objAnimation.Commit(this, "DEALANIM" + cardIndex, 16, totalTime, Easing.Linear);
                    await Task.Delay((int)(num * 15 * animSpeed * speedFactor / 16.67));
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error RunCardAniation (outer) " + ex.Message + ex.StackTrace);
            }
        }
    }
}
