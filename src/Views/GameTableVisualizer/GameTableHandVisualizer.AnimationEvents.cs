using System;
using System.Threading.Tasks;
using BraroDex.ViewModels.GameTableVisualizer;
using BraroDex.Views.GameTables;
using BraroDex.UtilityClasses;
using BraroDex.Models;
using BraroDex.Models.SocketioRes;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using Xamarin.Essentials;
using BraroDex.PopupViews;
using BraroDex.Services;
using Plugin.SimpleAudioPlayer;
using Newtonsoft.Json;

using Plugin.CurrentActivity;
using System.Drawing;
using System.Runtime.CompilerServices;
using Color = Xamarin.Forms.Color;
using Point = Xamarin.Forms.Point;
using Rectangle = Xamarin.Forms.Rectangle;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        /// <summary>
        /// Moves the emoji mover of the sending seat to the receiving seat, then snaps it back to
        /// the sender. cmdArray[2] is the target seat, cmdArray[3] the emoji key and cmdArray[4]
        /// the sender seat. The method always returns a completed task right away, so the
        /// animations and the delayed reset are still running after it returns.
        /// </summary>
        public Task PlayOtherPlayerEmoji(string[] cmdArray)
        {

            // Any failure is swallowed and the emoji is silently skipped. This includes a command
            // shorter than five entries or a seat field that isn't a number.
            try
            {
                // Convert.ToInt32 accepts surrounding whitespace, but the switch below trims and
                // compares text. So "03" parses here but matches no case, and nothing is shown.
                var SenderGlobalLocation = GetPlayerLocation(Convert.ToInt32(cmdArray[4]));
                var CurrentGlobalLocation = GetPlayerLocation(Convert.ToInt32(cmdArray[2]));

                // Only "1" to "10" do anything; any other sender value falls through without
                // changing any view. Each case drives its own EmojiMoverN and EmojiMoverSrcN, so a
                // new seat needs a new case, view and view-model property.
                switch (cmdArray[4].ToString().Trim())
                {
                    case "1":

                        objGameTablesViewModel.EmojiMoverSrc1 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];


                        // Rate 1 and length 1 make this an almost instant pop from scale 0 to full
                        // size, not a visible grow.
                        EmojiMover1.Animate("EMOJIMOVERANIM1", new Animation(v => EmojiMover1.Scale = v, 0, 1), 1, 1);


                        // The move starts from the mover's current translation, not from the
                        // sender location. It relies on the earlier reset, or the initial layout,
                        // having put the mover at the sender's seat. Each axis takes 1000 ms at 16
                        // ms per tick, about 62 steps.
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERX1", new Animation((v) => EmojiMover1.TranslationX = v, EmojiMover1.TranslationX, CurrentGlobalLocation.X), 16, 1000, Easing.SpringIn);
                        // Starting an animation whose name is already running on the same view
                        // aborts the older one. A second emoji from this seat therefore restarts
                        // the flight from wherever the mover is at that moment.
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERY1", new Animation((v) => EmojiMover1.TranslationY = v, EmojiMover1.TranslationY, CurrentGlobalLocation.Y), 16, 1000, Easing.SpringIn);



                        // Waits 1200 ms, 200 ms past the 1000 ms move, so the snap back happens
                        // after the flight has landed. If another emoji from this seat arrives
                        // inside that window, this earlier reset still fires and pulls the mover
                        // back to the sender mid-flight.
                        Task.Delay(1200).ContinueWith((task_) =>
                        {
                            EmojiMover1.TranslationX = SenderGlobalLocation.X;
                            EmojiMover1.TranslationY = SenderGlobalLocation.Y;

                        });
                        break;
                    case "2":
                        objGameTablesViewModel.EmojiMoverSrc2 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover2.Animate("EMOJIMOVERANIM2", new Animation(v => EmojiMover2.Scale = v, 0, 1), 1, 1);
                        EmojiMover2.Animate("EMOJIMOVERTRANLATERX2", new Animation((v) => EmojiMover2.TranslationX = v, EmojiMover2.TranslationX, CurrentGlobalLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover2.Animate("EMOJIMOVERTRANLATERY2", new Animation((v) => EmojiMover2.TranslationY = v, EmojiMover2.TranslationY, CurrentGlobalLocation.Y), 16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((task_) =>
                        {
                            EmojiMover2.TranslationX = SenderGlobalLocation.X;
                            EmojiMover2.TranslationY = SenderGlobalLocation.Y;

                        });
                        break;
                    case "3":
                        objGameTablesViewModel.EmojiMoverSrc3 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover3.Animate("EMOJIMOVERANIM3", new Animation(v => EmojiMover3.Scale = v, 0, 1), 1, 1);
                        EmojiMover3.Animate("EMOJIMOVERTRANLATERX3", new Animation((v) => EmojiMover3.TranslationX = v, EmojiMover3.TranslationX, CurrentGlobalLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover3.Animate("EMOJIMOVERTRANLATERY3", new Animation((v) => EmojiMover3.TranslationY = v, EmojiMover3.TranslationY, CurrentGlobalLocation.Y), 16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((task_) =>
                        {
                            EmojiMover3.TranslationX = SenderGlobalLocation.X;
                            EmojiMover3.TranslationY = SenderGlobalLocation.Y;

                        });
                        break;
                    case "4":
                        objGameTablesViewModel.EmojiMoverSrc4 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];


                        EmojiMover4.Animate("EMOJIMOVERANIM4", new Animation(v => EmojiMover4.Scale = v, 0, 1), 1, 1);
                        EmojiMover4.Animate("EMOJIMOVERTRANLATERX4", new Animation((v) => EmojiMover4.TranslationX = v, EmojiMover4.TranslationX, CurrentGlobalLocation.X), 16, 1000, Easing.SpringIn);

                        EmojiMover4.Animate("EMOJIMOVERTRANLATERY4", new Animation((v) => EmojiMover4.TranslationY = v, EmojiMover4.TranslationY, CurrentGlobalLocation.Y), 16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((task_) =>
                        {
                            EmojiMover4.TranslationX = SenderGlobalLocation.X;
                            EmojiMover4.TranslationY = SenderGlobalLocation.Y;

                        });
                        break;
                    case "5":
                        objGameTablesViewModel.EmojiMoverSrc5 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];


                        EmojiMover5.Animate("EMOJIMOVERANIM5", new Animation(v => EmojiMover5.Scale = v, 0, 1), 1, 1);
                        EmojiMover5.Animate("EMOJIMOVERTRANLATERX5", new Animation((v) => EmojiMover5.TranslationX = v, EmojiMover5.TranslationX, CurrentGlobalLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover5.Animate("EMOJIMOVERTRANLATERY5", new Animation((v) => EmojiMover5.TranslationY = v, EmojiMover5.TranslationY, CurrentGlobalLocation.Y), 16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((task_) =>
                        {
                            EmojiMover5.TranslationX = SenderGlobalLocation.X;
                            EmojiMover5.TranslationY = SenderGlobalLocation.Y;

                        });
                        break;
                    case "6":
                        objGameTablesViewModel.EmojiMoverSrc6 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];


                        EmojiMover6.Animate("EMOJIMOVERANIM6", new Animation(v => EmojiMover6.Scale = v, 0, 1), 1, 1);
                        EmojiMover6.Animate("EMOJIMOVERTRANLATERX6", new Animation((v) => EmojiMover6.TranslationX = v, EmojiMover6.TranslationX, CurrentGlobalLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover6.Animate("EMOJIMOVERTRANLATERY6", new Animation((v) => EmojiMover6.TranslationY = v, EmojiMover6.TranslationY, CurrentGlobalLocation.Y), 16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((task_) =>
                        {
                            EmojiMover6.TranslationX = SenderGlobalLocation.X;
                            EmojiMover6.TranslationY = SenderGlobalLocation.Y;

                        });
                        break;
                    case "7":
                        objGameTablesViewModel.EmojiMoverSrc7 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover7.Animate("EMOJIMOVERANIM7", new Animation(v => EmojiMover7.Scale = v, 0, 1), 1, 1);
                        EmojiMover7.Animate("EMOJIMOVERTRANLATERX7", new Animation((v) => EmojiMover7.TranslationX = v, EmojiMover7.TranslationX, CurrentGlobalLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover7.Animate("EMOJIMOVERTRANLATERY7", new Animation((v) => EmojiMover7.TranslationY = v, EmojiMover7.TranslationY, CurrentGlobalLocation.Y), 16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((task_) =>
                        {
                            EmojiMover7.TranslationX = SenderGlobalLocation.X;
                            EmojiMover7.TranslationY = SenderGlobalLocation.Y;

                        });
                        break;
                    case "8":
                        objGameTablesViewModel.EmojiMoverSrc8 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];


                        EmojiMover8.Animate("EMOJIMOVERANIM8", new Animation(v => EmojiMover8.Scale = v, 0, 1), 1, 1);
                        EmojiMover8.Animate("EMOJIMOVERTRANLATERX8", new Animation((v) => EmojiMover8.TranslationX = v, EmojiMover8.TranslationX, CurrentGlobalLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover8.Animate("EMOJIMOVERTRANLATERY8", new Animation((v) => EmojiMover8.TranslationY = v, EmojiMover8.TranslationY, CurrentGlobalLocation.Y), 16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((task_) =>
                        {
                            EmojiMover8.TranslationX = SenderGlobalLocation.X;
                            EmojiMover8.TranslationY = SenderGlobalLocation.Y;

                        });
                        break;
                    case "9":
                        objGameTablesViewModel.EmojiMoverSrc9 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];


                        EmojiMover9.Animate("EMOJIMOVERANIM9", new Animation(v => EmojiMover9.Scale = v, 0, 1), 1, 1);
                        EmojiMover9.Animate("EMOJIMOVERTRANLATERX9", new Animation((v) => EmojiMover9.TranslationX = v, EmojiMover9.TranslationX, CurrentGlobalLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover9.Animate("EMOJIMOVERTRANLATERY9", new Animation((v) => EmojiMover9.TranslationY = v, EmojiMover9.TranslationY, CurrentGlobalLocation.Y), 16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((task_) =>
                        {
                            EmojiMover9.TranslationX = SenderGlobalLocation.X;
                            EmojiMover9.TranslationY = SenderGlobalLocation.Y;

                        });
                        break;
                    case "10":
                        objGameTablesViewModel.EmojiMoverSrc10 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];


                        EmojiMover10.Animate("EMOJIMOVERANIM10", new Animation(v => EmojiMover10.Scale = v, 0, 1), 1, 1);
                        EmojiMover10.Animate("EMOJIMOVERTRANLATERX10", new Animation((v) => EmojiMover10.TranslationX = v, EmojiMover10.TranslationX, CurrentGlobalLocation.X), 16, 1000, Easing.SpringIn);
                        EmojiMover10.Animate("EMOJIMOVERTRANLATERY10", new Animation((v) => EmojiMover10.TranslationY = v, EmojiMover10.TranslationY, CurrentGlobalLocation.Y), 16, 1000, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((task_) =>
                        {
                            EmojiMover10.TranslationX = SenderGlobalLocation.X;
                            EmojiMover10.TranslationY = SenderGlobalLocation.Y;

                        });
                        break;
                }
            }
            catch (Exception) { }


            return Task.CompletedTask;
        }



        #region classEvents

        /// <summary>
        /// The finalizer goes through the public Dispose, so disposal work always ends up in
        /// Dispose(bool).
        /// </summary>
        ~GameTableHandVisualizer()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from running again once Dispose has been called explicitly.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {

            // Repeated Dispose calls are no-ops after the first one, because the flag is set
            // before any further work.
            if (disposed)
                return;

            disposed = true;
        }
        #endregion

        #region animationevents
        /// <summary>
        /// Ignores the animated value and lifts the card to a fixed, display-scaled offset on every
        /// tick. With DisplayScaleY 1.5 that is -42; with 1.3 it is -36.4, rounded to -36.
        /// </summary>
        void TableCard1_AnimationStarted1(double obj)
        {
            TableCard1.TranslationY = System.Math.Round(App.DisplayScaleY * (-28f));
        }
        void TableCard2_AnimationStarted1(double obj)
        {
            TableCard2.TranslationY = System.Math.Round(App.DisplayScaleY * (-28f));
        }
        void TableCard3_AnimationStarted1(double obj)
        {
            TableCard3.TranslationY = System.Math.Round(App.DisplayScaleY * (-28f));
        }
        void TableCard4_AnimationStarted1(double obj)
        {
            TableCard4.TranslationY = System.Math.Round(App.DisplayScaleY * (-28f));
        }
        void TableCard5_AnimationStarted1(double obj)
        {
            TableCard5.TranslationY = System.Math.Round(App.DisplayScaleY * (-28f));
        }

        /// <summary>
        /// Per-tick callback for the pot's X animation; obj is the current animated X translation.
        /// </summary>
        void MainPot_AnimationStarted1(double obj)
        {
            MainPot.TranslationX = obj;
        }
        void MainPot_AnimationStarted2(double obj)
        {
            MainPot.TranslationY = obj;
        }
        /// <summary>
        /// Finished callback. The bool, which says whether the animation was cancelled, is ignored,
        /// so the pot always completes its move to the winner even if the animation was cut short.
        /// </summary>
        void MainPot_AnimationEnds2(double obj, bool arg2)
        {
            OnCompleteMovePotToWinner(0, false);
        }

        /// <summary>
        /// Per-tick callbacks that copy the animated value straight into the chip's translation.
        /// The plain and the "a" handlers write the same property, so if both animations run
        /// together, the last tick wins.
        /// </summary>
        void PlayerChip1_AnimationStarted1(double obj)
        {
            PlayerChip1.TranslationX = obj;
        }
        void PlayerChip1_AnimationStarted2(double obj)
        {
            PlayerChip1.TranslationY = obj;
        }

        /// <summary>
        /// Same body as PlayerChip1_AnimationStarted1. It exists so a second animation can drive
        /// this chip's X with its own handler.
        /// </summary>
        void PlayerChip1_AnimationStarted1a(double obj)
        {
            PlayerChip1.TranslationX = obj;
        }
        void PlayerChip1_AnimationStarted2a(double obj)
        {
            PlayerChip1.TranslationY = obj;
        }

        void PlayerChip2_AnimationStarted1(double obj)
        {
            PlayerChip2.TranslationX = obj;
        }
        void PlayerChip2_AnimationStarted2(double obj)
        {
            PlayerChip2.TranslationY = obj;
        }

        void PlayerChip2_AnimationStarted1a(double obj)
        {
            PlayerChip2.TranslationX = obj;
        }
        void PlayerChip2_AnimationStarted2a(double obj)
        {
            PlayerChip2.TranslationY = obj;
        }


        void PlayerChip3_AnimationStarted1(double obj)
        {
            PlayerChip3.TranslationX = obj;
        }
        void PlayerChip3_AnimationStarted2(double obj)
        {
            PlayerChip3.TranslationY = obj;
        }

        void PlayerChip3_AnimationStarted1a(double obj)
        {
            PlayerChip3.TranslationX = obj;
        }
        void PlayerChip3_AnimationStarted2a(double obj)
        {
            PlayerChip3.TranslationY = obj;
        }


        void PlayerChip4_AnimationStarted1(double obj)
        {
            PlayerChip4.TranslationX = obj;
        }
        void PlayerChip4_AnimationStarted2(double obj)
        {
            PlayerChip4.TranslationY = obj;
        }

        void PlayerChip4_AnimationStarted1a(double obj)
        {
            PlayerChip4.TranslationX = obj;
        }
        void PlayerChip4_AnimationStarted2a(double obj)
        {
            PlayerChip4.TranslationY = obj;
        }


        void PlayerChip5_AnimationStarted1(double obj)
        {
            PlayerChip5.TranslationX = obj;
        }
        void PlayerChip5_AnimationStarted2(double obj)
        {
            PlayerChip5.TranslationY = obj;
        }

        void PlayerChip5_AnimationStarted1a(double obj)
        {
            PlayerChip5.TranslationX = obj;
        }
        void PlayerChip5_AnimationStarted2a(double obj)
        {
            PlayerChip5.TranslationY = obj;
        }


        void PlayerChip6_AnimationStarted1(double obj)
        {
            PlayerChip6.TranslationX = obj;
        }
        void PlayerChip6_AnimationStarted2(double obj)
        {
            PlayerChip6.TranslationY = obj;
        }
        void PlayerChip6_AnimationStarted1a(double obj)
        {
            PlayerChip6.TranslationX = obj;
        }
        void PlayerChip6_AnimationStarted2a(double obj)
        {
            PlayerChip6.TranslationY = obj;
        }


        void PlayerChip7_AnimationStarted1(double obj)
        {
            PlayerChip7.TranslationX = obj;
        }
        void PlayerChip7_AnimationStarted2(double obj)
        {
            PlayerChip7.TranslationY = obj;
        }
        void PlayerChip7_AnimationStarted1a(double obj)
        {
            PlayerChip7.TranslationX = obj;
        }
        void PlayerChip7_AnimationStarted2a(double obj)
        {
            PlayerChip7.TranslationY = obj;
        }


        void PlayerChip8_AnimationStarted1(double obj)
        {
            PlayerChip8.TranslationX = obj;
        }
        void PlayerChip8_AnimationStarted2(double obj)
        {
            PlayerChip8.TranslationY = obj;
        }
        void PlayerChip8_AnimationStarted1a(double obj)
        {
            PlayerChip8.TranslationX = obj;
        }
        void PlayerChip8_AnimationStarted2a(double obj)
        {
            PlayerChip8.TranslationY = obj;
        }


        void PlayerChip9_AnimationStarted1(double obj)
        {
            PlayerChip9.TranslationX = obj;
        }
        void PlayerChip9_AnimationStarted2(double obj)
        {
            PlayerChip9.TranslationY = obj;
        }
        void PlayerChip9_AnimationStarted1a(double obj)
        {
            PlayerChip9.TranslationX = obj;
        }
        void PlayerChip9_AnimationStarted2a(double obj)
        {
            PlayerChip9.TranslationY = obj;
        }


        void PlayerChip10_AnimationStarted1(double obj)
        {
            PlayerChip10.TranslationX = obj;
        }
        void PlayerChip10_AnimationStarted2(double obj)
        {
            PlayerChip10.TranslationY = obj;
        }
        void PlayerChip10_AnimationStarted1a(double obj)
        {
            PlayerChip10.TranslationX = obj;
        }
        void PlayerChip10_AnimationStarted2a(double obj)
        {
            PlayerChip10.TranslationY = obj;
        }
        /// <summary>
        /// Finished callback for the chip 10 main pot move. The cancelled flag is ignored, so
        /// OnCompleteMovePotToWinner runs whether or not the move finished.
        /// </summary>
        void PlayerChip10_AnimationStarted2b(double obj, bool arg2)
        {
            OnCompleteMovePotToWinner(0, false);
        }

        /// <summary>
        /// async void lets this serve as an animation callback without blocking the animation while
        /// the sound loads. The caller can't await it, so an exception from PlayGameTableSound does
        /// not return to the animation code.
        /// </summary>
        async void PlayerChip1_AnimationStarted1b(double obj)
        {
            await PlayGameTableSound("Pot");
        }
        async void PlayerChip2_AnimationStarted1b(double obj)
        {
            await PlayGameTableSound("Pot");
        }
        async void PlayerChip3_AnimationStarted1b(double obj)
        {
            await PlayGameTableSound("Pot");
        }
        async void PlayerChip4_AnimationStarted1b(double obj)
        {
            await PlayGameTableSound("Pot");
        }
        async void PlayerChip5_AnimationStarted1b(double obj)
        {
            await PlayGameTableSound("Pot");
        }
        async void PlayerChip6_AnimationStarted1b(double obj)
        {
            await PlayGameTableSound("Pot");
        }
        async void PlayerChip7_AnimationStarted1b(double obj)
        {
            await PlayGameTableSound("Pot");
        }
        async void PlayerChip9_AnimationStarted1b(double obj)
        {
            await PlayGameTableSound("Pot");
        }
        async void PlayerChip10_AnimationStarted1b(double obj)
        {
            await PlayGameTableSound("Pot");
        }
        /// <summary>
        /// Finished callback for the chip 10 side pot move. It always continues with
        /// OnCompleteMoveSidePotToWinner, whatever the cancelled flag says.
        /// </summary>
        void PlayerChip10_AnimationStarted2c(double obj, bool arg2)
        {
            OnCompleteMoveSidePotToWinner(0, false);
        }
        #endregion
    }
}
