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
        UploadKYCDocument_vm vm = new UploadKYCDocument_vm();

        #region Button
        void OnImageClick(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        string imageFile = await DependencyService.Get<IUploadImage>().GetImage();

                        if (imageFile != "")
                        {
                            double data = File.ReadAllBytes(imageFile).Length;
                            if (GetFileSize(data))
                            {
                                KYCDocument1.Source = ImageSource.FromFile(imageFile);
                                string[] words = imageFile.Split('/');
                                string FileName = words[words.Length - 1];
                                vm.Doc1Path = FileName;
                                vm.ImageArray = File.ReadAllBytes(imageFile);
                            }
                        }
                    }
                    else
                    {
                        if (Device.RuntimePlatform == "iOS")
                        {
                            string imageFile = DependencyService.Get<IUploadImage>().UploadImage();

                            if (imageFile != "")
                            {
                                KYCDocument1.Source = ImageSource.FromFile(imageFile);
                                vm.Doc1Path = "Doc1";
                                vm.ImageArray = File.ReadAllBytes(imageFile);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnImageClick[INNER] " + ex.Message.ToString());                   
                }
            });
        }

        void OnKYCDocument2(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        string imageFile = await DependencyService.Get<IUploadImage>().GetImage();
                        if (imageFile != "")
                        {
                            double data = File.ReadAllBytes(imageFile).Length;
                            if (GetFileSize(data))
                            {
                                KYCDocument2.Source = ImageSource.FromFile(imageFile);
                                string[] words = imageFile.Split('/');
                                string FileName = words[words.Length - 1];
                                vm.Doc2Path = FileName;
                                vm.ImageArray1 = File.ReadAllBytes(imageFile);
                            }
                        }
                    }
                    else
                    {
                        if (Device.RuntimePlatform == "iOS")
                        {
                            string imageFile = DependencyService.Get<IUploadImage>().UploadImage();

                            if (imageFile != "")
                            {
                                KYCDocument2.Source = ImageSource.FromFile(imageFile);
                                vm.Doc2Path = "Doc2";
                                vm.ImageArray1 = File.ReadAllBytes(imageFile);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnKYCDocument2[INNER] " + ex.Message.ToString());
                }
            });
        }

        void OnSubmitButton(object sender, EventArgs e)
        {
            try
            {
                if (!ModCommon.CheckConnectionAvailable())
                    return;

                vm.PanNumber = lblPanNo.Text;
                vm.AdhaarNumber = lblAdharNo.Text;
                vm.FirstName = txt_FirstName.Text;
                vm.LastName = txt_LastName.Text;

                if (GetValidation())
                {
                    if (vm.SubmitCommand.CanExecute(null))
                        LoginPageLoder.IsRunning = true;
                    vm.SubmitCommand.Execute(sender);
                    LoginPageLoder.IsRunning = false;
                }
            }
            catch (WebException wex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnSubmitButton[INNER] " + wex.Message.ToString());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnSubmitButton[INNER] " + ex.Message.ToString());
            }
            finally
            {
            }
        }

        void OnCloseClick(object sender, EventArgs e)
        {
            DismissPopup();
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
                var img1val = KYCDocument1.Source == null ? "IMG1" : "";
                var img2val = KYCDocument2.Source == null ? "IMG2" : "";
                var Panval = vm.PanNumber == null ? "PAN" : "";
                var aadharval = vm.AdhaarNumber == null ? "Number" : "";
                var firstname = vm.FirstName == null ? "first" : "";
                var lastname = vm.LastName == null ? "last" : "";

                // validate the PAN when one was entered
                if (String.IsNullOrWhiteSpace(Panval))
                {
                    if (!ValidatePanCard())
                    {
                        return false;
                    }
                }

                if (img1val == string.Empty && img2val == string.Empty &&
                    Panval == string.Empty && aadharval == string.Empty && firstname == string.Empty && lastname==string.Empty)
                    return false;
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
                var Panval = vm.PanNumber != null ? vm.PanNumber : "";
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
        bool GetFileSize(double FileSize)
        {
            try
            {
                if (FileSize >= StaticPage.ImageMaxSize)
                {
                    ModCommon.TraceLog("Helper_Maxsize: IN>>GetFileSize - Image Size Exceeded >> ");
                    return false;
                }
                return true;
            }
            catch (Exception exx)
            {
                ModCommon.TraceLog("Error UploadKYCDocument - GetFileSize\nError:>> " + exx.Message + "- Stack Trace" + exx.StackTrace);
                return false;
            }
        }
        #endregion
    }
}
