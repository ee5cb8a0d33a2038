using System;
using Newtonsoft.Json;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.Models;
using BraroDex.Validation;
using BraroDex.Renderers;
using BraroDex.CustomControls;
using SkiaSharp.Views.Forms;
using SkiaSharp;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Builds the deal flight of one card from the dealer spot to seat PlayerId (1 to 10) but
        /// does not start it; the caller commits it and sets its length. Any other seat, or an
        /// exception while building, returns null, so callers must check. Example: committed for
        /// 1000 ms, the card appears in the first 10 ms, turns and flies from 10 to 1000 ms, and is
        /// sent back at 1000 ms.
        /// </summary>
        public Animation GetAnimationObjectNew(int delayCount, int PlayerId, int cardPos, int CardNo)
        {
            try
            {
                switch (PlayerId)
                {
                    // Seat 1 pairs the DealCards1 image with the Player1 view. There is one image
                    // per seat, so two overlapping deals to the same seat move the same image.
                    case 1:
                        // The seat position is always set to the seat number. The model's MySeatNo
                        // is also written, but only when the local user sits here, and the chained
                        // assignment gives both the same value.
                        if (ObjGameTablesViewModel.MySeatNo == 1)
                            Player1.OBJPlayerModel.MySeatNo = Player1.PlayerSeatPosition = 1;
                        else
                            Player1.PlayerSeatPosition = 1;

                        // Child ranges below are fractions of the parent's length, so they scale
                        // with whatever length the caller commits.
                        var animFirstPlayer = new Animation();

                        // Image Visibility true
                        animFirstPlayer.Add(0, 0.01, new Animation(vol => { DealCards1.Opacity = 1; }, 0, 1));

                        // Image Rotate
                        animFirstPlayer.Add(0.01, 1, new Animation(v1 => { DealCards1.Rotation = v1; }, 0, -180, Easing.Linear));

                        // Image Move to Set position
                        animFirstPlayer.Add(0.01, 1, new Animation(v1 => DealCards1.TranslationX = v1, DealCards1.TranslationX, Player1.TranslationX, Easing.SinOut));
                        // Both start values, here and in the X line above, are read from the image
                        // now, while building, not when the animation runs. The card must be back
                        // at its rest position before this method is called, or the flight starts
                        // from wherever it last stopped. The end point is the seat view's own
                        // translation.
                        animFirstPlayer.Add(0.01, 1, new Animation(v1 => DealCards1.TranslationY = v1, DealCards1.TranslationY, Player1.TranslationY, Easing.SinOut));

                        // Runs the reset over the last tenth of the timeline (0.9 to 1), with a
                        // value going from 0 to 1.
                        animFirstPlayer.WithConcurrent(async (obj) =>
                        {
                            // Values below 1 arrive during 0.9 to 1. Skipping them keeps the card
                            // visible until the flight has finished, so the reset acts only on the
                            // final tick.
                            if (obj < 1) return;
                            // Each reset step is a 1 ms, one-tick animation. The handle name
                            // carries cardPos, so resets for different card positions use distinct
                            // names. Starting an animation with a name already running on the same
                            // view aborts the earlier one.
                            DealCards1.Animate("DEALOPACITY1" + cardPos.ToString(), new Animation(vol => { DealCards1.Opacity = 0; }, 0, 1), 1, 1);
                            DealCards1.Animate("DEAL1X" + cardPos.ToString(), new Animation(v1 => DealCards1.TranslationX = 0, 0, 1), 1, 1);
                            // This rest position matches the one set in DealCards, so the next
                            // flight starts from the same spot. Rotation is left at -180, but the
                            // next flight's rotation child always starts from 0.
                            DealCards1.Animate("DEAL1Y" + cardPos.ToString(), new Animation(v1 => DealCards1.TranslationY = App.ConvertHeightPixelsToDp(310) * -1, 0, 1), 1, 1);
                        }, 0, 1, null, 0.9, 1);

                        // Hidden and back at rest once it completes, ready for the next call.
                        return animFirstPlayer;
                    // Seats 2 to 10 repeat the seat 1 sequence with their own DealCards and Player
                    // views and handle names. A change to one case has to be made in all ten.
                    case 2:
                        if (ObjGameTablesViewModel.MySeatNo == 2)
                            Player2.OBJPlayerModel.MySeatNo = Player2.PlayerSeatPosition = 2;
                        else
                            Player2.PlayerSeatPosition = 2;

                        var animSecondPlayer = new Animation();

                        // Image Visibility true
                        animSecondPlayer.Add(0, 0.01, new Animation(vol => { DealCards2.Opacity = 1; }, 0, 1));

                        // Image Rotate
                        animSecondPlayer.Add(0.01, 1, new Animation(v1 => { DealCards2.Rotation = v1; }, 0, -180, Easing.Linear));

                        // Image Move to Set position
                        animSecondPlayer.Add(0.01, 1, new Animation(v1 => DealCards2.TranslationX = v1, DealCards2.TranslationX, Player2.TranslationX, Easing.SinOut));
                        animSecondPlayer.Add(0.01, 1, new Animation(v1 => DealCards2.TranslationY = v1, DealCards2.TranslationY, Player2.TranslationY, Easing.SinOut));

                        animSecondPlayer.WithConcurrent(async (obj) =>
                        {
                            if (obj < 1) return;
                            DealCards2.Animate("DEALOPACITY2" + cardPos.ToString(), new Animation(vol => { DealCards2.Opacity = 0; }, 0, 1), 1, 1);
                            DealCards2.Animate("DEAL2X" + cardPos.ToString(), new Animation(v1 => DealCards2.TranslationX = 0, 0, 1), 1, 1);
                            DealCards2.Animate("DEAL2Y" + cardPos.ToString(), new Animation(v1 => DealCards2.TranslationY = App.ConvertHeightPixelsToDp(310) * -1, 0, 1), 1, 1);
                        }, 0, 1, null, 0.9, 1);

                        return animSecondPlayer;
                    case 3:
                        if (ObjGameTablesViewModel.MySeatNo == 3)
                            Player3.OBJPlayerModel.MySeatNo = Player3.PlayerSeatPosition = 3;
                        else
                            Player3.PlayerSeatPosition = 3;

                        var animThirdPlayer = new Animation();

                        // Image Visibility true
                        animThirdPlayer.Add(0, 0.01, new Animation(vol => { DealCards3.Opacity = 1; }, 0, 1));

                        // Image Rotate
                        animThirdPlayer.Add(0.01, 1, new Animation(v1 => { DealCards3.Rotation = v1; }, 0, -180, Easing.Linear));

                        // Image Move to Set position
                        animThirdPlayer.Add(0.01, 1, new Animation(v1 => DealCards3.TranslationX = v1, DealCards3.TranslationX, Player3.TranslationX, Easing.SinOut));
                        animThirdPlayer.Add(0.01, 1, new Animation(v1 => DealCards3.TranslationY = v1, DealCards3.TranslationY, Player3.TranslationY, Easing.SinOut));

                        animThirdPlayer.WithConcurrent(async (obj) =>
                        {
                            if (obj < 1) return;
                            DealCards3.Animate("DEALOPACITY3" + cardPos.ToString(), new Animation(vol => { DealCards3.Opacity = 0; }, 0, 1), 1, 1);
                            DealCards3.Animate("DEAL3X" + cardPos.ToString(), new Animation(v1 => DealCards3.TranslationX = 0, 0, 1), 1, 1);
                            DealCards3.Animate("DEAL3Y" + cardPos.ToString(), new Animation(v1 => DealCards3.TranslationY = App.ConvertHeightPixelsToDp(310) * -1, 0, 1), 1, 1);
                        }, 0, 1, null, 0.9, 1);

                        return animThirdPlayer;
                    case 4:
                        if (ObjGameTablesViewModel.MySeatNo == 4)
                            Player4.OBJPlayerModel.MySeatNo = Player4.PlayerSeatPosition = 4;
                        else
                            Player4.PlayerSeatPosition = 4;

                        var animFourthPlayer = new Animation();

                        // Image Visibility true
                        animFourthPlayer.Add(0, 0.01, new Animation(vol => { DealCards4.Opacity = 1; }, 0, 1));

                        // Image Rotate
                        animFourthPlayer.Add(0.01, 1, new Animation(v1 => { DealCards4.Rotation = v1; }, 0, -180, Easing.Linear));

                        // Image Move to Set position
                        animFourthPlayer.Add(0.01, 1, new Animation(v1 => DealCards4.TranslationX = v1, DealCards4.TranslationX, Player4.TranslationX, Easing.SinOut));
                        animFourthPlayer.Add(0.01, 1, new Animation(v1 => DealCards4.TranslationY = v1, DealCards4.TranslationY, Player4.TranslationY, Easing.SinOut));

                        animFourthPlayer.WithConcurrent(async (obj) =>
                        {
                            if (obj < 1) return;
                            DealCards4.Animate("DEALOPACITY4" + cardPos.ToString(), new Animation(vol => { DealCards4.Opacity = 0; }, 0, 1), 1, 1);
                            DealCards4.Animate("DEAL4X" + cardPos.ToString(), new Animation(v1 => DealCards4.TranslationX = 0, 0, 1), 1, 1);
                            DealCards4.Animate("DEAL4Y" + cardPos.ToString(), new Animation(v1 => DealCards4.TranslationY = App.ConvertHeightPixelsToDp(310) * -1, 0, 1), 1, 1);
                        }, 0, 1, null, 0.9, 1);

                        return animFourthPlayer;
                    case 5:
                        if (ObjGameTablesViewModel.MySeatNo == 5)
                            Player5.OBJPlayerModel.MySeatNo = Player5.PlayerSeatPosition = 5;
                        else
                            Player5.PlayerSeatPosition = 5;

                        var animFifthPlayer = new Animation();

                        // Image Visibility true
                        animFifthPlayer.Add(0, 0.01, new Animation(vol => { DealCards5.Opacity = 1; }, 0, 1));

                        // Image Rotate
                        animFifthPlayer.Add(0.01, 1, new Animation(v1 => { DealCards5.Rotation = v1; }, 0, -180, Easing.Linear));

                        // Image Move to Set position
                        animFifthPlayer.Add(0.01, 1, new Animation(v1 => DealCards5.TranslationX = v1, DealCards5.TranslationX, Player5.TranslationX, Easing.SinOut));
                        animFifthPlayer.Add(0.01, 1, new Animation(v1 => DealCards5.TranslationY = v1, DealCards5.TranslationY, Player5.TranslationY, Easing.SinOut));

                        animFifthPlayer.WithConcurrent(async (obj) =>
                        {
                            if (obj < 1) return;
                            DealCards5.Animate("DEALOPACITY5" + cardPos.ToString(), new Animation(vol => { DealCards5.Opacity = 0; }, 0, 1), 1, 1);
                            DealCards5.Animate("DEAL5X" + cardPos.ToString(), new Animation(v1 => DealCards5.TranslationX = 0, 0, 1), 1, 1);
                            DealCards5.Animate("DEAL5Y" + cardPos.ToString(), new Animation(v1 => DealCards5.TranslationY = App.ConvertHeightPixelsToDp(310) * -1, 0, 1), 1, 1);
                        }, 0, 1, null, 0.9, 1);

                        return animFifthPlayer;
                    case 6:
                        if (ObjGameTablesViewModel.MySeatNo == 6)
                            Player6.OBJPlayerModel.MySeatNo = Player6.PlayerSeatPosition = 6;
                        else
                            Player6.PlayerSeatPosition = 6;

                        var animSixthPlayer = new Animation();

                        // Image Visibility true
                        animSixthPlayer.Add(0, 0.01, new Animation(vol => { DealCards6.Opacity = 1; }, 0, 1));

                        // Image Rotate
                        animSixthPlayer.Add(0.01, 1, new Animation(v1 => { DealCards6.Rotation = v1; }, 0, -180, Easing.Linear));

                        // Image Move to Set position
                        animSixthPlayer.Add(0.01, 1, new Animation(v1 => DealCards6.TranslationX = v1, DealCards6.TranslationX, Player6.TranslationX, Easing.SinOut));
                        animSixthPlayer.Add(0.01, 1, new Animation(v1 => DealCards6.TranslationY = v1, DealCards6.TranslationY, Player6.TranslationY, Easing.SinOut));

                        animSixthPlayer.WithConcurrent(async (obj) =>
                        {
                            if (obj < 1) return;
                            DealCards6.Animate("DEALOPACITY6" + cardPos.ToString(), new Animation(vol => { DealCards6.Opacity = 0; }, 0, 1), 1, 1);
                            DealCards6.Animate("DEAL6X" + cardPos.ToString(), new Animation(v1 => DealCards6.TranslationX = 0, 0, 1), 1, 1);
                            DealCards6.Animate("DEAL6Y" + cardPos.ToString(), new Animation(v1 => DealCards6.TranslationY = App.ConvertHeightPixelsToDp(310) * -1, 0, 1), 1, 1);
                        }, 0, 1, null, 0.9, 1);

                        return animSixthPlayer;
                    case 7:
                        if (ObjGameTablesViewModel.MySeatNo == 7)
                            Player7.OBJPlayerModel.MySeatNo = Player7.PlayerSeatPosition = 7;
                        else
                            Player7.PlayerSeatPosition = 7;

                        var animseventhPlayer = new Animation();

                        // Image Visibility true
                        animseventhPlayer.Add(0, 0.01, new Animation(vol => { DealCards7.Opacity = 1; }, 0, 1));

                        // Image Rotate
                        animseventhPlayer.Add(0.01, 1, new Animation(v1 => { DealCards7.Rotation = v1; }, 0, -180, Easing.Linear));

                        // Image Move to Set position
                        animseventhPlayer.Add(0.01, 1, new Animation(v1 => DealCards7.TranslationX = v1, DealCards7.TranslationX, Player7.TranslationX, Easing.SinOut));
                        animseventhPlayer.Add(0.01, 1, new Animation(v1 => DealCards7.TranslationY = v1, DealCards7.TranslationY, Player7.TranslationY, Easing.SinOut));

                        animseventhPlayer.WithConcurrent(async (obj) =>
                        {
                            if (obj < 1) return;
                            DealCards7.Animate("DEALOPACITY7" + cardPos.ToString(), new Animation(vol => { DealCards7.Opacity = 0; }, 0, 1), 1, 1);
                            DealCards7.Animate("DEAL7X" + cardPos.ToString(), new Animation(v1 => DealCards7.TranslationX = 0, 0, 1), 1, 1);
                            DealCards7.Animate("DEAL7Y" + cardPos.ToString(), new Animation(v1 => DealCards7.TranslationY = App.ConvertHeightPixelsToDp(310) * -1, 0, 1), 1, 1);
                        }, 0, 1, null, 0.9, 1);

                        return animseventhPlayer;
                    case 8:
                        if (ObjGameTablesViewModel.MySeatNo == 8)
                            Player8.OBJPlayerModel.MySeatNo = Player8.PlayerSeatPosition = 8;
                        else
                            Player8.PlayerSeatPosition = 8;

                        var animeightPlayer = new Animation();

                        // Image Visibility true
                        animeightPlayer.Add(0, 0.01, new Animation(vol => { DealCards8.Opacity = 1; }, 0, 1));

                        // Image Rotate
                        animeightPlayer.Add(0.01, 1, new Animation(v1 => { DealCards8.Rotation = v1; }, 0, -180, Easing.Linear));

                        // Image Move to Set position
                        animeightPlayer.Add(0.01, 1, new Animation(v1 => DealCards8.TranslationX = v1, DealCards8.TranslationX, Player8.TranslationX, Easing.SinOut));
                        animeightPlayer.Add(0.01, 1, new Animation(v1 => DealCards8.TranslationY = v1, DealCards8.TranslationY, Player8.TranslationY, Easing.SinOut));

                        animeightPlayer.WithConcurrent(async (obj) =>
                        {
                            if (obj < 1) return;
                            DealCards8.Animate("DEALOPACITY8" + cardPos.ToString(), new Animation(vol => { DealCards8.Opacity = 0; }, 0, 1), 1, 1);
                            DealCards8.Animate("DEAL8X" + cardPos.ToString(), new Animation(v1 => DealCards8.TranslationX = 0, 0, 1), 1, 1);
                            DealCards8.Animate("DEAL8Y" + cardPos.ToString(), new Animation(v1 => DealCards8.TranslationY = App.ConvertHeightPixelsToDp(310) * -1, 0, 1), 1, 1);
                        }, 0, 1, null, 0.9, 1);

                        return animeightPlayer;
                    case 9:
                        if (ObjGameTablesViewModel.MySeatNo == 9)
                            Player9.OBJPlayerModel.MySeatNo = Player9.PlayerSeatPosition = 9;
                        else
                            Player9.PlayerSeatPosition = 9;

                        var animninthPlayer = new Animation();

                        // Image Visibility true
                        animninthPlayer.Add(0, 0.01, new Animation(vol => { DealCards9.Opacity = 1; }, 0, 1));

                        // Image Rotate
                        animninthPlayer.Add(0.01, 1, new Animation(v1 => { DealCards9.Rotation = v1; }, 0, -180, Easing.Linear));

                        // Image Move to Set position
                        animninthPlayer.Add(0.01, 1, new Animation(v1 => DealCards9.TranslationX = v1, DealCards9.TranslationX, Player9.TranslationX, Easing.SinOut));
                        animninthPlayer.Add(0.01, 1, new Animation(v1 => DealCards9.TranslationY = v1, DealCards9.TranslationY, Player9.TranslationY, Easing.SinOut));

                        animninthPlayer.WithConcurrent(async (obj) =>
                        {
                            if (obj < 1) return;
                            DealCards9.Animate("DEALOPACITY9" + cardPos.ToString(), new Animation(vol => { DealCards9.Opacity = 0; }, 0, 1), 1, 1);
                            DealCards9.Animate("DEAL9X" + cardPos.ToString(), new Animation(v1 => DealCards9.TranslationX = 0, 0, 1), 1, 1);
                            DealCards9.Animate("DEAL9Y" + cardPos.ToString(), new Animation(v1 => DealCards9.TranslationY = App.ConvertHeightPixelsToDp(310) * -1, 0, 1), 1, 1);
                        }, 0, 1, null, 0.9, 1);

                        return animninthPlayer;
                    case 10:
                        if (ObjGameTablesViewModel.MySeatNo == 10)
                            Player10.OBJPlayerModel.MySeatNo = Player10.PlayerSeatPosition = 10;
                        else
                            Player10.PlayerSeatPosition = 10;

                        var animTenPlayer = new Animation();

                        // Image Visibility true
                        animTenPlayer.Add(0, 0.01, new Animation(vol => { DealCards10.Opacity = 1; }, 0, 1));

                        // Image Rotate
                        animTenPlayer.Add(0.01, 1, new Animation(v1 => { DealCards10.Rotation = v1; }, 0, -180, Easing.Linear));

                        // Image Move to Set position
                        animTenPlayer.Add(0.01, 1, new Animation(v1 => DealCards10.TranslationX = v1, DealCards10.TranslationX, Player10.TranslationX, Easing.SinOut));
                        animTenPlayer.Add(0.01, 1, new Animation(v1 => DealCards10.TranslationY = v1, DealCards10.TranslationY, Player10.TranslationY, Easing.SinOut));

                        animTenPlayer.WithConcurrent(async (obj) =>
                        {
                            if (obj < 1) return;
                            DealCards10.Animate("DEALOPACITY10" + cardPos.ToString(), new Animation(vol => { DealCards10.Opacity = 0; }, 0, 1), 1, 1);
                            DealCards10.Animate("DEAL10X" + cardPos.ToString(), new Animation(v1 => DealCards10.TranslationX = 0, 0, 1), 1, 1);
                            DealCards10.Animate("DEAL10Y" + cardPos.ToString(), new Animation(v1 => DealCards10.TranslationY = App.ConvertHeightPixelsToDp(310) * -1, 0, 1), 1, 1);
                        }, 0, 1, null, 0.9, 1);

                        return animTenPlayer;
                    // PlayerId is 1-based. 0, negatives and anything above 10 land here and get no
                    // animation.
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                // The caller sees only the null; the message and stack trace go to the trace log.
                ModCommon.TraceLog("Error GameTable - GetAnimationObjectNew " + ex.Message + ex.StackTrace);
                return null;
            }
        }
    }
}
