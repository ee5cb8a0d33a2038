/*
 * Plays a one-shot frame animation behind the Android image view of an AnimatedImage, then hides
 * the element after a duration set per emoji. When the element's Animate property becomes true,
 * the renderer picks a drawable and timer interval from EmojiFilePath, starts the
 * AnimationDrawable, shows the element, resets Animate and enables the timer. The timer is created
 * in OnElementChanged, and its Elapsed handler stops the animation, disables the timer and hides
 * the element on the main thread. A play therefore needs OnElementChanged to have run with a
 * native control first.
 */
using Android.Content;
using BraroDex.NativeControls;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BraroDex.Droid.CustomRenderer;
using Android.Graphics.Drawables;
using Timer = System.Timers.Timer;
using BraroDex.UtilityClasses;

[assembly: ExportRenderer(typeof(AnimatedImage), typeof(AnimatedImageRenderer))]
namespace BraroDex.Droid.CustomRenderer
{
    class AnimatedImageRenderer : ImageRenderer, IDisposable
    {
        public AnimatedImageRenderer(Context context) : base(context)
        {
        }
        /// <summary>
        /// One timer per renderer, null until the first element change that has a native control;
        /// each play overwrites its interval.
        /// </summary>
        Timer ObjTimer;
        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                try
                {
                    // The guard keeps a single Elapsed subscription, so the lambda keeps the
                    // element from this first call even if the element changes later.
                    if (ObjTimer == null)
                    {
                        ObjTimer = new Timer();

                        // The element is passed in the sender slot so the handler knows which view
                        // to hide; the real timer arguments are dropped.
                        ObjTimer.Elapsed += (a, b) =>
                            ObjTimer_Elapsed(e.NewElement as AnimatedImage, null);
                    }
                }
                catch (System.Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread: it stops the drawable, then posts the IsVisible change to the
        /// main thread, where Forms properties are set.
        /// </summary>
        void ObjTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            (Control.Background as AnimationDrawable)?.Stop();
            // Disabling here makes each play fire once; the next Animate=true enables the timer
            // again.
            ObjTimer.Enabled = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    (sender as AnimatedImage).IsVisible = false; GC.SuppressFinalize(this);
                }
                catch (System.Exception ex)
                {
                    ModCommon.TraceLog("Error PokerPlayer Renderer ObjTimer_Elapsed[INNER] " + ex.Message.ToString() + ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// Only the Animate property matters; the whole reaction is posted to the main thread
        /// because it touches the native view.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (e.PropertyName == "Animate")
                    {
                        if ((sender as AnimatedImage).Animate == true)
                        {

                            // Uppercasing makes the match case-insensitive, e.g. "bomb" becomes
                            // BOMB and gives BombAnimation with 800 ms. A name not listed keeps
                            // the previous background and interval, and a null path throws into
                            // the outer catch.
                            switch ((sender as AnimatedImage).EmojiFilePath.ToUpper())
                            {
                                /** **** FOR EMOJIS;*****/
                                #region EMOJIS
                                case "BOMB":
                                    Control.SetBackgroundResource(Resource.Drawable.BombAnimation);
                                    // Intervals are milliseconds: the element is hidden 800 ms
                                    // after the animation starts.
                                    ObjTimer.Interval = 800d;
                                    break;
                                case "COCK":
                                    Control.SetBackgroundResource(Resource.Drawable.CockAnimation);
                                    ObjTimer.Interval = 1200d;
                                    break;
                                case "COIN":
                                    Control.SetBackgroundResource(Resource.Drawable.CoinAnimation);
                                    ObjTimer.Interval = 600d;
                                    break;
                                case "DOG":
                                    Control.SetBackgroundResource(Resource.Drawable.DogAnimation);
                                    ObjTimer.Interval = 1000d;
                                    break;
                                case "GHOST":
                                    Control.SetBackgroundResource(Resource.Drawable.GhostAnimation);
                                    ObjTimer.Interval = 1100d;
                                    break;
                                case "KISS":
                                    Control.SetBackgroundResource(Resource.Drawable.KissAnimation);
                                    ObjTimer.Interval = 900d;
                                    break;
                                case "MONEYMAKER":
                                    Control.SetBackgroundResource(Resource.Drawable.MoneyMakerAnimation);
                                    ObjTimer.Interval = 2500d;
                                    break;
                                case "ROSE":
                                    Control.SetBackgroundResource(Resource.Drawable.RoseAnimation);
                                    ObjTimer.Interval = 1400d;
                                    break;
                                case "TOMATO":
                                    Control.SetBackgroundResource(Resource.Drawable.TomatoAnimation);
                                    ObjTimer.Interval = 500d;
                                    break;
                                case "TURTLE":
                                    Control.SetBackgroundResource(Resource.Drawable.TurtleAnimation);
                                    ObjTimer.Interval = 900d;
                                    break;
                                case "WATER":
                                    Control.SetBackgroundResource(Resource.Drawable.WaterAnimation);
                                    ObjTimer.Interval = 700d;
                                    break;
                                case "WINNEREMOJI":
                                    Control.SetBackgroundResource(Resource.Drawable.WinnerAnimation);
                                    ObjTimer.Interval = 2100d;
                                    break;

                                    #endregion
                            }

                            (Control.Background as AnimationDrawable)?.Start();

                            // Resetting Animate to false lets the next true start a new play; the
                            // PropertyChanged it raises is ignored because Animate is now false.
                            try {
                                (sender as AnimatedImage).IsVisible = true;
                                (sender as AnimatedImage).Animate = false;
                            }
                            catch (System.Exception ex)
                            {
                                ModCommon.TraceLog("Error PokerPlayer Renderer PlayEmoji[INNER] " + ex.Message.ToString() + ex.StackTrace);
                            }
                            // Enabled only after the drawable starts, so the countdown matches the
                            // animation it ends.
                            ObjTimer.Enabled = true;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure here, such as a null path or a timer never created, is logged
                    // and swallowed, so no play happens.
                    ModCommon.TraceLog("Error PokerPlayer Renderer PlayEmoji " + ex.Message.ToString() + ex.StackTrace);
                }
            });
        }
    }
}
