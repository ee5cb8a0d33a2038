/*
 * Animation callbacks and helpers for the game table page: setters that copy an animation's tick
 * value into a seat chip's or emoji mover's translation, show and hide callbacks, pot-to-winner
 * moves, sound-on-completion handlers, a screenshot share and the emoji return sequence. Methods
 * taking a single double have the Action<double> shape that a Xamarin.Forms Animation calls on
 * every tick, and those taking (double, bool) match the finished callback of Animate. The side-pot
 * moves read the PlayerChipLocation fields, and the emoji sequence reads SenderLocation and
 * cmdArray. Those fields must be assigned before the callbacks that read them fire.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Services;

using BraroDex.Views.Payout;
using BraroDex.Views.Dashboard;
using BraroDex.ViewModels.GameTables;
using BraroDex.UtilityClasses;
using BraroDex.Models;

using TouchEffect.Effect.Sample.Models;

namespace BraroDex.Views.GameTables
{
    public partial class GameTable : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// The animation hands this setter the interpolated value on each tick, and the value goes
        /// unchanged into TranslationX. An animation from 0 to 80, for example, leaves PlayerChip2
        /// 80 units right of its layout position when it ends.
        /// </summary>
        void PlayerChipTranslateTo2(double v)
        {
            PlayerChip2.TranslationX = v;
        }

        /// <summary>
        /// The Y counterpart writes the tick value into PlayerChip2.TranslationY. Running it beside
        /// the X setter in one parent animation moves the chip diagonally.
        /// </summary>
        void PlayerChipTranslateTo2Y(double v)
        {
            PlayerChip2.TranslationY = v;
        }

        void PlayerChipTranslateTo3(double v)
        {
            PlayerChip3.TranslationX = v;
        }

        void PlayerChipTranslateTo3Y(double v)
        {
            PlayerChip3.TranslationY = v;
        }

        /// <summary>
        /// Writes the same property as PlayerChipTranslateTo3, so either method drives
        /// PlayerChip3's horizontal offset with an identical result.
        /// </summary>
        void PlayerChip2TranslateTo3(double v)
        {
            PlayerChip3.TranslationX = v;
        }

        void PlayerChip2TranslateTo3Y(double v)
        {
            PlayerChip3.TranslationY = v;
        }

        void PlayerChipTranslateTo4(double v)
        {
            PlayerChip4.TranslationX = v;
        }

        void PlayerChipTranslateTo4Y(double v)
        {
            PlayerChip4.TranslationY = v;
        }

        /// <summary>
        /// Like every chipNTranslateTo(N+1) method here, this moves the higher-numbered chip,
        /// PlayerChip4, not PlayerChip3.
        /// </summary>
        void PlayerChip3TranslateTo4(double v)
        {
            PlayerChip4.TranslationX = v;
        }

        void PlayerChip3TranslateTo4Y(double v)
        {
            PlayerChip4.TranslationY = v;
        }

        void PlayerChipTranslateTo5(double v)
        {
            PlayerChip5.TranslationX = v;
        }

        void PlayerChipTranslateTo5Y(double v)
        {
            PlayerChip5.TranslationY = v;
        }

        void PlayerChip4TranslateTo5(double v)
        {
            PlayerChip5.TranslationX = v;
        }

        void PlayerChip4TranslateTo5Y(double v)
        {
            PlayerChip5.TranslationY = v;
        }

        void PlayerChipTranslateTo6(double v)
        {
            PlayerChip6.TranslationX = v;
        }

        void PlayerChipTranslateTo6Y(double v)
        {
            PlayerChip6.TranslationY = v;
        }

        void PlayerChip5TranslateTo6(double v)
        {
            PlayerChip6.TranslationX = v;
        }

        void PlayerChip5TranslateTo6Y(double v)
        {
            PlayerChip6.TranslationY = v;
        }

        void PlayerChipTranslateTo7(double v)
        {
            PlayerChip7.TranslationX = v;
        }

        void PlayerChipTranslateTo7Y(double v)
        {
            PlayerChip7.TranslationY = v;
        }

        void PlayerChip6TranslateTo7(double v)
        {
            PlayerChip7.TranslationX = v;
        }

        void PlayerChip6TranslateTo7Y(double v)
        {
            PlayerChip7.TranslationY = v;
        }

        void PlayerChipTranslateTo8(double v)
        {
            PlayerChip8.TranslationX = v;
        }

        void PlayerChipTranslateTo8Y(double v)
        {
            PlayerChip8.TranslationY = v;
        }

        void PlayerChip7TranslateTo8(double v)
        {
            PlayerChip8.TranslationX = v;
        }

        void PlayerChip7TranslateTo8Y(double v)
        {
            PlayerChip8.TranslationY = v;
        }

        void PlayerChipTranslateTo9(double v)
        {
            PlayerChip9.TranslationX = v;
        }

        void PlayerChipTranslateTo9Y(double v)
        {
            PlayerChip9.TranslationY = v;
        }

        void PlayerChip8TranslateTo9(double v)
        {
            PlayerChip9.TranslationX = v;
        }

        void PlayerChip8TranslateTo9Y(double v)
        {
            PlayerChip9.TranslationY = v;
        }

        void PlayerChipTranslateTo10(double v)
        {
            PlayerChip10.TranslationX = v;
        }

        void PlayerChipTranslateTo10Y(double v)
        {
            PlayerChip10.TranslationY = v;
        }

        void PlayerChip9TranslateTo10(double v)
        {
            PlayerChip10.TranslationX = v;
        }

        void PlayerChip9TranslateTo10Y(double v)
        {
            PlayerChip10.TranslationY = v;
        }

        /// <summary>
        /// Animate passes the final value and a cancelled flag to this callback. Both are ignored,
        /// and the main pot move to the winner is completed with the fixed arguments 0 and false,
        /// even when the animation was cancelled.
        /// </summary>
        void OnPlayerControlAnimCompleted(double v, bool c)
        {
            this.OnCompleteMovePotToWinner(0, false);
        }

        /// <summary>
        /// Whatever the final value, each of these completion handlers plays the Pot sound. Being
        /// async void, each returns to the animation at the first incomplete await, and the sound
        /// finishes on its own.
        /// </summary>
        async void Anim25Completed(double v)
        {
            await PlayGameTableSound("Pot");
        }

        async void Anim30Completed(double v)
        {
            await PlayGameTableSound("Pot");
        }

        async void Anim35Completed(double v)
        {
            await PlayGameTableSound("Pot");
        }

        async void Anim40Completed(double v)
        {
            await PlayGameTableSound("Pot");
        }

        async void Anim45Completed(double v)
        {
            await PlayGameTableSound("Pot");
        }

        async void Anim50Completed(double v)
        {
            await PlayGameTableSound("Pot");
        }

        async void Anim55Completed(double v)
        {
            await PlayGameTableSound("Pot");
        }

        async void Anim60Completed(double v)
        {
            await PlayGameTableSound("Pot");
        }

        async void Anim65Completed(double v)
        {
            await PlayGameTableSound("Pot");
        }

        /// <summary>
        /// Follows the same pattern as OnPlayerControlAnimCompleted but for the side pot. The value
        /// and the cancelled flag are dropped, and OnCompleteMoveSidePotToWinner runs with 0 and
        /// false.
        /// </summary>
        void OnSidePotAnimCompleted(double v, bool c)
        {
            OnCompleteMoveSidePotToWinner(0, false);
        }

        /// <summary>
        /// The capture goes through the IScreenshotManager registered with DependencyService. If no
        /// implementation is registered, the lookup yields null and the method does nothing.
        /// </summary>
        async void TourneyWinnerShareScreenShot()
        {
            try
            {
                var screenShotImage = DependencyService.Get<IScreenshotManager>();
                if (screenShotImage != null)
                {
                    // CaptureAsync is awaited so the image bytes exist before sharing. The
                    // screenshot sound and the share call are then started without this method
                    // waiting for either.
                    byte[] imageData = await screenShotImage.CaptureAsync();
                    PlayGameTableSound("Screenshot");
                    // If no IShare implementation is registered, Get returns null and this call
                    // throws. That exception, like a capture failure, lands in the catch, which
                    // only logs the message.
                    DependencyService.Get<IShare>().ShareAsync(imageData);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("GameTable TourneyWinnerShareScreenShot[INNER]" + ex.Message);
            }
        }

        /// <summary>
        /// Ignores the tick value: each time the animation calls it, it starts a fresh 250 ms
        /// TranslateTo of SidePot1 toward PlayerChipLocation1. Because TranslateTo sets
        /// TranslationX and TranslationY, the stored coordinates act as offsets from SidePot1's
        /// layout position, not as absolute page points.
        /// </summary>
        private void SetPotToWinnerAnimData(double v)
        {
            SidePot1.TranslateTo(PlayerChipLocation1.X, PlayerChipLocation1.Y, 250);
        }

        /// <summary>
        /// The same move for SidePot2 toward PlayerChipLocation2. The digit in each method name
        /// pairs side pot N with location N, for N from 1 to 9.
        /// </summary>
        private void SetPotToWinnerAnimData2(double v)
        {
            SidePot2.TranslateTo(PlayerChipLocation2.X, PlayerChipLocation2.Y, 250);
        }

        private void SetPotToWinnerAnimData3(double v)
        {
            SidePot3.TranslateTo(PlayerChipLocation3.X, PlayerChipLocation3.Y, 250);
        }

        private void SetPotToWinnerAnimData4(double v)
        {
            SidePot4.TranslateTo(PlayerChipLocation4.X, PlayerChipLocation4.Y, 250);
        }

        private void SetPotToWinnerAnimData5(double v)
        {
            SidePot5.TranslateTo(PlayerChipLocation5.X, PlayerChipLocation5.Y, 250);
        }

        private void SetPotToWinnerAnimData6(double v)
        {
            SidePot6.TranslateTo(PlayerChipLocation6.X, PlayerChipLocation6.Y, 250);
        }

        private void SetPotToWinnerAnimData7(double v)
        {
            SidePot7.TranslateTo(PlayerChipLocation7.X, PlayerChipLocation7.Y, 250);
        }

        private void SetPotToWinnerAnimData8(double v)
        {
            SidePot8.TranslateTo(PlayerChipLocation8.X, PlayerChipLocation8.Y, 250);
        }

        private void SetPotToWinnerAnimData9(double v)
        {
            SidePot9.TranslateTo(PlayerChipLocation9.X, PlayerChipLocation9.Y, 250);
        }


        /// <summary>
        /// One target per seat for the side-pot moves above, read directly for X and Y each time a
        /// SetPotToWinnerAnimData method runs. Each must be assigned before its animation fires.
        /// </summary>
        BraroDex.Models.PlayerChipCoOrdinates PlayerChipLocation1;
        BraroDex.Models.PlayerChipCoOrdinates PlayerChipLocation2;
        BraroDex.Models.PlayerChipCoOrdinates PlayerChipLocation3;
        BraroDex.Models.PlayerChipCoOrdinates PlayerChipLocation4;
        BraroDex.Models.PlayerChipCoOrdinates PlayerChipLocation5;
        BraroDex.Models.PlayerChipCoOrdinates PlayerChipLocation6;
        BraroDex.Models.PlayerChipCoOrdinates PlayerChipLocation7;
        BraroDex.Models.PlayerChipCoOrdinates PlayerChipLocation8;
        BraroDex.Models.PlayerChipCoOrdinates PlayerChipLocation9;

        /// <summary>
        /// Each emoji mover has four callbacks. This one shows the mover, the X and Y setters copy
        /// tick values into its translation, and Completed hides it again. The show and hide
        /// callbacks ignore the value, so a single tick is enough for them to act.
        /// </summary>
        void EmojiMoverTranslateTo1(double v)
        {
            EmojiMover1.IsVisible = true;
        }

        /// <summary>
        /// Example: an Animation from 0 to -150 run through this setter ends with EmojiMover1
        /// shifted 150 units left.
        /// </summary>
        void EmojiMoverTranslateTo1X(double v)
        {
            EmojiMover1.TranslationX = v;
        }

        void EmojiMoverTranslateTo1Y(double v)
        {
            EmojiMover1.TranslationY = v;
        }

        /// <summary>
        /// Hides the mover but leaves its translation where it is. The next show therefore starts
        /// from the last offset unless a caller resets it.
        /// </summary>
        void EmojiMoverTranslateTo1Completed(double v)
        {
            EmojiMover1.IsVisible = false;
        }

        void EmojiMoverTranslateTo2(double v)
        {
            EmojiMover2.IsVisible = true;
        }

        void EmojiMoverTranslateTo2X(double v)
        {
            EmojiMover2.TranslationX = v;
        }

        void EmojiMoverTranslateTo2Y(double v)
        {
            EmojiMover2.TranslationY = v;
        }

        void EmojiMoverTranslateTo2Completed(double v)
        {
            EmojiMover2.IsVisible = false;
        }

        void EmojiMoverTranslateTo3(double v)
        {
            EmojiMover3.IsVisible = true;
        }

        void EmojiMoverTranslateTo3X(double v)
        {
            EmojiMover3.TranslationX = v;
        }

        void EmojiMoverTranslateTo3Y(double v)
        {
            EmojiMover3.TranslationY = v;
        }

        void EmojiMoverTranslateTo3Completed(double v)
        {
            EmojiMover3.IsVisible = false;
        }

        void EmojiMoverTranslateTo4(double v)
        {
            EmojiMover4.IsVisible = true;
        }

        void EmojiMoverTranslateTo4X(double v)
        {
            EmojiMover4.TranslationX = v;
        }

        void EmojiMoverTranslateTo4Y(double v)
        {
            EmojiMover4.TranslationY = v;
        }

        void EmojiMoverTranslateTo4Completed(double v)
        {
            EmojiMover4.IsVisible = false;
        }

        void EmojiMoverTranslateTo5(double v)
        {
            EmojiMover5.IsVisible = true;
        }

        void EmojiMoverTranslateTo5X(double v)
        {
            EmojiMover5.TranslationX = v;
        }

        void EmojiMoverTranslateTo5Y(double v)
        {
            EmojiMover5.TranslationY = v;
        }

        void EmojiMoverTranslateTo5Completed(double v)
        {
            EmojiMover5.IsVisible = false;
        }

        void EmojiMoverTranslateTo6(double v)
        {
            EmojiMover6.IsVisible = true;
        }

        void EmojiMoverTranslateTo6X(double v)
        {
            EmojiMover6.TranslationX = v;
        }

        void EmojiMoverTranslateTo6Y(double v)
        {
            EmojiMover6.TranslationY = v;
        }

        void EmojiMoverTranslateTo6Completed(double v)
        {
            EmojiMover6.IsVisible = false;
        }

        void EmojiMoverTranslateTo7(double v)
        {
            EmojiMover7.IsVisible = true;
        }

        void EmojiMoverTranslateTo7X(double v)
        {
            EmojiMover7.TranslationX = v;
        }

        void EmojiMoverTranslateTo7Y(double v)
        {
            EmojiMover7.TranslationY = v;
        }

        void EmojiMoverTranslateTo7Completed(double v)
        {
            EmojiMover7.IsVisible = false;
        }

        void EmojiMoverTranslateTo8(double v)
        {
            EmojiMover8.IsVisible = true;
        }

        void EmojiMoverTranslateTo8X(double v)
        {
            EmojiMover8.TranslationX = v;
        }

        void EmojiMoverTranslateTo8Y(double v)
        {
            EmojiMover8.TranslationY = v;
        }

        void EmojiMoverTranslateTo8Completed(double v)
        {
            EmojiMover8.IsVisible = false;
        }

        void EmojiMoverTranslateTo9(double v)
        {
            EmojiMover9.IsVisible = true;
        }

        void EmojiMoverTranslateTo9X(double v)
        {
            EmojiMover9.TranslationX = v;
        }

        void EmojiMoverTranslateTo9Y(double v)
        {
            EmojiMover9.TranslationY = v;
        }

        void EmojiMoverTranslateTo9Completed(double v)
        {
            EmojiMover9.IsVisible = false;
        }

        /// <summary>
        /// The tenth mover follows the same four-callback pattern as movers 1 to 9.
        /// </summary>
        void EmojiMoverTranslateTo10(double v)
        {
            EmojiMover10.IsVisible = true;
        }

        void EmojiMoverTranslateTo10X(double v)
        {
            EmojiMover10.TranslationX = v;
        }

        void EmojiMoverTranslateTo10Y(double v)
        {
            EmojiMover10.TranslationY = v;
        }

        void EmojiMoverTranslateTo10Completed(double v)
        {
            EmojiMover10.IsVisible = false;
        }

        /// <summary>
        /// The common return target for every TranslateToSender callback. It must be set before a
        /// StartSendReciveEmoji method runs, and only one sender position is held at a time.
        /// </summary>
        BraroDex.Models.PlayerChipCoOrdinates SenderLocation;
        /// <summary>
        /// Shared by the StartSendReciveEmoji methods. Element 2 is parsed as an int and the whole
        /// array is passed on, so it needs at least three elements.
        /// </summary>
        string[] cmdArray;

        /// <summary>
        /// Like SetPotToWinnerAnimData, this ignores the tick value and starts a 250 ms TranslateTo
        /// on each call, here toward SenderLocation.
        /// </summary>
        void EmojiMoverTranslateToSender1(double v)
        {
            this.EmojiMover1.TranslateTo(SenderLocation.X, SenderLocation.Y, 250);
        }

        void EmojiMoverTranslateToSender2(double v)
        {
            this.EmojiMover2.TranslateTo(SenderLocation.X, SenderLocation.Y, 250);
        }

        void EmojiMoverTranslateToSender3(double v)
        {
            this.EmojiMover3.TranslateTo(SenderLocation.X, SenderLocation.Y, 250);
        }

        void EmojiMoverTranslateToSender4(double v)
        {
            this.EmojiMover4.TranslateTo(SenderLocation.X, SenderLocation.Y, 250);
        }

        void EmojiMoverTranslateToSender5(double v)
        {
            this.EmojiMover5.TranslateTo(SenderLocation.X, SenderLocation.Y, 250);
        }

        /// <summary>
        /// The Task parameter gives this method the Action&lt;Task&gt; shape that ContinueWith
        /// takes, and t is never read. The steps run in order: hide the mover, blank its image
        /// source, notify the player control, then send the mover back to the sender.
        /// </summary>
        void StartSendReciveEmoji(Task t)
        {
            try
            {
                // Rate 1 and length 1 make this a 1 ms animation, so the Completed callback hides
                // the mover almost at once. The name is the handle that AbortAnimation or
                // AnimationIsRunning would use for it.
                this.EmojiMover1.Animate("EMOJIMOVERANIM11", new Animation(EmojiMoverTranslateTo1Completed, 0.0, 1.0), 1, 1);
                // Replaces the mover's view model image source with the blank card image before
                // the mover travels back.
                objGameTablesViewModel.EmojiMoverSrc1 = GameTableCard.BLANKIMAGE;
                // When objBaseGameTable is null, the ?. skips the whole call, including evaluation
                // of its arguments. Otherwise a non-numeric element 2 throws FormatException, a
                // short array throws IndexOutOfRangeException and a null cmdArray throws
                // NullReferenceException. Each of these skips the return animation on the next
                // line and is discarded by the empty catch.
                objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                // Uses the same 1 ms timing, so the TranslateToSender callback fires on the few
                // ticks it gets, and each call starts the 250 ms move back to SenderLocation.
                this.EmojiMover1.Animate("EMOJIMOVERTRANLATERE1", new Animation(EmojiMoverTranslateToSender1, 0.0, 1.0), 1, 1);

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The same sequence as StartSendReciveEmoji, applied to EmojiMover2 and EmojiMoverSrc2,
        /// with cmdArray and SenderLocation as the shared inputs.
        /// </summary>
        void StartSendReciveEmoji2(Task t)
        {
            try
            {
                this.EmojiMover2.Animate("EMOJIMOVERANIM22", new Animation(EmojiMoverTranslateTo2Completed, 0.0, 1.0), 1, 1);
                objGameTablesViewModel.EmojiMoverSrc2 = GameTableCard.BLANKIMAGE;
                objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                this.EmojiMover2.Animate("EMOJIMOVERTRANLATERE", new Animation(EmojiMoverTranslateToSender2, 0.0, 1.0), 1, 1);

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Third mover: if cmdArray changes between the call that starts this method and its run,
        /// the newer array is the one that gets parsed and passed on.
        /// </summary>
        void StartSendReciveEmoji3(Task t)
        {
            try
            {
                this.EmojiMover3.Animate("EMOJIMOVERANIM33", new Animation(EmojiMoverTranslateTo3Completed, 0.0, 1.0), 1, 1);
                objGameTablesViewModel.EmojiMoverSrc3 = GameTableCard.BLANKIMAGE;
                objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                this.EmojiMover3.Animate("EMOJIMOVERTRANLATERE3", new Animation(EmojiMoverTranslateToSender3, 0.0, 1.0), 1, 1);

            }
            catch (Exception ex)
            {

            }
        }

        void StartSendReciveEmoji4(Task t)
        {
            try
            {
                this.EmojiMover4.Animate("EMOJIMOVERANIM44", new Animation(EmojiMoverTranslateTo4Completed, 0.0, 1.0), 1, 1);
                objGameTablesViewModel.EmojiMoverSrc4 = GameTableCard.BLANKIMAGE;
                objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                this.EmojiMover4.Animate("EMOJIMOVERTRANLATERE4", new Animation(EmojiMoverTranslateToSender4, 0.0, 1.0), 1, 1);

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Fifth mover, with the same order and the same failure handling: any exception before the
        /// last line leaves the mover hidden and away from the sender.
        /// </summary>
        void StartSendReciveEmoji5(Task t)
        {
            try
            {
                this.EmojiMover5.Animate("EMOJIMOVERANIM55", new Animation(EmojiMoverTranslateTo5Completed, 0.0, 1.0), 1, 1);
                objGameTablesViewModel.EmojiMoverSrc5 = GameTableCard.BLANKIMAGE;
                objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                this.EmojiMover5.Animate("EMOJIMOVERTRANLATERE5", new Animation(EmojiMoverTranslateToSender5, 0.0, 1.0), 1, 1);

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The same sequence for EmojiMover6 and EmojiMoverSrc6, ending with
        /// EmojiMoverTranslateToSender6 as the return callback.
        /// </summary>
        void StartSendReciveEmoji6(Task t)
        {
            try
            {
                this.EmojiMover6.Animate("EMOJIMOVERANIM66", new Animation(EmojiMoverTranslateTo6Completed, 0.0, 1.0), 1, 1);
                objGameTablesViewModel.EmojiMoverSrc6 = GameTableCard.BLANKIMAGE;
                objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                this.EmojiMover6.Animate("EMOJIMOVERTRANLATERE6", new Animation(EmojiMoverTranslateToSender6, 0.0, 1.0), 1, 1);

            }
            catch (Exception ex)
            {

            }
        }
    }
}
