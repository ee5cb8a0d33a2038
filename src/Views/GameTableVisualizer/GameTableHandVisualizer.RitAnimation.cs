/*
 * Moves a dealt table card onto one of five slot cards and resets it. Two handlers reset the main
 * pot and the side pots one second after they reach a winner. Two lookups turn a seat number from
 * 1 to 10 into coordinates. RITAnimTask only builds an Animation and reads both cards'
 * translations at build time, so build it right before it runs. The pot handlers have the (double,
 * bool) shape of an Animation finished callback and use Task.Delay to delay their resets. The seat
 * lookups read either a chip's stored default position or a player view's current translation.
 */
using MR.Gestures;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using System;
using Xamarin.Forms;
using static Xamarin.Forms.DataTemplateExtensions;
using System.Threading.Tasks;
using BraroDex.Views.GameTables;
using BraroDex.Services;

namespace BraroDex.Views.GameTableVisualizer
{
   public partial class GameTableHandVisualizer : Xamarin.Forms.ContentPage
   {
      /// <summary>
      /// Returns an Animation that has not started for slot 1 to 5, or null for any other id, so a
      /// caller must check for null before running it. Every case has the same shape: TableCardNN
      /// flies to TableRITCardN, and at the end the slot card takes its place.
      /// </summary>
      public Animation RITAnimTask(int id)
      {
         Animation animation = new Animation();

         switch (id)
         {
            case 1:
               // During the first 1% of the run the card is made fully opaque. The lambda ignores
               // the tweened value and writes 1 on each tick, so a card hidden by an earlier run
               // shows again before it moves.
               animation.Add(0, 0.01, new Animation(v => TableCard01.Opacity = 1, 0, 1));
               // Over the remaining 99% the card turns half a circle, 0 to 180 degrees at constant
               // speed. At the same time its X and Y ease in and out toward the slot.
               animation.Add(0.01, 1, new Animation(v1 => TableCard01.Rotation = v1, 0, 180, Easing.Linear));
               // Start and end values are read when this method is called, not when the animation
               // runs. For example, a card at X 0 and a slot at X 120 give a path from 0 to 120,
               // even if either view moves before the animation is committed.
               animation.Add(0.01, 1, new Animation(v1 => TableCard01.TranslationX = v1, TableCard01.TranslationX, TableRITCard1.TranslationX, Easing.SinInOut));
               animation.Add(0.01, 1, new Animation(v1 => TableCard01.TranslationY = v1, TableCard01.TranslationY, TableRITCard1.TranslationY, Easing.SinInOut));
               //define what to do when animation completes
               animation.WithConcurrent(delegate (double obj)
               {
                  // This concurrent child covers progress 0.99 to 1, so it runs on each tick in
                  // the last 1% and can run more than once. Each 1 ms Animate call has a fixed
                  // name per element, so a repeat replaces the running one of that name. It hides
                  // the flown card and puts it back at X 0 and defualtCardYLocation for the next
                  // deal, then shows the slot card.
                  TableCard01.Animate("TableCard01HD", new Animation(v => TableCard01.Opacity = 0, 0, 1), 1, length: 1, finished: null);
                  TableCard01.Animate("TableCard01XHD", new Animation(v => TableCard01.TranslationX = 0, 0, 1), 1, length: 1, finished: null);
                  TableCard01.Animate("TableCard01YHD", new Animation(v => TableCard01.TranslationY = defualtCardYLocation, 0, 1), 1, length: 1, finished: null);
                  TableRITCard1.Animate("TableRITCard1", new Animation(v1 => TableRITCard1.IsVisible = true, 0, 1), 1, length: 1, finished: null);
                  // Sound errors are swallowed so that a failed playback can't break the reset
                  // above. Only slots 1 and 2 play this sound.
                  try
                  {
                     PlayGameTableSound("DealCCard");
                  }
                  catch (Exception)
                  {
                  }
               }
               , 0, 1, null, 0.99D, 1);
               // The animation is returned without being committed, so nothing moves until the
               // caller runs it.
               return animation;

            // Same flight and reset as slot 1, aimed at TableRITCard2.
            case 2:
               animation.Add(0, 0.01, new Animation(v => TableCard02.Opacity = 1, 0, 1));
               animation.Add(0.01, 1, new Animation(v1 => TableCard02.Rotation = v1, 0, 180, Easing.Linear));
               animation.Add(0.01, 1, new Animation(v1 => TableCard02.TranslationX = v1, TableCard02.TranslationX, TableRITCard2.TranslationX, Easing.SinInOut));
               animation.Add(0.01, 1, new Animation(v1 => TableCard02.TranslationY = v1, TableCard02.TranslationY, TableRITCard2.TranslationY, Easing.SinInOut));
               //define what to do when animation completes
               animation.WithConcurrent(delegate (double obj)
               {
                  TableCard02.Animate("TableCard02HD", new Animation(v => TableCard02.Opacity = 0, 0, 1), 1, length: 1, finished: null);
                  TableCard02.Animate("TableCard02XHD", new Animation(v => TableCard02.TranslationX = 0, 0, 1), 1, length: 1, finished: null);
                  TableCard02.Animate("TableCard02YHD", new Animation(v => TableCard02.TranslationY = defualtCardYLocation, 0, 1), 1, length: 1, finished: null);
                  TableRITCard2.Animate("TableRITCard2", new Animation(v1 => TableRITCard2.IsVisible = true, 0, 1), 1, length: 1, finished: null);
                  try
                  {
                     PlayGameTableSound("DealCCard");
                  }
                  catch (Exception)
                  {
                  }
               }
               , 0, 1, null, 0.99D, 1);
               return animation;

            // Same flight and reset as slot 1 for card 3, but no deal sound plays at the end.
            case 3:
               animation.Add(0, 0.01, new Animation(v => TableCard03.Opacity = 1, 0, 1));
               animation.Add(0.01, 1, new Animation(v1 => TableCard03.Rotation = v1, 0, 180, Easing.Linear));
               animation.Add(0.01, 1, new Animation(v1 => TableCard03.TranslationX = v1, TableCard03.TranslationX, TableRITCard3.TranslationX, Easing.SinInOut));
               animation.Add(0.01, 1, new Animation(v1 => TableCard03.TranslationY = v1, TableCard03.TranslationY, TableRITCard3.TranslationY, Easing.SinInOut));
               //define what to do when animation completes
               animation.WithConcurrent(delegate (double obj)
               {
                  TableCard03.Animate("TableCard03HD", new Animation(v => TableCard03.Opacity = 0, 0, 1), 1, length: 1, finished: null);
                  TableCard03.Animate("TableCard03XHD", new Animation(v => TableCard03.TranslationX = 0, 0, 1), 1, length: 1, finished: null);
                  TableCard03.Animate("TableCard03YHD", new Animation(v => TableCard03.TranslationY = defualtCardYLocation, 0, 1), 1, length: 1, finished: null);
                  TableRITCard3.Animate("TableRITCard3", new Animation(v1 => TableRITCard3.IsVisible = true, 0, 1), 1, length: 1, finished: null);
               }
               , 0, 1, null, 0.99D, 1);
               return animation;
            // Slot 4 works like slot 3: the same flight and reset, with no sound.
            case 4:
               animation.Add(0, 0.01, new Animation(v => TableCard04.Opacity = 1, 0, 1));
               animation.Add(0.01, 1, new Animation(v1 => TableCard04.Rotation = v1, 0, 180, Easing.Linear));
               animation.Add(0.01, 1, new Animation(v1 => TableCard04.TranslationX = v1, TableCard04.TranslationX, TableRITCard4.TranslationX, Easing.SinInOut));
               animation.Add(0.01, 1, new Animation(v1 => TableCard04.TranslationY = v1, TableCard04.TranslationY, TableRITCard4.TranslationY, Easing.SinInOut));
               //define what to do when animation completes
               animation.WithConcurrent(delegate (double obj)
               {
                  TableCard04.Animate("TableCard04HD", new Animation(v => TableCard04.Opacity = 0, 0, 1), 1, length: 1, finished: null);
                  TableCard04.Animate("TableCard04XHD", new Animation(v => TableCard04.TranslationX = 0, 0, 1), 1, length: 1, finished: null);
                  TableCard04.Animate("TableCard04YHD", new Animation(v => TableCard04.TranslationY = defualtCardYLocation, 0, 1), 1, length: 1, finished: null);
                  TableRITCard4.Animate("TableRITCard4", new Animation(v1 => TableRITCard4.IsVisible = true, 0, 1), 1, length: 1, finished: null);
               }
               , 0, 1, null, 0.99D, 1);
               return animation;
            // Slot 5 works like slot 3: the same flight and reset, with no sound.
            case 5:
               animation.Add(0, 0.01, new Animation(v => TableCard05.Opacity = 1, 0, 1));
               animation.Add(0.01, 1, new Animation(v1 => TableCard05.Rotation = v1, 0, 180, Easing.Linear));
               animation.Add(0.01, 1, new Animation(v1 => TableCard05.TranslationX = v1, TableCard05.TranslationX, TableRITCard5.TranslationX, Easing.SinInOut));
               animation.Add(0.01, 1, new Animation(v1 => TableCard05.TranslationY = v1, TableCard05.TranslationY, TableRITCard5.TranslationY, Easing.SinInOut));
               //define what to do when animation completes
               animation.WithConcurrent(delegate (double obj)
               {
                  TableCard05.Animate("TableCard05HD", new Animation(v => TableCard05.Opacity = 0, 0, 1), 1, length: 1, finished: null);
                  TableCard05.Animate("TableCard05XHD", new Animation(v => TableCard05.TranslationX = 0, 0, 1), 1, length: 1, finished: null);
                  TableCard05.Animate("TableCard05YHD", new Animation(v => TableCard05.TranslationY = defualtCardYLocation, 0, 1), 1, length: 1, finished: null);
                  TableRITCard5.Animate("TableRITCard5", new Animation(v1 => TableRITCard5.IsVisible = true, 0, 1), 1, length: 1, finished: null);
               }
               , 0, 1, null, 0.99D, 1);
               return animation;
         }
         // Reached for any id outside 1 to 5, including 0 and negative values.
         return null;
      }

