/*
 * Shows a popup where a player enters first and last name, PAN and Aadhar numbers and picks two
 * scanned images, all held on one CashierViewModel that is also the binding context. The
 * constructor wires text-change handlers that trim or filter the view-model values, and subscribes
 * to the view model's Success so that a completed save raises PopupClose and then pops the popup.
 * Each image picker checks the file with GetFileSize and then by extension before storing its path
 * in Doc1Path or Doc2Path, and the delete handlers reset them. OnSubmitButton chooses Insert or
 * Update from the status passed in, then awaits SaveKycDocument.
 */
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Cashier;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;

namespace BraroDex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadKYCDocument : PopupPage
    {
        /// <summary>
        /// Shared by every handler here; the text handlers read and rewrite its properties rather
        /// than the event arguments.
        /// </summary>
        private CashierViewModel vm = new CashierViewModel();
        /// <summary>
        /// Holds the last size ratio formatted by GetFileSize, as text.
        /// </summary>
        private string size;
        /// <summary>
        /// Matches one or more ASCII letters only, so an empty string or any digit, space or
        /// accented letter fails.
        /// </summary>
        private Regex RegexAcctName = new Regex(@"^[a-zA-Z]+$");
        /// <summary>
        /// One mebibyte, 1,048,576 bytes, used as the unit for the size check.
        /// </summary>
        private double MaxLength = 1024 * 1024;
        public event PopupCloseDelegate PopupClose;
        /// <summary>
        /// DocStatus is stored as the KYC status and later decides between Insert and Update on
        /// submit.
        /// </summary>
        public UploadKYCDocument(dynamic DocStatus)
        {
            // Starts the PAN value as empty text so PanNumber_TextChanged can read its Length
            // without a null reference.
            vm.PANCardNumber = "";
            vm.KYCStatus = DocStatus;
            // Set before InitializeComponent, so bindings declared in the page markup resolve
            // against this view model from the start.
            BindingContext = vm;
            InitializeComponent();
            lblPanNo.TextChanged += PanNumber_TextChanged;
            lblAdharNo.TextChanged += AdharNumber_TextChanged;
            // A successful save closes the popup through OnSuccesfullyUpload.
            vm.Success += () => { OnSuccesfullyUpload(); };
            txt_FirstName.TextChanged += txtFirstName_TextChanged;
            txt_LastName.TextChanged += txtLastName_TextChanged;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Rebuilt on every appearance and pushed to KYCNote for display.
            string Message = "Player FirstName and LastName should match with Pan Card details.\n";
            Message += "PAN must match the PAN linked to Bank account.\n";
            Message += "Please upload valid KYC document(s) to process your withdrawal request.\n";
            Message += "1.File1 : Scanned copy of Pan Card.\n";
            Message += "2.File2 : Scanned copy of Aadhar Card.\n";
            Message += "3.Scanned file valid extensions are .jpg and .png\n";
            Message += "4.Scanned file size must be less than 2MB.";
            vm.KYCNote = Message;
        }
        private void OnSuccesfullyUpload()
        {
            try
            {
                // Listeners are notified before the popup is popped.
                PopupClose?.Invoke();
                OnClosePopup();
            }
            catch (Exception c)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnClosePopup " + c.Message.ToString());
            }
        }
        private void OnClosePopup()
        {
            try
            {
                var PopupStack = PopupNavigation.Instance.PopupStack;
                // Pops only when some popup is open, so an empty stack is left alone.
                if (PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception c)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnClosePopup " + c.Message.ToString());
            }
        }
        public void OnDelete1Click(object sender, EventArgs args)
        {
            try
            {
                // Puts back the placeholder image and clears the stored path for the first
                // document.
                KYCDocument1.Source = "AddFiles";
                vm.Doc1Path = "";
                if (vm.ImageArray != null)
                {
                    // Zeroes the bytes but keeps the array and its length.
                    Array.Clear(vm.ImageArray, 0, vm.ImageArray.Length);
                }
            }
            catch (Exception c)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument - OnDelete1Click " + c.Message.ToString());
            }

        }
        public void OnDelete2Click(object sender, EventArgs args)
        {
            try
            {
                KYCDocument2.Source = "AddFiles";
                vm.Doc2Path = "";
                if (vm.ImageArray1 != null)
                {
                    Array.Clear(vm.ImageArray1, 0, vm.ImageArray1.Length);
                }
            }
            catch (Exception c)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnDelete2Click " + c.Message.ToString());
            }
        }
        private void PanNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Cuts the PAN value to its first 10 characters, so "ABCDE1234FX" becomes
                // "ABCDE1234F".
                if (vm.PANCardNumber.Length > 10)
                {
                    vm.PANCardNumber = vm.PANCardNumber.Remove(10);
                }
            }
            catch (Exception c)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -PanNumber_TextChanged " + c.Message.ToString());
            }
        }
        private void AdharNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Cuts the Aadhar value to its first 12 characters; a null value throws here and
                // is only logged.
                if (vm.AdharCardNumber.Length > 12)
                {
                    vm.AdharCardNumber = vm.AdharCardNumber.Remove(12);
                }
            }
            catch (Exception c)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -AdharNumber_TextChanged " + c.Message.ToString());
            }
        }
        public async void OnSubmitButton(object sender, EventArgs args)
        {
            try
            {
                // Status "NS" or empty means a first submission (Insert); any other value, null
                // included, sends Update.
                if (vm.KYCStatus == "NS" || vm.KYCStatus == "")
                {
                    vm.OperationType = "Insert";
                }
                else
                {
                    vm.OperationType = "Update";
                }
                await vm.SaveKycDocument();
            }
            catch (Exception exception)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnSubmitButton " + exception.Message.ToString());
            }
        }
        public void OnBtnClosePopup(object sender, EventArgs args)
        {
            OnClosePopup();
        }

        public void OnImageClick(object sender, EventArgs args)
        {
            try
            {
                // The Success callback runs later, on the main thread, once an image has been
                // picked.
                var iper = new ImageCropper
                {
                    AspectRatioX = 0,
                    AspectRatioY = 0,
                    Success = (imageFile) => Device.BeginInvokeOnMainThread(() =>
                    {
                        // A file that fails the size check is dropped silently here, since
                        // GetFileSize has already shown its own message.
                        if (GetFileSize((double)(new System.IO.FileInfo(imageFile.ToString()).Length)))
                        {
                            // Extensions are matched case-insensitively, so "SCAN.JPG",
                            // "scan.jpeg" and "scan.png" pass and "scan.pdf" gets the format
                            // toast.
                            if ((imageFile.ToString().EndsWith(".jpg", StringComparison.CurrentCultureIgnoreCase)) || (imageFile.ToString().EndsWith(".jpeg", StringComparison.CurrentCultureIgnoreCase)) || (imageFile.ToString().EndsWith(".png", StringComparison.CurrentCultureIgnoreCase)))
                            {
                                KYCDocument1.Source = imageFile.ToString();
                                vm.Doc1Path = imageFile.ToString();
                            }
                            else
                            {
                                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgDocFormatError"));
                            }
                        }
                    })
                };
                iper.Show(this, null);
            }
            catch (Exception c)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnImageClick " + c.Message.ToString());
            }
        }

        public void OnKYCDocument2(object sender, EventArgs args)
        {
            try
            {
                // Same flow as OnImageClick, but fills the second image and Doc2Path.
                var iper = new ImageCropper
                {
                    AspectRatioX = 0,
                    AspectRatioY = 0,
                    Success = (imageFile) => Device.BeginInvokeOnMainThread(() =>
                    {
                        if (GetFileSize((double)(new System.IO.FileInfo(imageFile.ToString()).Length)))
                        {
                            if ((imageFile.ToString().EndsWith(".jpg", StringComparison.CurrentCultureIgnoreCase)) || (imageFile.ToString().EndsWith(".jpeg", StringComparison.CurrentCultureIgnoreCase)) || (imageFile.ToString().EndsWith(".png", StringComparison.CurrentCultureIgnoreCase)))
                            {
                                KYCDocument2.Source = imageFile.ToString();
                                vm.Doc2Path = imageFile.ToString();
                            }
                            else
                            {
                                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgDocFormatError"));
                            }
                        }
                    })
                };
                iper.Show(this, null);
            }
            catch (Exception c)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnKYCDocument2 " + c.Message.ToString());
            }
        }

        /// <summary>
        /// Returns false only for files over three mebibytes; any smaller length, or an exception
        /// while parsing, leaves the result true.
        /// </summary>
        public bool GetFileSize(double legnth)
        {
            bool ValidSize = true;
            try
            {
                // Files under one mebibyte skip the check entirely.
                if (legnth >= MaxLength)
                {
                    // Ratio rounded to two decimals, e.g. 3,670,016 bytes gives "3.5", which
                    // exceeds 3 and fails, while 2,621,440 bytes gives "2.5" and passes.
                    size = string.Format("{0:##.##}", (legnth / MaxLength));
                    // Parsing uses the current culture, as the formatting does, so the round trip
                    // agrees; 3.004 rounds to "3" and still passes.
                    if (Convert.ToDouble(size) > 3)
                    {
                        ValidSize = false;
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgDocSizeGreterMsg"));
                    }
                }
            }
            catch (Exception exception)
            {
                ModCommon.TraceLog("Error Cashier-CheckAddBankValidation " + exception.Message.ToString());
            }
            return ValidSize;
        }
        private void txtFirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Names over 30 characters are cut to 30 without the letters-only check being
                // applied on this pass.
                if (vm.PlayerFirstName.Length > 30)
                {
                    vm.PlayerFirstName = vm.PlayerFirstName.Remove(30);
                }
                else
                {
                    // On a non-letter only the last character is removed, e.g. "Ann1" becomes
                    // "Ann"; a non-letter earlier in the text costs one trailing character per
                    // change.
                    if (!(RegexAcctName.IsMatch(vm.PlayerFirstName)))
                    {
                        // An empty name fails the regex but has nothing to remove, so it is left
                        // as is.
                        if (vm.PlayerFirstName.Length - 1 < 0)
                        {
                            return;
                        }
                        vm.PlayerFirstName = vm.PlayerFirstName.Remove(vm.PlayerFirstName.Length - 1);
                    }
                }
            }
            catch (Exception c)
            {
                ModCommon.TraceLog("Error UploadKYCDocument-txtFirstName_TextChanged " + c.Message.ToString());
            }
        }
        private void txtLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same rules as the first-name handler: cut to 30 characters, otherwise drop the
                // last character when the value is not letters only.
                if (vm.PlayerLastName.Length > 30)
                {
                    vm.PlayerLastName = vm.PlayerLastName.Remove(30);
                }
                else
                {
                    if (!(RegexAcctName.IsMatch(vm.PlayerLastName)))
                    {
                        if (vm.PlayerLastName.Length - 1 < 0)
                        {
                            return;
                        }
                        vm.PlayerLastName = vm.PlayerLastName.Remove(vm.PlayerLastName.Length - 1);
                    }
                }
            }
            catch (Exception c)
            {
                ModCommon.TraceLog("Error UploadKYCDocument-txtLastName_TextChanged " + c.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Clears the page content; returning false lets the default back-button handling go
            // on.
            Content = null;
            return false;
        }
    }
}
