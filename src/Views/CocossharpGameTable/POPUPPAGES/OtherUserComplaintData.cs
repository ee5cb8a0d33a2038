/*
 * A popup for reporting another player. The constructor stores the reported user's name and id and
 * builds a title, a hidden loading label, a complaint editor and Submit and Cancel buttons. Submit
 * refuses blank text with a toast. Otherwise it sends the reporter's id, the reported user's id
 * and name, the trimmed text and the skin to the "OtherUserComplaint" endpoint, then shows a
 * confirmation and pops the top popup. ShowLoading shows a message and disables Submit, and each
 * appearance hides the message and enables Submit again.
 */
using System;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public class OtherUserComplaintData : PopupPage
    {
        private readonly string ComplaintUserName;
        private readonly long ComplaintUserId;
        private readonly Editor txtComplaint;
        private readonly Label lblLoading;
        private readonly Button btnSubmit;
        /// <summary>
        /// Public, so outside code can replace the title text set here.
        /// </summary>
        public Label ReportTitle;

        public OtherUserComplaintData(string UserName, long UserId)
        {
            // Stored before the try, so the name and id are kept even if building the controls
            // throws.
            ComplaintUserName = UserName;
            ComplaintUserId = UserId;
            try
            {
                ReportTitle = new Label { Text = "Report player : " + UserName, TextColor = Color.White, HorizontalOptions = LayoutOptions.Center };
                lblLoading = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, IsVisible = false };
                txtComplaint = new Editor { Placeholder = "Complaint text", HeightRequest = 120, TextColor = Color.White };
                btnSubmit = new Button { Text = "Submit" };
                Button btnCancel = new Button { Text = "Cancel" };
                btnSubmit.Clicked += OnSubmitComplaint;
                btnCancel.Clicked += OnClosePopup;
                Content = new StackLayout
                {
                    BackgroundColor = Color.FromHex("#1f2a38"),
                    Padding = 15,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { ReportTitle, lblLoading, txtComplaint, new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { btnSubmit, btnCancel } } }
                };
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OtherUserComplaintData-OtherUserComplaintData " + ex.Message);
            }
        }

        public void ShowLoading(string Message)
        {
            try
            {
                lblLoading.Text = Message;
                lblLoading.IsVisible = true;
                btnSubmit.IsEnabled = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OtherUserComplaintData-ShowLoading " + ex.Message);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Undoes what ShowLoading set, so a reopened popup starts with Submit enabled.
            lblLoading.IsVisible = false;
            btnSubmit.IsEnabled = true;
        }

        private async void OnSubmitComplaint(object sender, EventArgs e)
        {
            try
            {
                // Whitespace-only text counts as empty.
                if (string.IsNullOrWhiteSpace(txtComplaint.Text))
                {
                    CustomToast.LongMessage("Please enter the complaint.");
                    return;
                }
                // The reply is ignored: the success toast shows whenever the call returns without
                // throwing. If it throws, the error is only logged and the popup stays open.
                await WebServiceCall.GetDataFromAPI("OtherUserComplaint", new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    ComplaintUserId = ComplaintUserId,
                    ComplaintUserName = ComplaintUserName,
                    ComplaintText = txtComplaint.Text.Trim(),
                    SkinID = App.objMainUserViewModel.SkinID
                });
                CustomToast.LongMessage("Your complaint has been sent.");
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OtherUserComplaintData-OnSubmitComplaint " + ex.Message);
            }
        }

        private async void OnClosePopup(object sender, EventArgs e)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OtherUserComplaintData-OnClosePopup " + ex.Message);
            }
        }
    }
}