      /// <summary>
      /// Has the (double, bool) shape of an Animation finished callback. The main pot is reset one
      /// second later, but MoveSidePotToWinner starts at once. So side pots begin moving while the
      /// main pot still sits at the winner.
      /// </summary>
      private void OnCompleteMovePotToWinner(double v1, bool v2)
      {
         try
         {
            // The continuation runs after the delay without this method waiting for it. The catch
            // below sees only errors thrown while scheduling it and from MoveSidePotToWinner; an
            // exception inside SetMainPotDefaultPosition stays in the continuation task.
            Task.Delay(1000).ContinueWith(t =>
            {
               SetMainPotDefaultPosition();
            });
            MoveSidePotToWinner();
         }
         catch (Exception ex)
         {
            BraroDex.UtilityClasses.ModCommon.TraceLog("Error GameTableHandVisualizer OnCompleteMovePotToWinner " + ex.Message + ex.StackTrace);
         }
      }

      /// <summary>
      /// Waits one second, then passes the callback's double to the reset as SidePotNo, so the
      /// chips stay visible at the winner before they are cleared.
      /// </summary>
      private void OnCompleteMoveSidePotToWinner(double SidePotNo, bool v2)
      {
         try
         {
            Task.Delay(1000).ContinueWith(t =>
            {
               // The reset changes page elements, so it is sent back to the UI thread from the
               // thread that runs the delay's continuation.
               Device.BeginInvokeOnMainThread(() => SetDeafultSidePotChipLocation(SidePotNo));
            });
         }
         catch (Exception ex)
         {

            BraroDex.UtilityClasses.ModCommon.TraceLog("Error GameTableHandVisualizer MoveSidePotToWinner " + ex.Message + ex.StackTrace);
         }

      }
      /// <summary>
      /// Sets PlayerChipValue to 0 on SidePot1 through SidePot9 in that order. Any exception is
      /// swallowed, so if one pot throws, the pots after it keep their old value.
      /// </summary>
      private void SetDeafultSidePotChipLocation(double SidePotNo)
      {
         try
         {
            SidePot1.PlayerChipValue = 0;
            SidePot2.PlayerChipValue = 0;
            SidePot3.PlayerChipValue = 0;
            SidePot4.PlayerChipValue = 0;
            SidePot5.PlayerChipValue = 0;
            SidePot6.PlayerChipValue = 0;
            SidePot7.PlayerChipValue = 0;
            SidePot8.PlayerChipValue = 0;
            SidePot9.PlayerChipValue = 0;
         }
         catch (Exception ex)
         {

         }
      }
      /// <summary>
      /// Maps a seat from 1 to 10 to the DefaultX and DefaultY stored on that seat's PlayerChip
      /// view; for example, seat 3 gives PlayerChip3's defaults. For any other seat number, the new
      /// object is returned with X and Y as constructed. Errors are logged, and the object is
      /// returned however far it was filled.
      /// </summary>
      private PlayerChipCoOrdinates GetChipLocation(int SeatNumer)
      {
         PlayerChipCoOrdinates playerChipCoOrdinates = new PlayerChipCoOrdinates();
         try
         {
            switch (SeatNumer)
            {
               case 1:
                  playerChipCoOrdinates.X = PlayerChip1.DefaultX;
                  playerChipCoOrdinates.Y = PlayerChip1.DefaultY;
                  break;
               case 2:
                  playerChipCoOrdinates.X = PlayerChip2.DefaultX;
                  playerChipCoOrdinates.Y = PlayerChip2.DefaultY;
                  break;
               case 3:
                  playerChipCoOrdinates.X = PlayerChip3.DefaultX;
                  playerChipCoOrdinates.Y = PlayerChip3.DefaultY;
                  break;
               case 4:
                  playerChipCoOrdinates.X = PlayerChip4.DefaultX;
                  playerChipCoOrdinates.Y = PlayerChip4.DefaultY;
                  break;
               case 5:
                  playerChipCoOrdinates.X = PlayerChip5.DefaultX;
                  playerChipCoOrdinates.Y = PlayerChip5.DefaultY;
                  break;
               case 6:
                  playerChipCoOrdinates.X = PlayerChip6.DefaultX;
                  playerChipCoOrdinates.Y = PlayerChip6.DefaultY;
                  break;
               case 7:
                  playerChipCoOrdinates.X = PlayerChip7.DefaultX;
                  playerChipCoOrdinates.Y = PlayerChip7.DefaultY;
                  break;
               case 8:
                  playerChipCoOrdinates.X = PlayerChip8.DefaultX;
                  playerChipCoOrdinates.Y = PlayerChip8.DefaultY;
                  break;
               case 9:
                  playerChipCoOrdinates.X = PlayerChip9.DefaultX;
                  playerChipCoOrdinates.Y = PlayerChip9.DefaultY;
                  break;
               case 10:
                  playerChipCoOrdinates.X = PlayerChip10.DefaultX;
                  playerChipCoOrdinates.Y = PlayerChip10.DefaultY;
                  break;
            }
         }
         catch (Exception ex)
         {
            BraroDex.UtilityClasses.ModCommon.TraceLog("Error GameTableHandVisualizer -  GetChipLocation " + ex.Message + ex.StackTrace);
         }

         return playerChipCoOrdinates;
      }
      /// <summary>
      /// Works like GetChipLocation but reads the player view's current TranslationX and
      /// TranslationY. The result follows the player's present offset, not a stored default. Seats
      /// outside 1 to 10 return the object as constructed.
      /// </summary>
      private PlayerChipCoOrdinates GetPlayerLocation(int SeatNumer)
      {
         PlayerChipCoOrdinates playerChipCoOrdinates = new PlayerChipCoOrdinates();
         try
         {
            switch (SeatNumer)
            {
               case 1:
                  playerChipCoOrdinates.X = Player1.TranslationX;
                  playerChipCoOrdinates.Y = Player1.TranslationY;
                  break;
               case 2:
                  playerChipCoOrdinates.X = Player2.TranslationX;
                  playerChipCoOrdinates.Y = Player2.TranslationY;
                  break;
               case 3:
                  playerChipCoOrdinates.X = Player3.TranslationX;
                  playerChipCoOrdinates.Y = Player3.TranslationY;
                  break;
               case 4:
                  playerChipCoOrdinates.X = Player4.TranslationX;
                  playerChipCoOrdinates.Y = Player4.TranslationY;
                  break;
               case 5:
                  playerChipCoOrdinates.X = Player5.TranslationX;
                  playerChipCoOrdinates.Y = Player5.TranslationY;
                  break;
               case 6:
                  playerChipCoOrdinates.X = Player6.TranslationX;
                  playerChipCoOrdinates.Y = Player6.TranslationY;
                  break;
               case 7:
                  playerChipCoOrdinates.X = Player7.TranslationX;
                  playerChipCoOrdinates.Y = Player7.TranslationY;
                  break;
               case 8:
                  playerChipCoOrdinates.X = Player8.TranslationX;
                  playerChipCoOrdinates.Y = Player8.TranslationY;
                  break;
               case 9:
                  playerChipCoOrdinates.X = Player9.TranslationX;
                  playerChipCoOrdinates.Y = Player9.TranslationY;
                  break;
               case 10:
                  playerChipCoOrdinates.X = Player10.TranslationX;
                  playerChipCoOrdinates.Y = Player10.TranslationY;
                  break;
            }
         }
         catch (Exception ex)
         {
            BraroDex.UtilityClasses.ModCommon.TraceLog("Error GameTableHandVisualizer -  GetChipLocation " + ex.Message + ex.StackTrace);
         }

         return playerChipCoOrdinates;
      }
   }
}
