/*
 * Lets the user take or pick a photo and hands its file path to the Success callback. Show asks
 * for a source in an action sheet, then runs ShowCamera or ShowGallary. Both call the Media plugin
 * and pass the result through OnImageSelected. Errors in each step are logged, not thrown, and
 * Dispose drops the callback so results that arrive afterwards go nowhere.
 */
using System;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    public class ImageCropper : IDisposable
    {
        public int AspectRatioX { get; set; }
        public int AspectRatioY { get; set; }
        public Action<string> Success { get; set; }

        private const string TakePhotoTitle = "Take Photo";
        private const string PhotoLibraryTitle = "Photo Library";

        /// <summary>
        /// This is async void, so callers cannot await it; the try block keeps any exception from
        /// escaping to the caller's context.
        /// </summary>
        public async void Show(Page page, string imageFile = null)
        {
            try
            {
                // Cancel, or closing the sheet, matches neither title, so nothing happens.
                string Action = await page.DisplayActionSheet("Select source", "Cancel", null, TakePhotoTitle, PhotoLibraryTitle);
                if (Action == TakePhotoTitle)
                {
                    await ShowCamera(page);
                }
                else if (Action == PhotoLibraryTitle)
                {
                    await ShowGallary(page);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ImageCropper-Show " + ex.Message);
            }
        }

        public async Task ShowCamera(Page page)
        {
            try
            {
                MediaFile objFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions());
                OnImageSelected(objFile);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ImageCropper-ShowCamera " + ex.Message);
            }
        }

        public async Task ShowGallary(Page page)
        {
            try
            {
                MediaFile objFile = await CrossMedia.Current.PickPhotoAsync();
                OnImageSelected(objFile);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ImageCropper-ShowGallary " + ex.Message);
            }
        }

        private void OnImageSelected(MediaFile objFile)
        {
            // A cancelled capture or pick yields null or no path, and then no callback runs.
            if (objFile == null || string.IsNullOrEmpty(objFile.Path))
            {
                return;
            }
            Success?.Invoke(objFile.Path);
        }

        public void Dispose()
        {
            Success = null;
        }
    }
}
