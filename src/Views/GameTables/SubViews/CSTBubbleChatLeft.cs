/*
 * Draws a left-side chat bubble: a grey frame whose label shows the bindable LeftPlayerChatText,
 * with a tail image in a thin row beneath it. The control is its own binding context, so setting
 * LeftPlayerChatText updates the label directly.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BraroDex.Views.GameTables.SubViews
{
    [Preserve(AllMembers = true)]
    public class CSTBubbleChatLeft : Grid, IDisposable
    {

        public static readonly BindableProperty LeftPlayerChatTextProperty = BindableProperty.Create("LeftPlayerChatText", typeof(string), typeof(CSTBubbleChatLeft), "", BindingMode.TwoWay);
        Frame frmChatMsg1;
        Label lblChatMsg1;
        Image ChatIcon1;
        public CSTBubbleChatLeft()
        {
            BindingContext = this;
            AddControl();
            RowSpacing = 0;
            ColumnSpacing = 0;
            Padding = 0;
            WidthRequest = 180;
        }

        public void AddControl()
        {
            RowDefinitions.Insert(0, new RowDefinition {
                Height = new GridLength(55)
            });
            RowDefinitions.Insert(1, new RowDefinition {
                Height = new GridLength(15)
            });
            ColumnDefinitions.Insert(0, new ColumnDefinition {
                Width = new GridLength(10, GridUnitType.Star)
            });
            ColumnDefinitions.Insert(1, new ColumnDefinition {
                Width = new GridLength(90, GridUnitType.Star)
            });

            // Text box 
            frmChatMsg1 = new Frame {
                Margin = new Thickness(0, 1, 0, -1),
                HasShadow = false,
                Padding = 5,
                BackgroundColor = Color.FromHex("#e6e6e6"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End,
            };
            lblChatMsg1 = new Label {
                FontSize = 11,
                TextColor = Color.FromHex("#010202"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            lblChatMsg1.SetBinding(Label.TextProperty, new Binding("LeftPlayerChatText"));
            // The frame's margin shifts it down one unit, and its -1 bottom edge reaches into the
            // tail row.
            frmChatMsg1.Content = lblChatMsg1;

            SetRow(frmChatMsg1, 0);
            SetColumn(frmChatMsg1, 0);
            SetColumnSpan(frmChatMsg1, 2);
            Children.Add(frmChatMsg1);

            // The 6 and -6 horizontal margins move the tail six units right without changing its
            // width.
            ChatIcon1 = new Image {
                Source = "callout_tail_left.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(6, 0, -6, 3)
            };

            SetRow(ChatIcon1, 1);
            SetColumn(ChatIcon1, 0);
            SetColumnSpan(ChatIcon1, 2);
            Children.Add(ChatIcon1);
        }

        public string LeftPlayerChatText
        {
            get => (string)GetValue(LeftPlayerChatTextProperty);
            set => SetValue(LeftPlayerChatTextProperty, value);
        }

        #region IDisposable implementation

        ~CSTBubbleChatLeft()
        {
            Dispose();
        }

        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Wraps a zero handle that it does not own, so disposing it releases no operating-system
        /// resource.
        /// </summary>
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        bool disposed;

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls, including the one from the finalizer, return here, so the handle is
            // disposed only once.
            if (disposed) return;

            if (disposing)
            {
                // Free other state (managed objects).
                handle.Dispose();
            }

            disposed = true;
        }

        #endregion
    }
}
