/*
 * Moves the table's bet chips into the pot and refreshes the pot amounts. It also resets each
 * chip's value and resting spot, marks the table cards that are not part of the winning five,
 * updates a seat's credit or colour note, and slides the dealer button. CollectAllChipsToPot picks
 * one target from how many keys sidePotArray holds, animates all ten PlayerChip views there and
 * writes ObjMainPot and sidePotArray values into the pot views on the main thread.
 * SetDeafultChipLocation rotates PlayerPositionArray so the chip of the local seat,
 * objGameTablesViewModel.MySeatNo, gets the first coordinate. Most methods catch every exception
 * and only write it to ModCommon.TraceLog, so a failure leaves the view partly updated without
 * stopping the caller.
 */
using Xamarin.Forms;
using System;
using System.Linq;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using BraroDex.UtilityClasses;
using Xamarin.Essentials;
using BraroDex.Models;
using System.Runtime.CompilerServices;
using BraroDex.ViewModels;
using Lottie.Forms;
using BraroDex.Components;
using System.Drawing;
using BraroDex.Services;
using static BraroDex.Models.PlayerCards;
using BraroDex.Views.GameTables;
using BraroDex.Views.PopUpPages;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Microcharts;
using Microcharts.Entries;
using Microcharts.Forms;
using static BraroDex.UtilityClasses.ModCommon;
using BraroDex.CustomControls;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        /// <summary>
        /// Sends every player chip to a single pot view, then refreshes all pot amounts once the
        /// animations have ended. Chips are not moved back here: they stay at the pot position with
        /// value 0 until something else repositions them.
        /// </summary>
        private async Task CollectAllChipsToPot()
        {
            try
            {
                // The sound call has its own catch, so a sound error cannot stop the chips from
                // being collected.
                try
                {
                    // The sound plays only while chips are flagged visible; the flag is cleared at
                    // the end, so a second call straight after is silent.
                    if (objGameTablesViewModel.IsPlayerChipsVisible)
                        PlayGameTableSound("Pot");
                }
                catch (Exception)
                {
                }
                // Key count minus one decides the target. Keys {0,1,2} give 3 - 1 = 2, so chips
                // fly to SidePot2. An empty map (-1), a single key (0) or ten or more keys (9 and
                // up would need case 10) fall to the default and use MainPot.
                PlayerChipCoOrdinates DestinationChip = new PlayerChipCoOrdinates();
                switch (sidePotArray.Keys.Count - 1)
                {                 
                    // Cases 1 to 9 each map to the side pot view with the same number; every chip
                    // targets the same X and Y.
                    case 1:
                        DestinationChip.X = SidePot1.TranslationX;
                        DestinationChip.Y = SidePot1.TranslationY;
                        break;

                    case 2:
                        DestinationChip.X = SidePot2.TranslationX;
                        DestinationChip.Y = SidePot2.TranslationY;
                        break;

                    case 3:
                        DestinationChip.X = SidePot3.TranslationX;
                        DestinationChip.Y = SidePot3.TranslationY;
                        break;
                    case 4:
                        DestinationChip.X = SidePot4.TranslationX;
                        DestinationChip.Y = SidePot4.TranslationY;
                        break;
                    case 5:
                        DestinationChip.X = SidePot5.TranslationX;
                        DestinationChip.Y = SidePot5.TranslationY;
                        break;
                    case 6:
                        DestinationChip.X = SidePot6.TranslationX;
                        DestinationChip.Y = SidePot6.TranslationY;
                        break;
                    case 7:
                        DestinationChip.X = SidePot7.TranslationX;
                        DestinationChip.Y = SidePot7.TranslationY;
                        break;
                    case 8:
                        DestinationChip.X = SidePot8.TranslationX;
                        DestinationChip.Y = SidePot8.TranslationY;
                        break;
                    case 9:
                        DestinationChip.X = SidePot9.TranslationX;
                        DestinationChip.Y = SidePot9.TranslationY;
                        break;
                    // Also reached with no side pots at all, so collecting into MainPot is the
                    // normal single-pot case.
                    default:
                        DestinationChip.X = MainPot.TranslationX;
                        DestinationChip.Y = MainPot.TranslationY;
                        break;
                }
                // X and Y run as two animations with different handle names on the same view;
                // reusing a name would abort the earlier animation on that view instead of running
                // both. Each one ticks every 16 ms for 500 ms with CubicOut easing.
                PlayerChip1.Animate("PlayerChip1X", new Animation((v) =>
                {
                    PlayerChip1.TranslationX = v;
                }, PlayerChip1.TranslationX, DestinationChip.X), 16, 500, Easing.CubicOut, null, null);

                // The start value is read from the chip's current translation when the call is
                // made, so a chip already in motion jumps into a new path from wherever it is.
                PlayerChip1.Animate("PlayerChip1Y", new Animation((v) =>
                {
                    PlayerChip1.TranslationY = v;
                }, PlayerChip1.TranslationY, DestinationChip.Y), 16, 500, Easing.CubicOut, (v, x) =>
                {
                    // The value is cleared in the Y animation's finished callback, so the chip
                    // shows its amount while flying and empties only on arrival.
                    PlayerChip1.PlayerChipValue = 0;
                }, null);
                // The same X/Y pair is repeated for chips 2 to 10, differing only in the view and
                // the handle names.
                PlayerChip2.Animate("PlayerChip2X", new Animation((v) =>
                {
                    PlayerChip2.TranslationX = v;
                }, PlayerChip2.TranslationX, DestinationChip.X), 16, 500, Easing.CubicOut, null, null);

                PlayerChip2.Animate("PlayerChip2Y", new Animation((v) =>
                {
                    PlayerChip2.TranslationY = v;
                }, PlayerChip2.TranslationY, DestinationChip.Y), 16, 500, Easing.CubicOut, (v, x) =>
                {
                    // As with chip 1, only the Y animation's finish clears the value; the X
                    // animation has no callback.
                    PlayerChip2.PlayerChipValue = 0;

                }, null);

                PlayerChip3.Animate("PlayerChip3X", new Animation((v) =>
                {
                    PlayerChip3.TranslationX = v;
                }, PlayerChip3.TranslationX, DestinationChip.X), 16, 500, Easing.CubicOut, null, null);

                PlayerChip3.Animate("PlayerChip3Y", new Animation((v) =>
                {
                    PlayerChip3.TranslationY = v;
                }, PlayerChip3.TranslationY, DestinationChip.Y), 16, 500, Easing.CubicOut, (v, x) =>
                {
                    PlayerChip3.PlayerChipValue = 0;

                }, null);

                PlayerChip4.Animate("PlayerChip4X", new Animation((v) =>
                {
                    PlayerChip4.TranslationX = v;
                }, PlayerChip4.TranslationX, DestinationChip.X), 16, 500, Easing.CubicOut, null, null);

                PlayerChip4.Animate("PlayerChip4Y", new Animation((v) =>
                {
                    PlayerChip4.TranslationY = v;
                }, PlayerChip4.TranslationY, DestinationChip.Y), 16, 500, Easing.CubicOut, (v, x) =>
                {
                    PlayerChip4.PlayerChipValue = 0;

                }, null);

                PlayerChip5.Animate("PlayerChip5X", new Animation((v) =>
                {
                    PlayerChip5.TranslationX = v;
                }, PlayerChip5.TranslationX, DestinationChip.X), 16, 500, Easing.CubicOut, null, null);

                PlayerChip5.Animate("PlayerChip5Y", new Animation((v) =>
                {
                    PlayerChip5.TranslationY = v;
                }, PlayerChip5.TranslationY, DestinationChip.Y), 16, 500, Easing.CubicOut, (v, x) =>
                {
                    PlayerChip5.PlayerChipValue = 0;

                }, null);

                PlayerChip6.Animate("PlayerChip6X", new Animation((v) =>
                {
                    PlayerChip6.TranslationX = v;
                }, PlayerChip6.TranslationX, DestinationChip.X), 16, 500, Easing.CubicOut, null, null);

                PlayerChip6.Animate("PlayerChip6Y", new Animation((v) =>
                {
                    PlayerChip6.TranslationY = v;
                }, PlayerChip6.TranslationY, DestinationChip.Y), 16, 500, Easing.CubicOut, (v, x) =>
                {
                    PlayerChip6.PlayerChipValue = 0;

                }, null);

                PlayerChip7.Animate("PlayerChip7X", new Animation((v) =>
                {
                    PlayerChip7.TranslationX = v;
                }, PlayerChip7.TranslationX, DestinationChip.X), 16, 500, Easing.CubicOut, null, null);

                PlayerChip7.Animate("PlayerChip7Y", new Animation((v) =>
                {
                    PlayerChip7.TranslationY = v;
                }, PlayerChip7.TranslationY, DestinationChip.Y), 16, 500, Easing.CubicOut, (v, x) =>
                {
                    PlayerChip7.PlayerChipValue = 0;

                }, null);

                PlayerChip8.Animate("PlayerChip8X", new Animation((v) =>
                {
                    PlayerChip8.TranslationX = v;
                }, PlayerChip8.TranslationX, DestinationChip.X), 16, 500, Easing.CubicOut, null, null);

                PlayerChip8.Animate("PlayerChip8Y", new Animation((v) =>
                {
                    PlayerChip8.TranslationY = v;
                }, PlayerChip8.TranslationY, DestinationChip.Y), 16, 500, Easing.CubicOut, (v, x) =>
                {
                    PlayerChip8.PlayerChipValue = 0;

                }, null);

                PlayerChip9.Animate("PlayerChip9X", new Animation((v) =>
                {
                    PlayerChip9.TranslationX = v;
                }, PlayerChip9.TranslationX, DestinationChip.X), 16, 500, Easing.CubicOut, null, null);

                PlayerChip9.Animate("PlayerChip9Y", new Animation((v) =>
                {
                    PlayerChip9.TranslationY = v;
                }, PlayerChip9.TranslationY, DestinationChip.Y), 16, 500, Easing.CubicOut, (v, x) =>
                {
                    PlayerChip9.PlayerChipValue = 0;

                }, null);

                // Chip 10 is the last of the fixed set; a table with more seats would need another
                // pair here.
                PlayerChip10.Animate("PlayerChip10X", new Animation((v) =>
                {
                    PlayerChip10.TranslationX = v;
                }, PlayerChip10.TranslationX, DestinationChip.X), 16, 500, Easing.CubicOut, null, null);

                PlayerChip10.Animate("PlayerChip10Y", new Animation((v) =>
                {
                    PlayerChip10.TranslationY = v;
                }, PlayerChip10.TranslationY, DestinationChip.Y), 16, 500, Easing.CubicOut, (v, x) =>
                {
                    PlayerChip10.PlayerChipValue = 0;

                }, null);

                // 600 ms covers the 500 ms animations plus a margin, so the pot numbers change
                // only after the chips have landed.
                await Task.Delay(600);
                // Pot views are updated through MainThread because the code after the await may
                // resume off the UI thread.
                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    // With any keys present, each key from 0 to 9 that exists updates its matching
                    // pot view. Keys outside that range are ignored, and views whose key is absent
                    // keep their old value.
                    if (sidePotArray.Keys.Count > 0)
                    {
                        if (sidePotArray.ContainsKey(0))
                        {
                            // Key 0 sets MainPot from ObjMainPot, not from sidePotArray[0], so the
                            // map value stored under 0 is never shown.
                            MainPot.PlayerChipValue = ObjMainPot;
                        }
                        if (sidePotArray.ContainsKey(1))
                        {
                            SidePot1.PlayerChipValue = sidePotArray[1];
                        }
                        if (sidePotArray.ContainsKey(2))
                        {
                            SidePot2.PlayerChipValue = sidePotArray[2];
                        }
                        if (sidePotArray.ContainsKey(3))
                        {
                            SidePot3.PlayerChipValue = sidePotArray[3];
                        }
                        if (sidePotArray.ContainsKey(4))
                        {
                            SidePot4.PlayerChipValue = sidePotArray[4];
                        }
                        if (sidePotArray.ContainsKey(5))
                        {
                            SidePot5.PlayerChipValue = sidePotArray[5];
                        }
                        if (sidePotArray.ContainsKey(6))
                        {
                            SidePot6.PlayerChipValue = sidePotArray[6];
                        }
                        if (sidePotArray.ContainsKey(7))
                        {
                            SidePot7.PlayerChipValue = sidePotArray[7];
                        }
                        if (sidePotArray.ContainsKey(8))
                        {
                            SidePot8.PlayerChipValue = sidePotArray[8];
                        }
                        if (sidePotArray.ContainsKey(9))
                        {
                            SidePot9.PlayerChipValue = sidePotArray[9];
                        }
                    }
                    else
                    {
                        // With no pot entries at all, only the main pot total is shown.
                        MainPot.PlayerChipValue = ObjMainPot;
                    }
                    
                });
                // Cleared last, so an exception earlier in the method leaves the flag set and the
                // next call plays the sound again.
                objGameTablesViewModel.IsPlayerChipsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer - CollectAllChipsToPot " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Its (double, bool) parameters match the finished callback of Animate; both are ignored.
        /// </summary>
        private void OnCompleteCollectAllChipsToPot(double v1, bool v2)
        {
            try
            {
                // Each reset waits 1000 ms on its own delay. The two continuations are separate
                // tasks, so which of them runs first is not fixed.
                Task.Delay(1000).ContinueWith(t =>
                {
                    // An exception thrown inside these continuations is not caught by the
                    // surrounding try, which only covers scheduling them.
                    SetPlayerChipAmountZero();
                });

                Task.Delay(1000).ContinueWith(t =>
                {
                    SetDeafultChipLocation();
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer - OnCompleteCollectAllChipsToPot " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Clears the amount on all ten chips. Calling it twice is harmless, since each value is
        /// simply set to 0 again.
        /// </summary>
        private void SetPlayerChipAmountZero()
        {
            try
            {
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
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer SetPlayerChipAmountZero " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Gives each seat's chip its resting DefaultX/DefaultY by walking PlayerPositionArray in a
        /// circle that starts at the local seat.
        /// </summary>
        private void SetDeafultChipLocation()
        {
            try
            {
                // indexer walks PlayerPositionArray from its start and picks which coordinate is
                // used; indexOf walks from the local seat's place and picks which chip gets it.
                int indexer = 0;
                // A negative MySeatNo (no seat held) starts the walk at index 0, so chips keep
                // list order.
                int indexOf = (objGameTablesViewModel.MySeatNo) < 0 ? 0 : PlayerPositionArray.IndexOf(objGameTablesViewModel.MySeatNo);
                int arraPosition = PlayerPositionArray.IndexOf(objGameTablesViewModel.MySeatNo);
                // One pass per list entry. Take PlayerPositionArray = [1,2,3,4] and MySeatNo = 3,
                // so indexOf = 2. Chip 3 gets PlayerChipCoordinate[1], chip 4 gets [2], indexOf
                // wraps to 0, then chip 1 gets [3] and chip 2 gets [4].
                for (var i = 0; i < PlayerPositionArray.Count; i++)
                {
                    
                    // The coordinate is looked up by the seat value stored in the list, not by the
                    // loop index.
                    arraPosition = PlayerPositionArray[indexer];

                    // Seat values outside 1 to 10 match no case, so that coordinate is used by no
                    // chip.
                    switch (PlayerPositionArray[indexOf])
                    {
                        case 1:
                            PlayerChip1.DefaultX = PlayerChipCoordinate[arraPosition].X;
                            PlayerChip1.DefaultY = PlayerChipCoordinate[arraPosition].Y;
                            break;
                        case 2:
                            PlayerChip2.DefaultX = PlayerChipCoordinate[arraPosition].X;
                            PlayerChip2.DefaultY = PlayerChipCoordinate[arraPosition].Y;
                            break;

                        case 3:
                            PlayerChip3.DefaultX = PlayerChipCoordinate[arraPosition].X;
                            PlayerChip3.DefaultY = PlayerChipCoordinate[arraPosition].Y;
                            break;

                        case 4:
                            PlayerChip4.DefaultX = PlayerChipCoordinate[arraPosition].X;
                            PlayerChip4.DefaultY = PlayerChipCoordinate[arraPosition].Y;
                            break;

                        case 5:
                            PlayerChip5.DefaultX = PlayerChipCoordinate[arraPosition].X;
                            PlayerChip5.DefaultY = PlayerChipCoordinate[arraPosition].Y;
                            break;

                        case 6:
                            PlayerChip6.DefaultX = PlayerChipCoordinate[arraPosition].X;
                            PlayerChip6.DefaultY = PlayerChipCoordinate[arraPosition].Y;
                            break;

                        case 7:
                            PlayerChip7.DefaultX = PlayerChipCoordinate[arraPosition].X;
                            PlayerChip7.DefaultY = PlayerChipCoordinate[arraPosition].Y;
                            break;

                        case 8:
                            PlayerChip8.DefaultX = PlayerChipCoordinate[arraPosition].X;
                            PlayerChip8.DefaultY = PlayerChipCoordinate[arraPosition].Y;
                            break;


                        case 9:
                            PlayerChip9.DefaultX = PlayerChipCoordinate[arraPosition].X;
                            PlayerChip9.DefaultY = PlayerChipCoordinate[arraPosition].Y;
                            break;

                        case 10:
                            PlayerChip10.DefaultX = PlayerChipCoordinate[arraPosition].X;
                            PlayerChip10.DefaultY = PlayerChipCoordinate[arraPosition].Y;
                            break;
                    }
                    indexer++;
                    indexOf++;
                    // Wrapping to 0 lets the walk continue through the seats placed before the
                    // local seat in the list.
                    if(indexOf >= PlayerPositionArray.Count)
                    {
                        indexOf = 0;
                    }
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer SetDeafultChipLocation " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Takes a message split into parts; part 2 holds five space-separated card numbers. Each
        /// board card whose image matches none of those five is set to HIGHLIGHTIMAGE.
        /// </summary>
        public void SetWinningCards(string[] cmdArray)
        {
            try
            {

                // Trim only strips the ends; two spaces in a row leave an empty token,
                // Convert.ToInt32 throws on it, and the catch logs it.
                string[] objCardValues = cmdArray[2].Trim().Split(' ');
                // All five numbers are turned into card images before any card is changed. With
                // fewer than five tokens the method throws here and no board card is touched.
                string card1 = GetDeckCard(Convert.ToInt32(objCardValues[0]));
                string card2 = GetDeckCard(Convert.ToInt32(objCardValues[1]));
                string card3 = GetDeckCard(Convert.ToInt32(objCardValues[2]));
                string card4 = GetDeckCard(Convert.ToInt32(objCardValues[3]));
                string card5 = GetDeckCard(Convert.ToInt32(objCardValues[4]));
                // A board card is compared by its CardSource string against all five winning
                // images; only cards matching none of them change.
                if (TableCard1.CardSource != card1 && TableCard1.CardSource != card2 && TableCard1.CardSource != card3 && TableCard1.CardSource != card4 && TableCard1.CardSource != card5)
                {
                    TableCard1.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                }
                if (TableCard2.CardSource != card1 && TableCard2.CardSource != card2 && TableCard2.CardSource != card3 && TableCard2.CardSource != card4 && TableCard2.CardSource != card5)
                {
                    TableCard2.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                }
                if (TableCard3.CardSource != card1 && TableCard3.CardSource != card2 && TableCard3.CardSource != card3 && TableCard3.CardSource != card4 && TableCard3.CardSource != card5)
                {
                    TableCard3.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                }
                
                if (TableCard4.CardSource != card1 && TableCard4.CardSource != card2 && TableCard4.CardSource != card3 && TableCard4.CardSource != card4 && TableCard4.CardSource != card5)
                {
                    TableCard4.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                }
                if (TableCard5.CardSource != card1 && TableCard5.CardSource != card2 && TableCard5.CardSource != card3 && TableCard5.CardSource != card4 && TableCard5.CardSource != card5)
                {
                    TableCard5.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                }
                // The second row of board cards is checked in the same way only when IsRITTable is
                // set; otherwise those cards are not touched.
                if (IsRITTable)
                {
                    if (TableRITCard1.CardSource != card1 && TableRITCard1.CardSource != card2 && TableRITCard1.CardSource != card3 && TableRITCard1.CardSource != card4 && TableRITCard1.CardSource != card5)
                    {
                        TableRITCard1.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                    }
                    if (TableRITCard2.CardSource != card1 && TableRITCard2.CardSource != card2 && TableRITCard2.CardSource != card3 && TableRITCard2.CardSource != card4 && TableRITCard2.CardSource != card5)
                    {
                        TableRITCard2.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                    }
                    if (TableRITCard3.CardSource != card1 && TableRITCard3.CardSource != card2 && TableRITCard3.CardSource != card3 && TableRITCard3.CardSource != card4 && TableRITCard3.CardSource != card5)
                    {
                        TableRITCard3.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                    }
                    if (TableRITCard4.CardSource != card1 && TableRITCard4.CardSource != card2 && TableRITCard4.CardSource != card3 && TableRITCard4.CardSource != card4 && TableRITCard4.CardSource != card5)
                    {
                        TableRITCard4.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                    }
                    if (TableRITCard5.CardSource != card1 && TableRITCard5.CardSource != card2 && TableRITCard5.CardSource != card3 && TableRITCard5.CardSource != card4 && TableRITCard5.CardSource != card5)
                    {
                        TableRITCard5.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                    }
                }
            }


            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer - SetWinningCards " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes a new credit onto the model of the seat's player view. Seats 1 to 10 are handled;
        /// any other number changes nothing and is not logged.
        /// </summary>
        private void OnSetPlayerCreditAction(int seatPosition, double obj2)
        {
            try
            {
                switch (seatPosition)
                {
                    case 1:
                        // The value is stored as given; no range or sign check is made here.
                        Player1.OBJPlayerModel.PlayerCredit = obj2;
                        break;
                    case 2:
                        Player2.OBJPlayerModel.PlayerCredit = obj2;
                        break;
                    case 3:
                        Player3.OBJPlayerModel.PlayerCredit = obj2;
                        break;
                    case 4:
                        Player4.OBJPlayerModel.PlayerCredit = obj2;
                        break;
                    case 5:
                        Player5.OBJPlayerModel.PlayerCredit = obj2;
                        break;
                    case 6:
                        Player6.OBJPlayerModel.PlayerCredit = obj2;
                        break;
                    case 7:
                        Player7.OBJPlayerModel.PlayerCredit = obj2;
                        break;
                    case 8:
                        Player8.OBJPlayerModel.PlayerCredit = obj2;
                        break;
                    case 9:
                        Player9.OBJPlayerModel.PlayerCredit = obj2;
                        break;
                    case 10:
                        Player10.OBJPlayerModel.PlayerCredit = obj2;
                        break;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetPlayerCreditAction " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Expects [seat number, hex colour or empty, player id]. A non-numeric seat or id throws
        /// in Convert.ToInt32 and is only logged.
        /// </summary>
        public void SetColorCode(string[] ObjColorData)
        {
            try
            {
                int SeatNo = Convert.ToInt32(ObjColorData[0]);
                string ColorNote = ObjColorData[1].ToString();
                int playerId = Convert.ToInt32(ObjColorData[2]);
                // The colour applies only if the view at that seat still holds the same player id,
                // so a note meant for a player who has left is not painted on the next occupant.
                if (GetPlayerComponent(SeatNo).PlayerId == playerId)
                {
                    // An empty colour string clears the note to Transparent instead of trying to
                    // parse it.
                    if (ColorNote != "")
                    {
                        // Xamarin.Forms.Color is turned into System.Drawing.Color through the
                        // explicit conversion that Xamarin.Forms provides.
                        GetPlayerComponent(SeatNo).PlayerColorNote =
                            (System.Drawing.Color)Xamarin.Forms.Color.FromHex(ColorNote);
                    }
                    else
                    {
                        GetPlayerComponent(SeatNo).PlayerColorNote = (System.Drawing.Color)Xamarin.Forms.Color.Transparent;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnShowMuckButtonClickEvent " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        
        #region SET Animation

        /// <summary>
        /// Starts the dealer button's slide to the seat's dealer coordinate and returns at once, so
        /// awaiting the task does not wait for the 300 ms animation.
        /// </summary>
        public Task SetDealerChip(int PlayerSeatNo)
        {
            try
            {
                // One parent animation holds the X and Y parts. Both span 0 to 1, so they run
                // together and end together under the single handle MoveDealerBtn.
                var anim4 = new Animation();
                // The seat number indexes PlayerDealerCoordinate directly; a seat with no entry
                // throws here, before any animation starts.
                var p1 = PlayerDealerCoordinate[PlayerSeatNo];

                anim4.Add(0, 1, new Animation((v) =>
                {
                    DealerBtn.TranslationX = v;
                }, DealerBtn.TranslationX, p1.X));

                anim4.Add(0, 1, new Animation((v) =>
                {
                    DealerBtn.TranslationY = v;
                }, DealerBtn.TranslationY, p1.Y));
                // Committing again under the same handle while a slide is running replaces it, and
                // the new slide starts from the button's current translation.
                anim4.Commit(DealerBtn, "MoveDealerBtn", 16, 300, Easing.SinOut, null, null);
            }
            catch (Exception)
            {
                // On any failure the whole move is retried after 2000 ms. The retry is not
                // awaited, and each new failure schedules another one with no limit on attempts.
                Task.Delay(2000).ContinueWith(t => SetDealerChip(PlayerSeatNo));
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns an already finished task without doing anything, so a call to it, awaited or
        /// not, only returns.
        /// </summary>
        public Task PlayGameTableSound(string SoundName)
        {
            return Task.CompletedTask;

        }
        #endregion

    }
}
