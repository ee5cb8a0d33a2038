/*
 * Shows short messages that close themselves, as popups above the current page, through the
 * Rg.Plugins.Popup navigation stack. The public helpers only pick a duration (2000 or 3500 ms), a
 * vertical position and an optional vertical shift. All of them then call Show, which builds the
 * page on the main thread, pushes it, and starts a one-shot timer that calls CloseToast.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public class CustomToast : PopupPage
    {
        private const int ShortDuration = 2000;
        private const int LongDuration = 3500;

        private readonly Label lblMessage;

        private CustomToast(string Message, LayoutOptions VerticalPosition, double TranslateY)
        {
            // The page itself is transparent, so only the rounded frame shows. A tap on the
            // background closes the toast early.
            BackgroundColor = Color.Transparent;
            CloseWhenBackgroundIsClicked = true;
            HasKeyboardOffset = false;
            lblMessage = new Label
            {
                Text = Message,
                TextColor = Color.White,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Content = new Frame
            {
                BackgroundColor = Color.FromHex("#CC000000"),
                CornerRadius = 10,
                Padding = new Thickness(15, 10),
                Margin = new Thickness(30, 60),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = VerticalPosition,
                TranslationY = TranslateY,
                InputTransparent = true,
                Content = lblMessage
            };
        }

        #region Show Messages

        public static void ShortMessage(string Message)
        {
            Show(Message, ShortDuration, LayoutOptions.Center, 0);
        }

        public static void LongMessage(string Message)
        {
            Show(Message, LongDuration, LayoutOptions.Center, 0);
        }

        public static void LongMessageTop(string Message)
        {
            Show(Message, LongDuration, LayoutOptions.Start, 0);
        }

        public static void LongMessageBottom(string Message)
        {
            Show(Message, LongDuration, LayoutOptions.End, 0);
        }

        /// <summary>
        /// TranslateY moves the frame away from the center; for example, -100 raises it by 100
        /// units.
        /// </summary>
        public static void CustomeTableAlert(string Message, double TranslateY = 0)
        {
            Show(Message, LongDuration, LayoutOptions.Center, TranslateY);
        }

        private static void Show(string Message, int Duration, LayoutOptions VerticalPosition, double TranslateY)
        {
            // Null or blank messages show nothing.
            if (string.IsNullOrWhiteSpace(Message))
            {
                return;
            }
            // The popup is built and pushed on the main thread, so the helpers can be called from
            // any thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    CustomToast objToast = new CustomToast(Message, VerticalPosition, TranslateY);
                    await PopupNavigation.Instance.PushAsync(objToast, false);
                    // Returning false makes the timer fire only once, Duration ms after the push
                    // has finished.
                    Device.StartTimer(TimeSpan.FromMilliseconds(Duration), () =>
                    {
                        objToast.CloseToast();
                        return false;
                    });
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error CustomToast-Show " + ex.Message);
                }
            });
        }

        /// <summary>
        /// This is async void, so no caller sees its failures; they are caught and logged here.
        /// </summary>
        private async void CloseToast()
        {
            try
            {
                // The toast may already be gone, for example after a background tap, so it is
                // removed only while it is still on the popup stack.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, false);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CustomToast-CloseToast " + ex.Message);
            }
        }

        #endregion
    }
}
