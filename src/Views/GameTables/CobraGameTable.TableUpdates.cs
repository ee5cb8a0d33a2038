using Lottie.Forms;
using Plugin.Badge.Abstractions;
using Plugin.CurrentActivity;
using Plugin.SimpleAudioPlayer;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Settings;
using BraroDex.UtilityClasses;
using BraroDex.UtilityClasses.Interface;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using BraroDex.Views.GameTables.CobraSubViews;
using BraroDex.ViewModels.GameTables;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        private async Task ObjGameTablesViewModel_UpdateGameTable(CmdEventArgs e)
        {
            try
            {
                // BeginInvokeOnMainThread takes an Action, so this lambda is async void; the inner
                // catch is what logs its failures, and this method returns before the dealing
                // finishes.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        switch (e.command)
                        {
                            case "ALLPLAYERCARDS":
                                {
                                    List<string> tempCRDArray = e.objCommandDetails.ToList();
                                    ObjGameTablesViewModel.CardItems.Clear();
                                    AddCardCounter = 0;

                                    // Rounds run one after another; each awaited call starts a
                                    // round only after the previous round's delay.
                                    await RunCardAniationNew(tempCRDArray, 1);
                                    await RunCardAniationNew(tempCRDArray, 2);
                                    await RunCardAniationNew(tempCRDArray, 3);
                                    await RunCardAniationNew(tempCRDArray, 4);
                                    await RunCardAniationNew(tempCRDArray, 5);
                                    await RunCardAniationNew(tempCRDArray, 6);
                                    await RunCardAniationNew(tempCRDArray, 7);

                                    ObjGameTablesViewModel.IsClosedDeckVisible = true;
                                    ObjGameTablesViewModel.IsStackDiscardedCardsVisible = true;
                                    ObjGameTablesViewModel.IsCardCollectionVisible = true;

                                    break;
                                }

                            case "OPENDECK":
                                {
                                    // A 1 ms animation moves PickCard onto the pile before the
                                    // pick animation starts.
                                    this.PickCard.Animate($"PickX_{ Convert.ToInt32(e.objCommandDetails[1])}", new Animation((v1) => { PickCard.TranslationX = StackDiscardedCards.TranslationX; }, 0, 1), 1, 1);

                                    this.PickCard.Animate($"PickY_{ Convert.ToInt32(e.objCommandDetails[1])}", new Animation((v1) => { PickCard.TranslationY = StackDiscardedCards.TranslationY; }, 0, 1), 1, 1);

                                    await this.PickCardAnimation(Convert.ToInt32(e.objCommandDetails[1]), "OPENDECK");

                                    break;
                                }

                            case "CLOSEDDECK":
                                {
                                    this.PickCard.Animate($"PickX_{ Convert.ToInt32(e.objCommandDetails[1])}", new Animation((v1) => { PickCard.TranslationX = CloseDeckCard.TranslationX; }, 0, 1), 1, 1);

                                    this.PickCard.Animate($"PickY_{ Convert.ToInt32(e.objCommandDetails[1])}", new Animation((v1) => { PickCard.TranslationY = CloseDeckCard.TranslationY; }, 0, 1), 1, 1);

                                    await this.PickCardAnimation(Convert.ToInt32(e.objCommandDetails[1]), "CLOSEDDECK");

                                    break;
                                }
                        }
                    }
                    catch(Exception innerEx)
                    {
                        ModCommon.TraceLog($"Error GameTable - ObjGameTablesViewModel_UpdateGameTable (Inner) {innerEx.Message.ToString()}{innerEx.StackTrace}");
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"GameTable - ObjGameTablesViewModel_UpdateGameTable() {ex.Message} {ex.StackTrace}");
            }
        }

        #region

        public async Task RunCardAniationNew(List<string> playerCardArray, int cardIndex)
        {
            try
            {
                // Every entry beyond two counts as a player, so the list needs at least three
                // entries for a positive count.
                int tempPlayerCount = playerCardArray.Count() - 2;

                // Each player gets a 1/n slice of the 0..1 timeline, e.g. 4 players give 0.25,
                // with decider 0.125.
                double multiplier = 10.0 / tempPlayerCount * 0.1;
                double decider = multiplier / 2;
                double startFrom = 0;
                double endTo = 0;
                int delayCount = 1;
                Animation objDealCardAnimation = new Animation();

                foreach (var cardArry in playerCardArray.ToArray())
                {
                    if (cardArry.Contains('&'))
                    {
                        var tempsplitData = Convert.ToString(cardArry).Split('&');
                        // A non-positive first field stops the loop, so later entries are not
                        // dealt in this round.
                        if (Convert.ToInt32(tempsplitData[0]) <= 0)
                        {
                            break;
                        }

                        startFrom = endTo;
                        endTo = endTo + multiplier;

                        // Slices are widened by decider on each side and clamped to 0..1 so deals
                        // overlap; with 4 players the second slice 0.25–0.5 becomes 0.125–0.625.
                        var start = startFrom > 0 ? startFrom - decider : 0;
                        var end = (endTo + decider > 1) ? 1 : endTo + decider;
                               
                        // cardIndex (1–7) selects the field, so each entry needs at least
                        // cardIndex + 1 fields.
                        objDealCardAnimation.Add(start, end, GetAnimationObjectNew(0, Convert.ToInt32(tempsplitData[0]), cardIndex, Convert.ToInt32(tempsplitData[cardIndex])));
                        delayCount = delayCount + 1;
                        await AddPlayerCardInCollection(Convert.ToInt32(tempsplitData[0]), cardIndex, Convert.ToInt32(tempsplitData[cardIndex]));
                    }
                }

                PlayGameTableSound("DealCard");

                #region Toggle off

                float density = (float)DeviceDisplay.MainDisplayInfo.Density;
                double bdd = 20;
                float abc = (float)density / 2;
                // With bdd at 20 the last factor is 1; 4 players at density 2 give 160 ms.
                uint length = (uint)(tempPlayerCount * 40 * (abc) * (bdd / 20));
                
                // A name per round keeps a new round from aborting one still running under the
                // same name.
                objDealCardAnimation.Commit(this, $"DEALANIM{cardIndex}",16, length, Easing.Linear);
                // Waits 15 rather than 40 per player (60 ms in that case), so the next round
                // starts before this one ends.
                await Task.Delay((int)( tempPlayerCount * 15 * abc * (bdd / 20)));
                #endregion
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RunCardAniation (outer) " + ex.Message.ToString()+ex.StackTrace);
            }
        }

        #endregion
    }
}
