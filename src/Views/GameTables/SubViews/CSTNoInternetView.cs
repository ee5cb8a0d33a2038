/*
 * Shows a waiting overlay: a white spinning activity indicator with a white two-line no-connection
 * message, both centred in the grid's single cell. The constructor builds this layout through
 * AddControl. Dispose, or the finalizer through it, disposes the handle field once, guarded by the
 * disposed flag.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Xamarin.Forms;
using static Xamarin.Forms.Grid;

namespace BraroDex.Views.GameTables.SubViews
{
    public class CSTNoInternetView : Grid, IDisposable
    {
        private bool disposed;
        /// <summary>
        /// Wraps a zero pointer with ownsHandle false, so disposing it releases no native resource.
        /// </summary>
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        public CSTNoInternetView()
        {
            AddControl();
        }

        public void AddControl()
        {
            // Each call inserts another star row and column at index 0 and adds another spinner
            // and label; the constructor calls it once.
            RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var sIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White,
                IsRunning = true,
            };

            SetRow(sIndicator, 0);
            SetColumn(sIndicator, 0);
            Children.Add(sIndicator);

            // Its 70-unit top margin pushes the centred text below the spinner, since both share
            // cell 0,0.
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 70, 0, 0),
                Text = "No internet connection.\nPlease wait while we try to reconnect...",
                TextColor = Color.White,
                FontSize = App.DefaultFontSize15,
            };

            SetRow(label, 0);
            SetColumn(label, 0);
            Children.Add(label);
        }

        ~CSTNoInternetView()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Later calls return here, so the handle is disposed at most once.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }
}
