/*
 * Captures the current activity window as PNG bytes. It draws the window's root decor view into
 * its drawing cache, compresses the bitmap, and destroys the cache afterwards. It returns null
 * when the Forms context is not MainActivity. With no await inside, it runs synchronously and
 * returns a completed task.
 */
using BraroDex.Models;
using System;
using System.IO;
using Android.App;
using Android.Views;
using Android.Graphics;
using System.Threading.Tasks;
using Android.Content.Res;
using Xamarin.Forms;

namespace BraroDex.Droid.Interface
{
    public class ScreenHelper : IScreen
    {
        public async Task<byte[]> CaptureScreenAsync()
        {
            var mainActivity = Xamarin.Forms.Forms.Context as MainActivity;
            if (mainActivity == null)
                return null;

            //get screen bitmap 
            var view = mainActivity.Window.DecorView;
            view.RefreshDrawableState();
            view.BuildDrawingCache();
            view.DrawingCacheEnabled = true;
            Bitmap scrnBmp = view.GetDrawingCache(true);

            var bitmapData = new byte[64];
            System.Array.Clear(bitmapData, 0, bitmapData.Length);

            // create stream
            using (var stream = new MemoryStream())
            {
                //compress bitmap
                scrnBmp.Compress(Bitmap.CompressFormat.Png, 0, stream);

                //convert to byte[]
                bitmapData = stream.ToArray();
            }
            // Destroying the cache frees the bitmap and makes the next capture rebuild it from the
            // current screen contents.
            view.DestroyDrawingCache();

            return bitmapData;
        }
    }
}
