/*
 * Shows a 100-by-100 waiting overlay: a running white activity indicator, with a blue "getting
 * your location" message placed below it in the same cell. Its only other state is the disposal
 * flag and a handle that Dispose releases.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
	internal class CSTGetLocationLoder : Grid, IDisposable
	{
        bool disposed = false;
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle set to false, so disposing it releases no
        /// operating-system handle.
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        public CSTGetLocationLoder()
        {
            AddControl();
        }
		public void AddControl()
		{
            // One 100-unit row and one 100-unit column; both children share that single cell.
            RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Absolute) });
            ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) });
            var indicator = new ActivityIndicator()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White,
                IsRunning = true,

            };
            Grid.SetRow(indicator, 0);
            Grid.SetColumn(indicator, 0);
            Children.Add(indicator);
            // The 70-unit top margin moves the text below the centred spinner instead of over it;
            // the font size is 13 on iOS and 15 elsewhere.
            var lb_WalkThroughText = new Label
            {             
                TextColor = Color.FromHex("#42c4ff"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 70, 0, 0),
                Text = "Getting your Location\n    please wait!",
                FontSize = Device.RuntimePlatform == "iOS" ? 13 : 15
            };
            Grid.SetRow(lb_WalkThroughText, 0);
            Grid.SetColumn(lb_WalkThroughText, 0);
            Children.Add(lb_WalkThroughText);
        }
        #region DisposeMethods
        ~CSTGetLocationLoder()
        {
            Dispose();
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handle is disposed only when this is called with true, which Dispose() does; the
        /// flag makes every later call return immediately.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                // Free any other managed objects here.
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion

        #endregion
    }
}
