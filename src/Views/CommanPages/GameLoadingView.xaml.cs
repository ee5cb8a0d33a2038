/*
 * Spins LoadingImage as an endless loading indicator, which RotateLoadingImage starts and
 * StopRotationAnimation stops through the shared animation name ROTATELOADERANIMATION; errors are
 * logged rather than thrown.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraroDex.UtilityClasses;
using System;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameLoadingView : ContentView
    {
        public GameLoadingView()
        {
            InitializeComponent();
        }

        public async void RotateLoadingImage()
        {
            try
            {
                try
                {
                    // Aborting any animation under this name first leaves a repeated call with
                    // just one rotation loop.
                    LoadingImage.AbortAnimation("ROTATELOADERANIMATION");
                    var animationControl = new Animation();
                    // Maps progress 0 to 1 linearly onto 0 to 360 degrees, so each pass is one
                    // full turn.
                    animationControl.Add(0, 1, new Animation(v => LoadingImage.Rotation = v, 0, 360, Easing.Linear));
                    // Ticks every 16 ms over 1000 ms, and the repeat callback always returns true,
                    // so the image turns once per second until aborted.
                    LoadingImage.Animate("ROTATELOADERANIMATION", animationControl, 16, 1000, Easing.Linear, null, () => true);
                }
                catch(Exception ex)
                {
                    ModCommon.TraceLog("Error GameLoadingView RotateLoadingImage[INNER] : " + ex.Message.ToString() + ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLoadingView RotateLoadingImage : " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        public async void StopRotationAnimation()
        {
            try
            {
                // The name must match the one given to Animate, or the loop keeps running.
                LoadingImage.AbortAnimation("ROTATELOADERANIMATION");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLoadingView StopRotationAnimation : " + ex.Message.ToString() + ex.StackTrace);
            }
        }
    }
}
