/*
 * Shows a popup that either asks the user to update the app or says it is under maintenance, with
 * the case chosen by the string passed to the constructor. The update button opens a
 * platform-specific download link. On Android it then logs out, unsubscribes messages, asks the
 * platform to close the app and closes the socket connection. The maintenance button does the same
 * shutdown without opening a link. The hardware back button cannot dismiss the popup, and the
 * progress handlers show download progress as a bar and a whole percentage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;
using BraroDex.UtilityClasses;
using System.ComponentModel.Design;
using BraroDex.Models;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppVersion : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region --Set delegate Events--

        /// <summary>
        /// Resolved only when not running on iOS, so it stays null on iOS.
        /// </summary>
        IDownloader downloader;
        #endregion

        bool IsDownloadComplete;
        int Percentage;

        #region Constructors

        /// <summary>
        /// Assigned only on non-iOS platforms, so on iOS it keeps the empty default.
        /// </summary>
        string FromCall = "";

        /// <summary>
        /// "UPDATE" shows the update message and image, plus the progress bar and percentage off
        /// iOS. On iOS it shows them only when ModCommon.IsIOSApproved is true, otherwise the XAML
        /// defaults stay. "MAINTANANCE" shows the maintenance image, and any other value changes
        /// nothing.
        /// </summary>
        public UpdateAppVersion(string CallFrom)
        {
            if (Device.RuntimePlatform != Device.iOS)
            {
                this.downloader = DependencyService.Get<IDownloader>();
                FromCall = CallFrom;
            }
            // Must run before the controls below are touched, since they are created here.
            InitializeComponent();
            if (CallFrom == "UPDATE")
            {
                if (Device.RuntimePlatform != Device.iOS)
                {
                    lblMessage.Text = "BraroDex has a new version,Please update it!";
                    ImgUpdate.IsVisible = true;
                    DownloadProgressBar.IsVisible = true;
                    lblPercentage.IsVisible = true;
                }
                if (Device.RuntimePlatform == Device.iOS)
                {
                    if (ModCommon.IsIOSApproved)
                    {
                        lblMessage.Text = "BraroDex has a new version,Please update it!";
                        ImgUpdate.IsVisible = true;
                    }
                }
            }
            else if (CallFrom == "MAINTANANCE")
            {
                lblMessage.Text = "BraroDex is under maintanance!";
                ImgMaintanance.IsVisible = true;
            }
        }

        #endregion

        #region Events
        private async void OnBtnUpdatePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                this.ShowActivityIndicator(true);
                // Disabled to block repeat taps; ShowActivityIndicator(false) turns it back on.
                this.ImgUpdate.IsEnabled = false;

                if (Device.RuntimePlatform == Device.Android)
                {
                    // The download address is ModCommon.UpdateURL with the package file name
                    // appended directly, so the base value needs its own trailing separator.
                    Uri url = new Uri(ModCommon.UpdateURL + "BraroDex.apk");
                    this.openURL(url.ToString());

                    // Kept in its own try so a failed logout is only logged and the app still goes
                    // on to close.
                    try
                    {
                        await App.objMainUserViewModel.SendLogout();
                        ModCommon.UnsubscribeMessage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog(string.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                    }

                    // The close request is queued on the main thread; if no ICloseApplication is
                    // registered, nothing closes.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ICloseApplication closer = DependencyService.Get<ICloseApplication>();
                        if (closer != null)
                            closer.closeApplication();
                    });

                    // Runs right after queueing the close, so it may run before the app actually
                    // closes.
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    Uri url = new Uri(ModCommon.IOSDownloadLink);
                    this.openURL(url.ToString());
                }


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }

        private async void OnBtnMaintanance(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {

                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    ICloseApplication closer = DependencyService.Get<ICloseApplication>();
                    if (closer != null)
                        closer.closeApplication();
                });

                App.objMainUserViewModel.CloseSocketConnection();

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pops only when some popup is open; PopAsync is not awaited, so a failure inside it is
        /// not caught here.
        /// </summary>
        private void OnBtnCanclePopup(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnCanclePopup" + ex.Message.ToString());
            }
        }
        #endregion


        /// <summary>
        /// Any failure to build or open the URI is silently ignored.
        /// </summary>
        void openURL(string url)
        {
            try
            {
                Device.OpenUri(new Uri(url));
            }
            catch
            {

            }
        }



        /// <summary>
        /// Returning true consumes the back press, so the user must pick one of the popup's
        /// buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        #region Methods

        /// <summary>
        /// Both outcomes end the same way, re-enabling the update image.
        /// </summary>
        void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            if (e.FileSaved)
            {
                ShowActivityIndicator(false);
                return;
            }
            ShowActivityIndicator(false);
        }


        void OnProgressValueChanged(object sender, ProgressEventArgs e)
        {
            try
            {
                DownloadProgressBar.Progress = e.ProgressP;

                // For example, ProgressP 0.456 gives 46, and 1.02 gives 102, which the check below
                // clamps to 100.
                Percentage = Convert.ToInt32(e.ProgressP * 100);

                if (Percentage >= 100)
                {
                    // At completion the update image is hidden and the flag is set, so it cannot
                    // be tapped again.
                    ImgUpdate.IsVisible = false;
                    IsDownloadComplete = true;
                    Percentage = 100;
                }
                lblPercentage.Text = Percentage.ToString() + " %";

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Only a false argument does anything, re-enabling the update image; passing true changes
        /// nothing.
        /// </summary>
        public void ShowActivityIndicator(bool IsShow)
        {
            try
            {
                if (IsShow == false)
                {
                    this.ImgUpdate.IsEnabled = true;
                }


            }
            catch (Exception ex)
            {
            }

        }


        #endregion
    }
}
