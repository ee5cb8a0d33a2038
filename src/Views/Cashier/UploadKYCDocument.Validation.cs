using System;
using System.Collections.Generic;
using System.IO;
using BraroDex.ApiManager;
using BraroDex.Models;
using BraroDex.ViewModels.Cashier;
using BraroDex.UtilityClasses;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;
using BraroDex.Controls;
using BraroDex.Views.MainDashboard;
using BraroDex.NativeControls;
using System.Net;

namespace BraroDex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadKYCDocument : PopupPage
    {
        private UploadKYCDocument_Requests upload_KYCDocument_Requests = new UploadKYCDocument_Requests();

        #region Button



        void OnCloseClick(object sender, EventArgs e)
        {
            OnClosePopup();
            // Only Android and iOS get a terms page inserted before this one. Other platforms just
            // close.
            if (Device.RuntimePlatform == "Android")
            {
                Navigation.InsertPageBefore(new TermsAndCondition_EkoKyc_Page(), this);
            }
            else 
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    Navigation.InsertPageBefore(new TermsAndCondition_EkoKyc_iOS_Page(), this);
                }
            }
        }
        #endregion

        #region Methods
        bool GetValidation()
        {
            try
            {
                // Each marker is non-empty only when its value is null. An empty or blank string
                // counts as present here.
                var img1val = KYCDocument1.Source == null ? "IMG1" : "";
                var img2val = KYCDocument2.Source == null ? "IMG2" : "";
                var Panval = vm.PanNumber == null ? "PAN" : "";
                var aadharval = vm.AdhaarNumber == null ? "Number" : "";
                var firstname = vm.FirstName == null ? "first" : "";
                var lastname = vm.LastName == null ? "last" : "";

                // validate the PAN when one was entered
                if (String.IsNullOrWhiteSpace(Panval))
                {
                    // This runs before the missing-field checks. A malformed PAN therefore reports
                    // InvalidPAN and fails even when images or names are also missing.
                    if (!ValidatePanCard())
                    {
                        return false;
                    }
                }

                // When every field is null, validation fails without writing any message to
                // lblKycPopup.
                if (img1val != string.Empty && img2val != string.Empty &&
                    Panval != string.Empty && aadharval != string.Empty && firstname != string.Empty && lastname!=string.Empty)
                    return false;
                // If both checks fail, inputFieldError writes last, so its message replaces the
                // document message.
                if (encloshiedDocumentError(img1val, img2val) &&
                    inputFieldError(Panval, aadharval, firstname, lastname))
                {
                    return false;
                }
                if (encloshiedDocumentError(img1val, img2val)) { return false; }
                if (inputFieldError(Panval, aadharval, firstname, lastname)) { return false; }
                return true;
            }
            catch (Exception exx) {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -GetValidation " + exx.Message.ToString());
                return false;
            }
        }

        bool ValidatePanCard()
        {
            try
            {
                // Regex.IsMatch throws ArgumentNullException on null input, hence the fallback to
                // an empty string.
                var Panval = vm.PanNumber != null ? vm.PanNumber : "";
                // The pattern requires five uppercase letters, four digits and one uppercase
                // letter in sequence.
                bool res = System.Text.RegularExpressions.Regex.IsMatch(Panval, "[A-Z]{5}[0-9]{4}[A-Z]{1}");
                if (res)
                {
                    return true;
                }
                else
                {
                    lblKycPopup.Text = StaticPage.InvalidPAN;
                    lblKycPopup.TextColor = Color.Maroon;
                    return false;
                }
            }
            catch (Exception exx) {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -ValidatePanCard " + exx.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// This reads the markers set by GetValidation. Both images missing takes precedence over
        /// either single-image message.
        /// </summary>
        bool encloshiedDocumentError(string img1val, string img2val)
        {
            if (img1val == "IMG1" && img2val == "IMG2")
            {
                lblKycPopup.Text = StaticPage.EnclosedDocs;
                lblKycPopup.TextColor = Color.Maroon;
                return true;
            }
            else if (img1val == "IMG1")
            {
                lblKycPopup.Text = StaticPage.IDProofMsg;
                lblKycPopup.TextColor = Color.Maroon;
                return true;
            }
            else if (img2val == "IMG2")
            {
                lblKycPopup.Text = StaticPage.AddressProofMsg;
                lblKycPopup.TextColor = Color.Maroon;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Names are reported only when both are null. A single missing name falls through to the
        /// PAN and number checks.
        /// </summary>
        bool inputFieldError(string Panval, string aadharval, string firstname, string lastname)
        {
            if (firstname == "first" && lastname =="last")
            {
                lblKycPopup.Text = StaticPage.FirstLastName;
                lblKycPopup.TextColor = Color.Maroon;
                return true;
            }
            else if (Panval == "PAN" && aadharval == "Number")
            {
                lblKycPopup.Text = StaticPage.PanAdhaarRequired;
                lblKycPopup.TextColor = Color.Maroon;
                return true;
            }
           else if (Panval == "PAN")
            {
                lblKycPopup.Text = StaticPage.PanRequired;
                lblKycPopup.TextColor = Color.Maroon;
                return true;
            }
           else if (aadharval == "Number")
            {
                lblKycPopup.Text = StaticPage.NumberRequired;
                lblKycPopup.TextColor = Color.Maroon;
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// for getting file size
        /// </summary>
        #endregion
    }
}
