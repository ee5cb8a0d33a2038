using System;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using static BraroDex.UtilityClasses.ModCommon;

namespace BraroDex.Views.GameTables
{

    /// <summary>
    /// Toast with a background, a message label and a progress bar stacked in one cell. Its
    /// bindings target its own properties through BindingContext = this.
    /// </summary>
    public class CSTNotificationBox : Grid, IDisposable
    {
        Image ToastBg, ToastProgress;
        Label MessageText;
        public static readonly BindableProperty TableNotificationProperty =
        BindableProperty.Create("TableNotification", typeof(string), typeof(CSTNotificationBox), "", BindingMode.TwoWay);

        /// <summary>
        /// Full width the progress bar grows to. It is 40 px narrower than the 550 px background.
        /// </summary>
        private double ProgressBGWidthRequest = App.ConvertWidthPixelsToDp(510);
        public string TableNotification
        {
            get { return (string)GetValue(TableNotificationProperty); }
            set { SetValue(TableNotificationProperty, value); }
        }

        /// <summary>
        /// Starts at 1 px rather than 0, and HideNotificationControl resets it to that same value.
        /// </summary>
        public static readonly BindableProperty TostProgressWidthProperty =
        BindableProperty.Create("TostProgressWidth", typeof(double), typeof(CSTNotificationBox), App.ConvertWidthPixelsToDp(1), BindingMode.TwoWay);
        public double TostProgressWidth
        {
            get { return (double)GetValue(TostProgressWidthProperty); }
            set { SetValue(TostProgressWidthProperty, value); }
        }
        private bool disposed = false;
        private System.Runtime.InteropServices.SafeHandle handle =
       new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public CSTNotificationBox()
        {
            try
            {
                VerticalOptions = LayoutOptions.CenterAndExpand;
                HorizontalOptions = LayoutOptions.CenterAndExpand;
                // Single fixed column matching the 550 px background width, so all three children
                // overlay in column 0.
                ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(550)) });
                ToastBg = new Image()
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = App.ConvertHeightPixelsToDp(96),
                    WidthRequest = App.ConvertWidthPixelsToDp(550),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Source = "ToastBG",
                };
                Grid.SetRow(ToastBg, 0);
                Grid.SetColumn(ToastBg, 0);
                this.Children.Add(ToastBg);

                MessageText = new Label()
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = App.DefaultFontSize10,
                    TextColor = Color.White,
                    Margin = new Thickness(2, -7, 0, 7)
                };
                MessageText.SetBinding(Label.TextProperty, "TableNotification");
                Grid.SetRow(MessageText, 0);
                Grid.SetColumn(MessageText, 0);
                this.Children.Add(MessageText);

                ToastProgress = new Image()
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = App.ConvertHeightPixelsToDp(9),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Source = "ToastProgressFill",
                    TranslationX = App.ConvertWidthPixelsToDp(22),
                    TranslationY = App.ConvertHeightPixelsToDp(18),
                };
                ToastProgress.SetBinding(VisualElement.WidthRequestProperty, "TostProgressWidth");
                Grid.SetRow(ToastProgress, 0);
                Grid.SetColumn(ToastProgress, 0);
                this.Children.Add(ToastProgress);
                BindingContext = this;
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Returns as soon as the hide is scheduled and does not wait for ShowTime. A null Message
        /// throws on Contains and is only logged.
        /// </summary>
        public async Task ShowNotificationControl(string Message, int ShowTime)
        {
            try
            {
                string TempMessage = Message;
                ToastProgress.TranslationX = App.ConvertWidthPixelsToDp(22);
                // Only the first matching phrase is translated, and the rest of the message is
                // kept as received. The English phrases must match exactly, including case and
                // punctuation.
                if (Message.Contains("Tournament break started"))
                {
                    TempMessage = Message.Replace("Tournament break started", Convert.ToString(App.translateExtension.TranslateTextValue("toastMsgTournamentBreakStarted")));
                }
                else if (Message.Contains("25 Secs of Break for the players to Rebuy."))
                {
                    TempMessage = Message.Replace("25 Secs of Break for the players to Rebuy.", Convert.ToString(App.translateExtension.TranslateTextValue("25SecsBreakRebuy")));
                }
                else if (Message.Contains("Waiting for players to reload..."))
                {
                    TempMessage = Message.Replace("Waiting for players to reload...", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgWaitingPlayerReload")));
                }
                else if (Message.Contains("Wait for addon time to finish"))
                {
                    TempMessage = Message.Replace("Wait for addon time to finish", Convert.ToString(App.translateExtension.TranslateTextValue("chatMsgWaitForAddon")));
                }
                TableNotification = TempMessage;

                this.Animate("SHOWNOTIFICATIONPANEL", v =>
                {
                    IsVisible = true;
                }, 0, 1, 1U, 1, Easing.Linear);

                double times = ShowTime / 1000d; ;
                // 60 frames per second times 16⅔ ms per frame, so the length equals ShowTime in
                // milliseconds. Example: ShowTime 5000 gives times 5, and 60 × 5 × 16.667 = 5000.
                // A negative ShowTime makes ToUInt32 throw, and the exception is logged.
                uint HideValue = System.Convert.ToUInt32((60 * times) * (16 + (double)2 / 3));
                Animation an1 = new Animation(
                (width) => { TostProgressWidth = width; },
                1,
                ProgressBGWidthRequest);
                // When the animation ends, the bar is set to its full width regardless of the last
                // interpolated value.
                an1.Commit(this, "PROGRESSANIMATION", 16, (uint)HideValue, Easing.Linear, (double width, bool finished) =>
                {
                    TostProgressWidth = ProgressBGWidthRequest;
                });
                // The continuation may run off the UI thread, which is why HideNotificationControl
                // posts its work to the main thread.
                Task.Delay(ShowTime).ContinueWith(t => HideNotificationControl());
            }
            catch (Exception Ex)
            {
                TraceLog("Error ShowNotificationControl " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }

        public void HideNotificationControl()
        {
            try
            {
                // Posting to the main thread lets this be called from any thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        this.Animate("HIDENOTIFICATIONPANEL", v =>
                        {
                            IsVisible = false;
                        }, 0, 1, 1U, 1, Easing.Linear);
                        this.ToastProgress.AbortAnimation("PROGRESSANIMATION");
                        TostProgressWidth = App.ConvertWidthPixelsToDp(1);
                    }
                    catch (Exception Ex)
                    {
                        TraceLog("Error HideNotificationControl[INNER] " + Ex.Message.ToString() + Ex.StackTrace);
                    }
                });
            }
            catch (Exception Ex)
            {
                TraceLog("Error HideNotificationControl " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }

        // Dispose() calls Dispose(true)
        ~CSTNotificationBox()
        {
            Dispose();
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Marks the box disposed; later calls return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
        }
    }
}
