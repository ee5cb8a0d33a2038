/*
 * Builds a small speech-bubble view from a two-row grid: a grey rounded frame holding a label sits
 * in the top row, and a tail image sits in the row below. The control makes itself its own
 * BindingContext, so the label's binding to PlayerChatText resolves against this control, and
 * setting that property changes the shown message.
 */
using System;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
    public class CSTChatBubble : Grid, IDisposable
    {
        public static readonly BindableProperty PlayerChatTextProperty =
            BindableProperty.Create("PlayerChatText", typeof(string), typeof(CSTChatBubble), "", BindingMode.TwoWay);

        Frame frmChatMsg;
        Label lblChatMsg;
        Image ChatIcon;
        public CSTChatBubble()
        {
            // This must be set before AddControl creates the label binding, so that the
            // "PlayerChatText" path resolves on this control rather than on an inherited context.
            this.BindingContext = this;
            AddControl();
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;
            this.Padding = 0;
            this.WidthRequest = 180;
        }
        public void AddControl()
        {
            //Rows
            this.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(55, GridUnitType.Absolute) });
            // The top row is a fixed 55 units for the bubble and the bottom row 15 for the tail.
            // The star columns split the 180-unit width into 18 and 162, but both children span
            // both columns.
            this.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) });
            this.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            this.ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });

            // EndAndExpand lets the frame shrink to the text and hug the right edge. The -1 bottom
            // margin with the +1 top margin shifts the frame down by one unit, toward the tail
            // row.
            frmChatMsg = new Frame { Margin = new Thickness(0, 1, 0, -1), HasShadow = false, Padding = 5, BackgroundColor = Color.FromHex("#e6e6e6"), HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.End, CornerRadius = 4 };

            lblChatMsg = new Label { FontSize = 11, TextColor = Color.FromHex("#010202"), HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            lblChatMsg.SetBinding(Label.TextProperty, new Binding("PlayerChatText"));
            frmChatMsg.Content = lblChatMsg;
            Grid.SetRow(frmChatMsg, 0);
            Grid.SetColumn(frmChatMsg, 0);
            Grid.SetColumnSpan(frmChatMsg, 2);
            this.Children.Add(frmChatMsg);
            // The tail is end-aligned under the right-hugging bubble. Its -5 left margin and 5
            // right margin pull it inward from the right edge.
            ChatIcon = new Image { Source = "callout_tail.png", HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(-5, 0, 5, 5) };
            Grid.SetRow(ChatIcon, 1);
            Grid.SetColumn(ChatIcon, 0);
            Grid.SetColumnSpan(ChatIcon, 2);
            this.Children.Add(ChatIcon);
        }
        public string PlayerChatText
        {
            get { return (string)GetValue(PlayerChatTextProperty); }
            set { SetValue(PlayerChatTextProperty, value); }
        }
        #region Dispose

        ~CSTChatBubble()
        {
            Dispose();
        }

        private bool disposed = false;
        private System.Runtime.InteropServices.SafeHandle handle =
            new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second call a no-op, so the handle is released at most once.
            if (disposed) return;

            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
