/*
 * Shows a table message in a fixed-size box: a semi-transparent rounded frame with a centred,
 * word-wrapped white label on top. The box is its own binding context, so the label's text follows
 * TableNotificationMessage. Assigning a non-empty message through the CLR setter makes the box
 * visible. Assigning an empty or null message hides it and puts its translation back to DefaultX
 * and DefaultY. The bindable property has no change callback, so the show and hide steps happen
 * only in that setter. Disposal, triggered by child removal, finalization or an explicit call,
 * drops the label reference.
 */
using System;
using BraroDex.NativeControls;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables
{
    public class CSTTableNotificationBox : Grid, IDisposable
    {
        public static readonly BindableProperty TableNotificationMessageProperty = BindableProperty.Create("TableNotificationMessage", typeof(string), typeof(CSTTableNotificationBox), "", BindingMode.OneWay);
        /// <summary>
        /// Translation restored when the message is cleared; both stay 0 unless a caller assigns
        /// them.
        /// </summary>
        public double DefaultX;
        public double DefaultY;
        private Frame DisplayFrame;
        private NativeLabel DisplayMessage;

        public CSTTableNotificationBox()
        {
            try
            {
                this.DisplayFrame = new Frame()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    CornerRadius = 6F,
                    BackgroundColor = Color.FromRgb(5, 5, 5),
                    BorderColor = Color.FromHex("#FAD05A"),
                    Opacity = 0.60
                };
                this.Children.Add(this.DisplayFrame);
                // Frame and label share row 0; the label was added later, so it draws over the
                // frame.
                Grid.SetRow(this.DisplayFrame, 0);
                this.DisplayMessage = new NativeLabel()
                {
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize16,
                    Opacity = 0.8,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                // The path is resolved against the BindingContext set at the end of the
                // constructor, which is this box itself.
                this.DisplayMessage.SetBinding(Label.TextProperty, "TableNotificationMessage");
                this.Children.Add(this.DisplayMessage);
                Grid.SetRow(this.DisplayMessage, 0);

                // Size is given as 160 by 670 pixels and converted to device-independent units by
                // the App helpers.
                this.HeightRequest = App.ConvertHeightPixelsToDp(160);
                this.WidthRequest = App.ConvertWidthPixelsToDp(670);

                this.BindingContext = this;
            }
            catch (Exception)
            {
            }
        }

        public string TableNotificationMessage
        {
            get
            { return (string)this.GetValue(CSTTableNotificationBox.TableNotificationMessageProperty); }
            set
            {
                this.SetValue(CSTTableNotificationBox.TableNotificationMessageProperty, value);
                try
                {
                    // Reads back the value just stored, so null and "" both take the hide branch.
                    if (!string.IsNullOrEmpty(this.TableNotificationMessage))
                    {
                        // Each change runs as a one-millisecond animation whose callback ignores
                        // the animated value v; only the assignment inside it matters.
                        this.Animate("SHOWMESSAGE", new Animation((v) =>
                        {
                            this.IsVisible = true;
                        }, (double)(0.0), (double)(1.0), null, null), (uint)(1), (uint)(1), null, null, null);
                    }
                    else
                    {
                        // The three hide steps use distinct names because Animate replaces a
                        // running animation that has the same name on the same element.
                        this.Animate("HIDEMESSAGE", new Animation((v) =>
                        {
                            this.IsVisible = false;
                        }, (double)(0.0), (double)(1.0), null, null), (uint)(1), (uint)(1), null, null, null);
                        this.Animate("HIDEMESSAGEX", new Animation((v) =>
                        {
                            this.TranslationX = DefaultX;
                        }, (double)(0.0), (double)(1.0), null, null), (uint)(1), (uint)(1), null, null, null);
                        this.Animate("HIDEMESSAGEY", new Animation((v) =>
                        {
                            this.TranslationY = DefaultY;
                        }, (double)(0.0), (double)(1.0), null, null), (uint)(1), (uint)(1), null, null, null);
                    }
                }
                catch (Exception ex)
                {
                    BraroDex.UtilityClasses.ModCommon.TraceLog(String.Format("CSTTableNotificationBox - TableNotificationMessage {0} {1}", ex.Message, ex.StackTrace));
                }

            }
        }

        ~CSTTableNotificationBox()
        {
            this.Dispose();
        }

        /// <summary>
        /// Runs when a child view is removed from this grid, and disposes the whole box at that
        /// point.
        /// </summary>
        protected override void OnRemoved(View view)
        {
            base.OnRemoved(view);
            Dispose();
        }

        /// <summary>
        /// Only the label reference is cleared; the frame and the label's place in Children are
        /// left as they are, and the disposing flag is not read.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                this.DisplayMessage = null;
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception)
            {
            }
        }
    }
}
