/*
 * Captures the window's decor view from its drawing cache and returns the image as PNG bytes. Any
 * exception yields null. That includes a Forms context that is not MainActivity, whose null cast
 * fails when Window is read. The cache is left enabled and is not rebuilt here.
 */
using Android.App;
using Android.Graphics;
using Android.Webkit;
using BraroDex.Models;
using System;
using System.IO;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace BraroDex.Droid.Interface
{
    class ScreenshotManager : IScreenshotManager
    {
        public async Task<byte[]> CaptureAsync()
        {
            // capture screen and return as PNG bytes
            try
            {
                var mainActivity = Xamarin.Forms.Forms.Context as MainActivity;
                var view = ((Activity)mainActivity).Window.DecorView;
                view.DrawingCacheEnabled = true;

                Bitmap bitmap = view.GetDrawingCache(true);

                using (var stream = new MemoryStream())
                {
                    // Android ignores the quality argument for the lossless PNG format, so 0 does
                    // not reduce image quality.
                    bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);

                    return stream.ToArray();
                }
            }
            catch(Exception ex)
            {
                return null;
            }
        }
    }
}
