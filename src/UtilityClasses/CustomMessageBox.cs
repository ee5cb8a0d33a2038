/*
 * Turns a message-box style request into one Xamarin.Forms alert on the current main page and maps
 * the user's choice back to a MessageBoxResult. Both Show overloads build the button captions and
 * pass them to Ask. They return the caller's DefaultResult whenever Ask yields null, which happens
 * when there is no main page or the alert throws.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroDex.UtilityClasses
{
    public enum MessageBoxButton
    {
        OK,
        OKCancel,
        YesNo
    }

    public enum MessageBoxIcon
    {
        None,
        Info,
        Warning,
        Error
    }

    public enum MessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }

    public static class CustomMessageBox
    {
        public static async Task<MessageBoxResult> Show(string Title, string Message, MessageBoxButton Buttons, MessageBoxIcon Icon, MessageBoxResult DefaultResult)
        {
            string AcceptText = Buttons == MessageBoxButton.YesNo ? "Yes" : "OK";
            // With OK the cancel caption stays null, which makes Ask show a one-button alert;
            // OKCancel gives OK and Cancel, and YesNo gives Yes and No.
            string CancelText = Buttons == MessageBoxButton.OK ? null : (Buttons == MessageBoxButton.YesNo ? "No" : "Cancel");
            bool? Accepted = await Ask(Title, Message, AcceptText, CancelText);
            if (Accepted == null)
                return DefaultResult;
            if (Buttons == MessageBoxButton.YesNo)
                return Accepted.Value ? MessageBoxResult.Yes : MessageBoxResult.No;
            return Accepted.Value ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }

        /// <summary>
        /// The caller supplies the captions and the title is empty; accepting gives Yes and
        /// declining gives No, unless Ask yields null.
        /// </summary>
        public static async Task<MessageBoxResult> Show(string Message, string YesText, string NoText, MessageBoxIcon Icon, MessageBoxResult DefaultResult)
        {
            bool? Accepted = await Ask(string.Empty, Message, YesText, NoText);
            if (Accepted == null)
                return DefaultResult;
            return Accepted.Value ? MessageBoxResult.Yes : MessageBoxResult.No;
        }

        private static async Task<bool?> Ask(string Title, string Message, string AcceptText, string CancelText)
        {
            try
            {
                var page = Application.Current?.MainPage;
                if (page == null)
                    return null;
                // A one-button alert offers no choice to report, so it counts as accepted and
                // returns without awaiting the dialog.
                if (CancelText == null)
                {
                    page.DisplayAlert(Title, Message, AcceptText);
                    return true;
                }
                return await page.DisplayAlert(Title, Message, AcceptText, CancelText);
            }
            catch (Exception ex)
            {
                // Any exception while showing the alert is logged and reported as null, so Show
                // falls back to DefaultResult.
                ModCommon.TraceLog("Error CustomMessageBox-Show " + ex.Message);
                return null;
            }
        }
    }
}
