/*
 * A feedback popup. The type picker offers four fixed types with the first preselected. Send
 * requires a non-blank message, posts the type and trimmed message with the user's skin and id to
 * the SendFeedback API, and closes on a reply of 1. A second button opens the list of past
 * feedback records as another popup.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFeedback : PopupPage
    {
        public SendFeedback()
        {
            InitializeComponent();
            FeedbackTypePicker.ItemsSource = new List<string> { "Suggestion", "Complaint", "Bug", "Other" };
            // Index 0 makes "Suggestion" the type sent if the user picks none.
            FeedbackTypePicker.SelectedIndex = 0;
        }

        private async void OnSendClick(object sender, EventArgs args)
        {
            try
            {
                // A whitespace-only message counts as empty; the text that is sent is trimmed.
                if (string.IsNullOrWhiteSpace(txtFeedbackMessage.Text))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterFeedback"));
                    return;
                }
                // Disabled during the call so a second tap can't send twice. It is re-enabled
                // after the reply or in the catch.
                btnSend.IsEnabled = false;
                var ObjFeedback = new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, FeedbackType = Convert.ToString(FeedbackTypePicker.SelectedItem), Message = txtFeedbackMessage.Text.Trim() };
                var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("SendFeedback", ObjFeedback));
                btnSend.IsEnabled = true;
                // Any other reply, including null, shows the generic error toast and leaves the
                // popup open with the text kept.
                if (res != null && res.ToString() == "1")
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgFeedbackSent"));
                    ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSomethingWrong"));
                }
            }
            catch (Exception ex)
            {
                btnSend.IsEnabled = true;
                ModCommon.TraceLog("Error SendFeedback-OnSendClick " + ex.Message);
            }
        }

        private async void OnFeedbackRecordsClick(object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new FeedbackRecordList(), true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendFeedback-OnFeedbackRecordsClick " + ex.Message);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        private void ClosePopup()
        {
            try
            {
                // Removes the page only if it is still on the popup stack, so repeated closes do
                // nothing.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendFeedback-ClosePopup " + ex.Message);
            }
        }
    }
}
