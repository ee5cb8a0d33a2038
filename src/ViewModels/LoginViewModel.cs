/*
 * Backs the sign-up, email-binding and forgotten-password screens. Bound entry properties hold
 * what the user types, and ICommand properties created in the constructor run async handlers. Each
 * handler runs a validator, posts a small request object through WebServiceCall.GetDataFromAPI,
 * and maps the short text result to a translated toast. Validators show their own message and
 * return false on the first rule that fails, so handlers only test the boolean. Flags such as
 * IsSendEmailOTP and IsSendMobileOTP carry state from a send handler to the matching verify
 * handler, so an OTP must be requested before verification goes ahead. Whoever creates the view
 * model must assign the ShowHideRegistrationLoader, RegisterSuccess and OpenResetPasswordPage
 * callbacks, because handlers invoke them directly to toggle loaders, report success or open the
 * reset page.
 */
using Newtonsoft.Json;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.Menu;
using BraroDex.WebCall;
using Plugin.Permissions;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static Xamarin.Essentials.Platform;

namespace BraroDex.ViewModels
{
    /// <summary>
    /// Gets SetProperty from ChangePropertyClass; each notifying property below stores its value in
    /// a public backing field through that call, passing the name it is published under.
    /// </summary>
    class LoginViewModel : ChangePropertyClass
    {
      


        /// <summary>
        /// Called with no arguments once OnCheckVerificationCode gets a reply whose MainActive is
        /// not "N". It is invoked directly, so it must be assigned before that command runs.
        /// </summary>
        public Action OpenResetPasswordPage;
        /// <summary>
        /// Raised after a registration reply of "2", from both OnRegisterUser and
        /// OnRegisterUserIPhone, right after the success toast.
        /// </summary>
        public Action RegisterSuccess;
        /// <summary>
        /// Takes a loader key and a show flag; handlers pass true before their work and false after
        /// it. Keys used here are SENDEMAILOTP, VERIFYEMAILOTP, SENDMOBILELOTP, VERIFYMOBILELOTP,
        /// REGISTERCLICK, SUBMITCLICK and SENDEMAILMOBILEOTP, plus EMAILVERIFIED, which is only
        /// sent with true. Handlers call Invoke on it directly, so a null delegate throws.
        /// </summary>
        public Action<string, bool> ShowHideRegistrationLoader;

        /// <summary>
        /// Filled by GetCountryList, which clears it first, so repeated calls replace the entries
        /// rather than append to them.
        /// </summary>
        public List<ItemDataSource> RegCountryList = new List<ItemDataSource>();

        /// <summary>
        /// Accepts one or more ASCII letters and nothing else; an empty string, spaces or digits
        /// make it fail.
        /// </summary>
        Regex regeForOnlyString = new Regex(@"^[a-zA-Z]+$");
        /// <summary>
        /// Exactly ten digits with the first one in 6–9: "6123456789" matches, while "5123456789"
        /// (bad first digit) and "612345678" (nine digits) do not.
        /// </summary>
        Regex regeForMobileNo = new Regex(@"^[6-9]\d{9}$");


        #region Object InIt

        /// <summary>
        /// Only wires commands and sets defaults; no network call happens until a command or method
        /// runs.
        /// </summary>
        public LoginViewModel()
        {
            // Every command wraps an async void handler, so Execute returns at the handler's first
            // await and any exception has to be caught inside the handler itself, as each one
            // does.
            OnCheckValidationCode = new Command(OnCheckVerificationCode);

            // RegisterUser runs the full sign-up with alias, mobile and privacy checks;
            // RegisterUserIPhone sends only username and password to a separate endpoint.
            RegisterUser = new Command(OnRegisterUser);
            RegisterUserIPhone = new Command(OnRegisterUserIPhone);

            UpdateForgetPassword = new Command(OnUpdatePassword);

            // GenerateOTPForReg and SendMobileOTP both end in PermissionCheckerForReg but validate
            // differently: 8 to 10 digits without a username check, versus 8 to 15 digits with
            // one.
            GenerateOTPForReg = new Command(OnSendOTPReg);
            ForgetPasswordSendOTP = new Command(OnForgetPasswordSendOTP);

            // SendEmailOTP requires a username and uses the registration email endpoint;
            // SendEmailOTPEmailBinding targets the signed-in user's account instead.
            SendEmailOTP = new Command(OnSendEmailOTP);
            SendEmailOTPEmailBinding = new Command(OnSendEmailOTPBindMail);
            VerifyEmailOTP = new Command(OnVerifyEmailOTP);

            SendMobileOTP = new Command(OnSendMobileOTP);
            VerifyMobileOTP = new Command(OnVerifyMobileOTP);

            // Default dialling code, stored without a plus sign. PermissionCheckerForReg prefixes
            // "+", while the verify and forget-password requests send it bare.
            ISDNum = "91";

            // Description travels with the full registration as-is; for any other device string it
            // stays null.
            if (ModCommon.CurrentDevice == "ANDROID")
            {
                Description = "SignUp from Android";
            }
            else if (ModCommon.CurrentDevice == "iOS")
            {
                Description = "SignUp from iOS";
            }
        }

        #endregion Object InIt

        #region Register Events

        /// <summary>
        /// OnSendEmailOTP
        /// </summary>
        public async void OnSendEmailOTP()
        {
            try
            {
                // Shows the loader, validates username and email with
                // CheckRegisterEmailValidation, then asks the server to mail a registration OTP
                // for the trimmed address.
                ShowHideRegistrationLoader.Invoke("SENDEMAILOTP", true);
                if (CheckRegisterEmailValidation())
                {
                    RegistrationOTP obj = new RegistrationOTP();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    obj.UserEmailId = RegUserEmailId.Trim();
                    obj.UserName = RegUserName;

                    // Set before the request, so the verify step unlocks even if the server
                    // answers "2" or "3" or the call throws.
                    IsSendEmailOTP = true;
                    // Without a target type the parsed value is compared through its text form, so
                    // a numeric 1 and a JSON string "1" both give "1".
                    var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("SendRegisterEmailOTP", obj));
                    
                    // "1" confirms the mail was sent, "2" and "3" report a taken username or
                    // address; any other reply shows nothing.
                    if (res.ToString() == "1")
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgOtpSendToEmail"));
                    }
                    else if(res.ToString() == "2")
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgUserNameAlredyExits1"));
                    }
                    else if (res.ToString() == "3")
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEmailAlreadyExits"));
                    }
                }
                // Also reached when validation fails, so the loader closes even though no request
                // was made.
                ShowHideRegistrationLoader.Invoke("SENDEMAILOTP", false);
            }
            catch (Exception ex)
            {
                // Repeated here because an exception skips the hide at the end of the try block.
                ShowHideRegistrationLoader.Invoke("SENDEMAILOTP", false);
                ModCommon.TraceLog("Error Register-OnSendEmailOTP " + ex.Message);
            }
        }


        /// <summary>
        /// Email-binding variant for an account that is already signed in; the loader is hidden
        /// after the try/catch, so both the normal and the exception path close it.
        /// </summary>
        public async void OnSendEmailOTPBindMail()
        {
            try
            {
                ShowHideRegistrationLoader.Invoke("SENDEMAILOTP", true);
                if (CheckBindEmailValidation())
                {
                    RegistrationOTP obj = new RegistrationOTP();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    obj.UserEmailId = RegUserEmailId.Trim();
                    // UserName is filled from the main user's UserEmail, and UserId identifies the
                    // account the address will be bound to.
                    obj.UserName = App.objMainUserViewModel.UserEmail;
                    obj.UserId = App.objMainUserViewModel.UserId;

                    IsSendEmailOTP = true;
                    var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("SendEmailBindOTP", obj));

                    if (res.ToString() == "1")
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgOtpSendToEmail"));
                    }
                    else if (res.ToString() == "3")
                    {
                        // On "3" the address is cleared and the sent flag reset, so
                        // CheckVerifyOTPAndBindEmail keeps refusing until a new OTP is requested.
                        RegUserEmailId = "";
                        IsSendEmailOTP = false;
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEmailExits"));
                    }
                }                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BindEmail-OnSendEmailOTP " + ex.Message);
            }
            ShowHideRegistrationLoader.Invoke("SENDEMAILOTP", false);
        }


        /// <summary>
        /// Sends the typed OTP with the address and UserId once CheckVerifyOTPAndBindEmail passes.
        /// No loader is shown while the request runs; only success fires a loader key.
        /// </summary>
        public async void OnVerifyAndBindMail()
        {
            try
            {
                if (CheckVerifyOTPAndBindEmail())
                {
                    RegistrationOTP obj = new RegistrationOTP();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    // CheckVerifyOTPAndBindEmail tests only the sent flag and the OTP, not the
                    // address; with a null address Trim throws and the catch logs it.
                    obj.UserEmailId = RegUserEmailId.Trim();
                    // The OTP goes untrimmed here, whereas OnVerifyEmailOTP trims it before
                    // sending.
                    obj.UserOTP = EmailOTP;
                    obj.UserId = App.objMainUserViewModel.UserId;

                    var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("EmailVerifyAndBind", obj));

                    if (res.ToString() == "1")
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEmailVerified"));
                        // Success marks the main user as verified and resets this form so another
                        // bind starts from empty fields and a locked verify step.
                        App.objMainUserViewModel.IsEmailVerified = true;
                        RegUserEmailId = "";
                        EmailOTP = "";
                        IsSendEmailOTP = false;
                        IsEmailNotbind = false;
                        // EMAILVERIFIED is sent with true and no matching false call follows here.
                        ShowHideRegistrationLoader.Invoke("EMAILVERIFIED", true);
                    }
                    else if (res.ToString() == "2")
                    {
                        // "2" is the only other reply that shows a message; anything else leaves
                        // the form unchanged and silent.
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidOTP"));
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BindEmail-OnSendEmailOTP " + ex.Message);
            }
        }

        public async void OnVerifyEmailOTP()
        {
            try
            {
                ShowHideRegistrationLoader.Invoke("VERIFYEMAILOTP", true);
                // Verification needs IsSendEmailOTP from a send handler; otherwise only the
                // send-first message is shown.
                if (IsSendEmailOTP)
                {
                    // Username and address are validated again so that edits made after sending go
                    // through the same rules.
                    if (CheckRegisterEmailValidation())
                    {
                        // An empty OTP skips the request with no message and just hides the
                        // loader.
                        if(!string.IsNullOrEmpty(EmailOTP))
                        {
                            RegistrationOTP obj = new RegistrationOTP();
                            obj.SkinId = App.objMainUserViewModel.SkinID;
                            obj.UserEmailId = RegUserEmailId.Trim();
                            obj.UserOTP = EmailOTP.Trim();

                            var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("VerifyRegisterEmailOTP", obj));

                            // Any reply other than "1" is reported as an invalid OTP.
                            if (res.ToString() == "1")
                            {
                                // Only IsEmailVerify is set here; it is a separate property from
                                // IsEmailVerified and from the main user's flag.
                                IsEmailVerify = true;
                                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEmailVerified"));
                            }
                            else
                            {
                                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidOTP"));
                            }
                        }                                            
                    }
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSendEmailOTP"));
                }
                // Reached on every non-exception path, including the send-first branch.
                ShowHideRegistrationLoader.Invoke("VERIFYEMAILOTP", false);
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader.Invoke("VERIFYEMAILOTP", false);
                ModCommon.TraceLog("Error Register-OnVerifyEmailOTP " + ex.Message);
            }
        }

        /// <summary>
        /// Disables the send button and shows a loader while validating, then starts
        /// PermissionCheckerForReg.
        /// </summary>
        public void OnSendMobileOTP()
        {
            try
            {

                IsEnabledSendOTP = false;
                ShowHideRegistrationLoader.Invoke("SENDMOBILELOTP", true);
                // Order of checks: username, ISD code present and at most 4 characters, mobile
                // present, then 8 to 15 digits.
                if (IsValidRegisterMobileNumber())
                {
                    // PermissionCheckerForReg is async void and not awaited, so the hide and
                    // re-enable below run as soon as it reaches its first await, before the OTP
                    // request has completed.
                    PermissionCheckerForReg();
                }

                ShowHideRegistrationLoader.Invoke("SENDMOBILELOTP", false);
                IsEnabledSendOTP = true;
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader.Invoke("SENDMOBILELOTP", false);
                // The button is re-enabled on the exception path too, so a failure cannot leave it
                // disabled.
                IsEnabledSendOTP = true;
                ModCommon.TraceLog("Error Register-OnSendEmailOTP " + ex.Message);
            }
        }

        public async void OnVerifyMobileOTP()
        {
            try
            {
                // IsSendMobileOTP is set before the request by PermissionCheckerForReg and only on
                // success by PermissionCheckerForForgetPassword.
                if (IsSendMobileOTP)
                {
                    // The loader is only shown inside this branch, so the send-first message
                    // appears without it.
                    ShowHideRegistrationLoader.Invoke("VERIFYMOBILELOTP", true);
                    // An empty OTP skips the request silently; the number is re-checked with
                    // IsValidRegisterMobileNumber in case it was edited after sending.
                    if (IsValidRegisterMobileNumber() && !string.IsNullOrEmpty(UserMobileOPT))
                    {
                        RegistrationOTP obj = new RegistrationOTP();
                        obj.SkinId = App.objMainUserViewModel.SkinID;
                        // With ISDNum "91" and RegMobileNo "12345678" this sends "9112345678",
                        // while PermissionCheckerForReg sent "+9112345678" when requesting the
                        // OTP.
                        obj.UserMobileNumber = ISDNum + RegMobileNo.Trim();
                        obj.UserOTP = UserMobileOPT.Trim();

                        var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("VerifyRegisterMobileOTP", obj));

                        // Any reply other than "1" is reported as an invalid OTP.
                        if (res.ToString() == "1")
                        {
                            // Nothing in this class resets IsMobileVerify to false once set.
                            IsMobileVerify = true;
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgMobileNoVerified"));
                        }
                        else
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidOTP"));
                        }
                    }
                    ShowHideRegistrationLoader.Invoke("VERIFYMOBILELOTP", false);
                }
                else
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSendMobileOTPFirst"));
                }
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader.Invoke("VERIFYMOBILELOTP", false);
                ModCommon.TraceLog("Error Register-OnSendEmailOTP " + ex.Message);
            }
        }

        /// <summary>
        /// Checks a typed referral code with the server, reusing the REGISTERCLICK loader key.
        /// </summary>
        public async void OnVerifyReferId()
        {
            try
            {
                // RegReferralID starts as "", so nothing is sent until the user enters a code.
                if (!string.IsNullOrEmpty(RegReferralID))
                {
                    ShowHideRegistrationLoader.Invoke("REGISTERCLICK", true);
                    VerifyReferId obj = new VerifyReferId();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    obj.UserRefreId = RegReferralID.Trim();

                    var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("VerifyReferCode", obj));

                    // "0" clears the code and asks for a valid one; any other reply keeps the code
                    // as entered and shows nothing.
                    if (res.ToString() == "0")
                    {
                        RegReferralID = "";
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterValidRefid"));
                    }                    
                    ShowHideRegistrationLoader.Invoke("REGISTERCLICK", false);
                }
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader.Invoke("REGISTERCLICK", false);
                ModCommon.TraceLog("Error Register-OnVerifyReferId " + ex.Message);
            }
        }

        /// <summary>
        /// Validates the forget-password number and ISD code, then hands off to
        /// PermissionCheckerForForgetPassword, which owns the loader.
        /// </summary>
        public void OnForgetPasswordSendOTP()
        {
            try
            {
                if (CheckForgetPasswordEmailMobileValidation())
                {
                    // That call is async void and not awaited, so this method returns before the
                    // OTP request finishes and later errors are logged there rather than here.
                    PermissionCheckerForForgetPassword();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ForgetPassword-OnForgetPasswordSendOTP " + ex.Message);
            }
        }

        /// <summary>
        /// Requests a FORGETPASSWORD verification code for UserEmailId once CheckEmailValidation
        /// passes.
        /// </summary>
        public async void SendVerificationCodeToUser( bool SendMail)
        {
            try
            {
                if (CheckEmailValidation())
                {
                    var objForgetPassword = new VerificationCodeObj();
                    objForgetPassword.SkinId = App.objMainUserViewModel.SkinID;
                    objForgetPassword.Email = UserEmailId;
                    objForgetPassword.Type = "FORGETPASSWORD";
                    objForgetPassword.IsSendMail = SendMail;

                    // With SendMail true the long toast is shown before the request is sent, so it
                    // appears whatever the server replies; with false nothing is shown.
                    if(SendMail)
                    {
                        // Set while a mailed code is pending; OnCheckVerificationCode clears it
                        // once a code is accepted.
                        IsNotificationCodeClick = true;
                        CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgIfEmailExits"));
                    }                    
                    var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("PasswordForget", objForgetPassword));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Login-SendVerificationCodeToUser " + ex.Message);
            }
        }

        public async void OnCheckVerificationCode()
        {
            try
            {
                if (CheckEmailValidation())
                {
                    // A blank code stops here with its own message and no request.
                    if (string.IsNullOrWhiteSpace(UserVerificationCode))
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterVCode"));
                        return;
                    }

                    var obj = new CheckVerificationCodeValid();

                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    obj.VerficationCode = UserVerificationCode;
                    obj.EmailId = UserEmailId;
                    obj.Type = "FORGETPASSWORD";

                    // The reply is deserialised into ValidVerificationCode, whose flags hold "N"
                    // for a failed condition.
                    var res = JsonConvert.DeserializeObject<ValidVerificationCode>(await WebServiceCall.GetDataFromAPI("VerificationCodeCheck", obj));

                    // A null reply asks the user to request a code first.
                    if (res != null)
                    {
                        // With MainActive "N" the reasons are tested in the order expired, already
                        // used, invalid, and the first "N" picks the message; if none of them is
                        // "N", nothing is shown and the page stays put.
                        if (res.MainActive == "N")
                        {
                            //User is not authenticated.
                            if (res.ExpActive == "N")
                            {
                                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgExpireVCode"));
                                return;
                            }
                            else if (res.UseActive == "N")
                            {
                                CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgAlreadyUsedVCode"));
                                return;

                            }
                            else if(res.ValidActive == "N")
                            {
                                CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidVarificatonCode"));
                                return;
                            }
                        }
                        else
                        {
                            // Any MainActive other than "N" counts as accepted, clears the pending
                            // flag and opens the reset page through the callback.
                            IsNotificationCodeClick = false;
                            //Open Reset Password!
                            OpenResetPasswordPage();
                        }
                    }
                    else
                    {
                        CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgGetVarificatonCode"));              
                    }                    
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ForgetPassword-OnCheckVerificationCode " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the trimmed username to GetForgotPassword after IsValidForgotPassword passes.
        /// </summary>
        public async void OnUpdatePassword()
        {
            try
            {
                ShowHideRegistrationLoader.Invoke("SUBMITCLICK", true);
                if (IsValidForgotPassword())
                {
                    var obj = new ForgetPasswordChange();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    // The validator has already rejected null and empty values, so Trim has a
                    // string to work on.
                    obj.UserName = userNameForForgotPass.Trim();

                    var res =  JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("GetForgotPassword", obj));

                    // Only the text "EXIST" counts as success; any other reply shows the
                    // invalid-details message.
                    if (res.ToString() == "EXIST")
                    {
                        CustomToast.LongMessageBottom(App.translateExtension.TranslateTextValue("TMsgResetLinkSendToEmail"));
                        // Awaited before the loader is hidden, so the loader stays up until the
                        // modal page is popped.
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
                    }
                    else
                    {
                        CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidDetailsToResetPass"));
                    }
                    
                }
                ShowHideRegistrationLoader.Invoke("SUBMITCLICK", false);
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader.Invoke("SUBMITCLICK", false);
                ModCommon.TraceLog("Error ForgetPassword-OnUpdatePassword " + ex.Message);
            }
        }

        /// <summary>
        /// Validates UserNewPassword: non-blank, 6 to 12 characters, and only lowercase letters,
        /// digits and spaces. "abc123" passes, "abc12" fails on length, and "Abc123" fails on
        /// characters.
        /// </summary>
        public bool IsValidPassword()
        {
            bool IsValid = true;
            try
            {
                // Length is taken behind a null check so a null password leaves PassLen at 0
                // instead of throwing.
                int PassLen = 0;
                if (!string.IsNullOrEmpty(UserNewPassword))
                {
                    PassLen = UserNewPassword.Length;
                }
                Regex regexItemF = new Regex(@"^[0-9a-z ]+$");

                // A whitespace-only password stops here before the length test.
                if (string.IsNullOrWhiteSpace(UserNewPassword))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterNewPass"));
                    return IsValid;
                }
                else if (PassLen < 6 || PassLen > 12)
                {
                    IsValid = false;
                    CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgPassValidatinCharacters"));
                    return IsValid;
                }
                else if (!regexItemF.IsMatch(UserNewPassword))
                {
                    IsValid = false;
                    CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgPassValidatinLowerCase"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                // Every failed rule returns at once, so an exception can only happen while IsValid
                // is still true, and true is returned after logging.
                ModCommon.TraceLog("Error ForgetPassword-IsValidPassword " + ex.Message);
            }
            return IsValid;
        }

        /// <summary>
        /// Accepts IsEmailMobileNo when it is an email address or exactly ten digits; anything
        /// else, blank input included, shows the combined invalid-email-or-phone message and
        /// returns false.
        /// </summary>
        public bool IsValidEmailNumber()
        {
            bool IsValid = false;

            try
            {
                if (!string.IsNullOrEmpty(IsEmailMobileNo) && !string.IsNullOrWhiteSpace(IsEmailMobileNo))
                {
                    // Local part: runs of letters, digits and the listed symbols separated by
                    // single dots; domain: dot-separated labels that start and end with a letter
                    // or digit. \A and \Z anchor the whole string.
                    string Pattern = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";

                    Match NumericMatch = Regex.Match(IsEmailMobileNo, Pattern, RegexOptions.IgnoreCase);

                    if (NumericMatch.Success)
                    {
                        return true;
                    }
                    else
                    {
                        // number is valid test for mobile.
                        Match PhoneMatch = Regex.Match(IsEmailMobileNo, "^[0-9]{10}$");

                        // Phone fallback: "0123456789" passes, while "+0123456789" and "123456789"
                        // fail both tests.
                        if (PhoneMatch.Success)
                        {
                            return true;
                        }
                        else
                        {
                            IsValid = false;
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidEmailAndPhone"));
                            return IsValid;
                        }
                    }
                }
                else
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidEmailAndPhone"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message);
            }
            return IsValid;
        }

        /// <summary>
        /// Forget-password email check on UserEmailId; toasts go straight to CustomToast here,
        /// unlike CheckEmailValidationReg which uses SendMessage.
        /// </summary>
        public bool CheckEmailValidation()
        {
            bool IsValid = true;
            try
            {
                Regex regex = new Regex(@"^[\w-\.\+]{1,}\@([\da-zA-Z-]{1,}\.){1,}[\da-zA-Z-]{2,6}$");

                if (string.IsNullOrWhiteSpace(UserEmailId))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterValidEmail"));
                    return IsValid;
                }
                else if (!regex.IsMatch(UserEmailId))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidEmail"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message);
            }
            return IsValid;
        }

        /// <summary>
        /// Mobile check for GenerateOTPForReg: RegMobileNo must be 8 to 10 digits and ISDNum
        /// non-blank with at most 4 characters. Unlike OnSendMobileOTP it shows no loader and does
        /// not check the username.
        /// </summary>
        public void OnSendOTPReg()
        {
            try
            {
                if (IsValidMobileNumber())
                {
                    // Not awaited, so errors from the permission prompt or the request are logged
                    // inside that method.
                    PermissionCheckerForReg();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-OnSendOTP " + ex.Message);
            }
        }


        public bool IsValidForgotPassword()
        {
            bool IsValid = true;
            try
            {
                // Both conditions must hold, so only null or empty fails here; six spaces go on to
                // the length test and pass it.
                if (string.IsNullOrEmpty(userNameForForgotPass) && string.IsNullOrWhiteSpace(userNameForForgotPass))
                {
                    IsValid = false;
                    CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgEnterUsername"));
                    return IsValid;
                }
                else if(userNameForForgotPass.Length < 6 || userNameForForgotPass.Length > 12)
                {
                    IsValid = false;
                    CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgUserNameValidatin1"));
                    return IsValid;
                }
            }
            catch(Exception ex)
            {
                // An exception makes this validator return false, unlike IsValidPassword.
                IsValid = false;
                ModCommon.TraceLog("Error ForgetPassword-IsValidPassword " + ex.Message);
            }
            return IsValid;
        }

        /// <summary>
        /// Rebuilds RegCountryList from the server and returns it; on any error the list is
        /// returned as far as it was filled, possibly empty.
        /// </summary>
        public async Task<object> GetCountryList()
        {
            try
            {
                RegCountryList.Clear();
                // The request carries an empty payload string rather than a request object.
                var _listtemp = JsonConvert.DeserializeObject<List<CountryList>>(await WebServiceCall.GetDataFromAPI("GetCountry", ""));
                // A null parse result makes the foreach throw, which the catch turns into an empty
                // list.
                foreach (var objArray in _listtemp)
                {
                    // Each country becomes an ItemDataSource with the name as display text and the
                    // ID as value; only the entry with ID "135" starts selected.
                    RegCountryList.Add(new ItemDataSource { DisplayString = objArray.CountryName, Value = objArray.CountryID, IsSelected = (objArray.CountryID == "135") ? true : false });
                    if (objArray.CountryID == "135")
                    {
                        // If no entry has that ID, the previous RegSelCountryID and
                        // RegSelCountryName are kept.
                        RegSelCountryID = objArray.CountryID;
                        RegSelCountryName = objArray.CountryName;
                    }
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error NewTable-GetRummyPointsValueList " + Ex.Message);
            }
            return RegCountryList;
        }

        /// <summary>
        /// Checks the SMS permission and asks for it when not granted, but the answer does not gate
        /// anything: the OTP request is sent either way.
        /// </summary>
        public async void PermissionCheckerForReg()
        {
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Sms });
                    status = results[Plugin.Permissions.Abstractions.Permission.Sms];
                }
                // isEnableMobileNo is set to true at the start of every OTP request made here.
                isEnableMobileNo = true;
                RegistrationOTP obj = new RegistrationOTP();
                obj.SkinId = App.objMainUserViewModel.SkinID;
                // This number carries a leading plus: "+" + "91" + "12345678" gives "+9112345678".
                obj.UserMobileNumber = "+"+ ISDNum + RegMobileNo.Trim();
                obj.UserName = RegUserName;

                // Set before the request, so verification unlocks even when the server reports a
                // taken username ("2") or mobile ("3") or the call throws.
                IsSendMobileOTP = true;
                var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("GenerateOTPCall", obj));


                // Only "1" confirms the SMS; other codes apart from "2" and "3" show nothing.
                if (res.ToString() == "1")
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgOtpSendToMobileno"));
                }
                else if(res.ToString() == "2")
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgUserNameAlredyExits1"));
                }
                else if (res.ToString() == "3")
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgMobilenoAlreadyExits1"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-PermissionChecker " + ex.Message);
            }
        }

        /// <summary>
        /// Forget-password OTP send: shows the SENDEMAILMOBILEOTP loader and asks for SMS
        /// permission the same way, and hides the loader after the try/catch so both paths close
        /// it.
        /// </summary>
        public async void PermissionCheckerForForgetPassword()
        {
            try
            {
                ShowHideRegistrationLoader.Invoke("SENDEMAILMOBILEOTP", true);
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Sms });
                    status = results[Plugin.Permissions.Abstractions.Permission.Sms];
                }

                RegistrationOTP obj = new RegistrationOTP();
                obj.SkinId = App.objMainUserViewModel.SkinID;
                // Sent without a plus sign: "91" and "12345678" give "9112345678".
                obj.UserMobileNumber = ISDNum + ForgetPassMobileNo.Trim();

                var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("ForgetPasswordOTP", obj));


                if (res.ToString() == "1")
                {
                    // Here the sent flag is raised only when the server confirms with "1"; "2"
                    // reports an invalid number.
                    IsSendMobileOTP = true;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgOtpSendToMobileno"));
                }
                else if (res.ToString() == "2")
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidMobileNo2"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ForgetPassword-PermissionCheckerForForgetPassword " + ex.Message);
            }
            ShowHideRegistrationLoader.Invoke("SENDEMAILMOBILEOTP", false);
        }

        /// <summary>
        /// Full registration: validates with IsValidRegisterDetails, builds PlayerDetails from the
        /// form plus device source, IP and Description, and posts it to RegisterPlayer.
        /// </summary>
        public async void OnRegisterUser()
        {
            try
            {
                ShowHideRegistrationLoader.Invoke("REGISTERCLICK", true);
                if (IsValidRegisterDetails())
                {
                    var regObj = new PlayerDetails();
                    regObj.SkinId = App.objMainUserViewModel.SkinID;
                    regObj.UserName = RegUserName.Trim();
                    regObj.UserPassword = RegPassword.Trim();
                    // The mobile number goes without ISDNum and untrimmed; the validator has
                    // already required exactly ten digits starting with 6–9.
                    regObj.UserMobileNumber = RegMobileNo;
                    regObj.UserEmailId = RegUserEmailId;
                    regObj.Description = Description;
                    regObj.Source = ModCommon.CurrentDevice;
                    regObj.IP = ModCommon.MyIPAddress;
                    regObj.FirstName = RegFirstName;
                    regObj.LastName = RegLastName;
                    regObj.Referral = RegReferralID;
                    // The validator has checked that RegAlias is non-blank and at least 2
                    // characters, so ToUpper has a value to work on.
                    regObj.Alias = RegAlias.ToUpper();

                    var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("RegisterPlayer", regObj)); //RegiterPlayerApi call

                    // A null reply shows nothing; "5" reports an invalid promo code, "6" a taken
                    // alias, and any other unlisted reply the generic failure message.
                    if (res != null)
                    {
                        if (res.ToString() == "3") //try with e-mail
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEmailAlreadyExits"));
                        }
                        else if (res.ToString() == "1") //try with username
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgUserNameAlredyExits"));
                        }
                        else if (res.ToString() == "2") //s - Success
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgRegistrationSuccessfull"));
                            // Invoked directly; if it was left null, the exception is logged after
                            // the success toast has already appeared.
                            RegisterSuccess.Invoke();
                        }
                        else if (res.ToString() == "4") //device already reg
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgMobilenoAlreadyExits"));
                        }
                        else if(res.ToString() == "5")
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidPromoCode"));
                        }
                        else if(res.ToString() == "6")
                        {
                            CustomToast.ShortMessage("Alias already exits.");
                        }
                        else
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidRegisterUser"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ForgetPassword-OnUpdatePassword " + ex.Message);
            }
            finally
            {
                // The finally block hides the loader on every path, including failed validation
                // and exceptions.
                ShowHideRegistrationLoader.Invoke("REGISTERCLICK", false);
            }
        }

        /// <summary>
        /// Registration with only username and password, posted to RegisterPlayerIPhone after
        /// IsValidRegisterIPhoneDetails passes.
        /// </summary>
        public async void OnRegisterUserIPhone()
        {
            try
            {
                ShowHideRegistrationLoader.Invoke("REGISTERCLICK", true);
                if (IsValidRegisterIPhoneDetails())
                {
                    var regObj = new PlayerDetails();
                    regObj.SkinId = App.objMainUserViewModel.SkinID;
                    regObj.UserName = RegUserName.Trim();
                    regObj.UserPassword = RegPassword.Trim();

                    var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("RegisterPlayerIPhone", regObj)); //RegiterPlayerApi call

                    if (res != null)
                    {
                        // "1" means the username is taken and "2" success; any other non-null
                        // reply shows the generic failure message.
                        if (res.ToString() == "1") //try with username
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgUserNameAlredyExits"));
                        }
                        else if (res.ToString() == "2") //s - Success
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgRegistrationSuccessfull"));
                            RegisterSuccess.Invoke();
                        }                        
                        else
                        {
                            CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidRegisterUser"));
                        }
                    }
                }
                // Hidden in the normal path and again in the catch, since an exception skips this
                // line.
                ShowHideRegistrationLoader.Invoke("REGISTERCLICK", false);
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader.Invoke("REGISTERCLICK", false);
                ModCommon.TraceLog("Error RegisterIPhone-OnRegisterUserIPhone " + ex.Message);
            }
        }

        /// <summary>
        /// Checks RegMobileNo first (non-blank, 8 to 10 digits), then ISDNum (non-blank, at most 4
        /// characters). "1234567" fails, "1234567890" passes, and ISDNum "12345" fails.
        /// </summary>
        public bool IsValidMobileNumber()
        {
            bool IsValid = true;
            try
            {
                Regex regeRegMobileNo = new Regex(@"^[0-9]{8,10}$");
                if (string.IsNullOrWhiteSpace(RegMobileNo))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterValMobileno"));
                    return IsValid;
                }
                else if (!regeRegMobileNo.IsMatch(RegMobileNo))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidMobileNo"));
                    return IsValid;
                }
                else if (string.IsNullOrWhiteSpace(ISDNum))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterValidISDCode"));
                    return IsValid;
                }
                else if (ISDNum.Length > 4)
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidISDCode"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                // Any exception returns false without a log entry.
                IsValid = false;
            }
            return IsValid;
        }

        /// <summary>
        /// Registration checks in order: username, password, alias, mobile number, privacy policy.
        /// The first failure shows its message and returns false; an exception also returns false.
        /// </summary>
        public bool IsValidRegisterDetails()
        {
            bool IsValid = true;
            try
            {
                Regex regeRegUser = new Regex(@"^[a-zA-Z0-9_]+$");

                // Messages go through SendMessage so they are posted to the main thread; the
                // password-length message is the exception and uses a direct long toast.
                if (string.IsNullOrWhiteSpace(RegUserName))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgEnterUsername"));
                    return IsValid;
                }
                else if (RegUserName.Length < 4 || RegUserName.Length > 12)
                {
                    // Only the length is checked here, 4 to 12 characters; the characters
                    // themselves are not restricted.
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgUserNameValidatin1"));
                    return IsValid;
                }

                if (string.IsNullOrWhiteSpace(RegPassword))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgEnterPass"));
                    return IsValid;
                }
                else if (RegPassword.Length < 6 || RegPassword.Length > 12)
                {
                    // Password length must be 6 to 12; there is no character rule in this
                    // validator, unlike the iPhone variant.
                    IsValid = false;
                    CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgPassValidatinCharacters"));
                    return IsValid;
                }
                else if (string.IsNullOrWhiteSpace(RegAlias))
                {
                    IsValid = false;
                    SendMessage("Please enter valid alias.");
                    return IsValid;
                }
                else if (RegAlias.Length < 2)
                {
                    // A one-character alias is rejected; there is no upper bound.
                    IsValid = false;
                    SendMessage("Please enter valid alias.");
                    return IsValid;
                }
                else if (string.IsNullOrWhiteSpace(RegMobileNo))
                {
                    IsValid = false;
                    SendMessage("Please enter a valid 10-digit mobile number.");
                    return IsValid;
                }
                else if (!regeForMobileNo.IsMatch(RegMobileNo))
                {
                    // regeForMobileNo needs exactly ten digits starting with 6–9, stricter than
                    // the 8 to 10 digits that IsValidMobileNumber accepts.
                    IsValid = false;
                    SendMessage("Please enter a valid 10-digit mobile number");
                    return IsValid;
                }
                else if (!IsAcceptPrivacyPolicy)
                {
                    // Privacy acceptance is checked last, so form errors are reported before it.
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgReadPrivercyPolicy"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                IsValid = false;
                ModCommon.TraceLog("Error Register-IsValidRegisterDetails " + ex.Message);
            }
            return IsValid;
        }

        /// <summary>
        /// iPhone registration checks: username non-blank, only letters, digits and underscores,
        /// length 4 to 12; password non-blank, 6 to 12 characters, only lowercase letters, digits
        /// and spaces; privacy policy accepted. "user_01" with "abc123" passes, and "user-01" fails
        /// on characters.
        /// </summary>
        public bool IsValidRegisterIPhoneDetails()
        {
            bool IsValid = true;
            try
            {
                Regex regeRegUser = new Regex(@"^[a-zA-Z0-9_]+$");
                if (string.IsNullOrWhiteSpace(RegUserName))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgEnterUsername"));
                    return IsValid;
                }
                else if (!regeRegUser.IsMatch(RegUserName))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgNickNameVal2"));
                    return IsValid;
                }
                else if (RegUserName.Length < 4 || RegUserName.Length > 12)
                {
                    IsValid = false;
                    SendMessage("Username should be between 6-12 characters");
                    return IsValid;
                }

                // Same password character rule as IsValidPassword, so uppercase letters and
                // symbols are refused.
                Regex regexItemF = new Regex(@"^[0-9a-z ]+$");

                if (string.IsNullOrWhiteSpace(RegPassword))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgEnterPass"));
                    return IsValid;
                }
                else if (RegPassword.Length < 6 || RegPassword.Length > 12)
                {
                    IsValid = false;
                    CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgPassValidatinCharacters"));
                    return IsValid;
                }
                else if (!regexItemF.IsMatch(RegPassword))
                {
                    IsValid = false;
                    CustomToast.LongMessage(App.translateExtension.TranslateTextValue("TMsgPassValidatinLowerCase"));
                    return IsValid;
                }

                if (!IsAcceptPrivacyPolicy)
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgReadPrivercyPolicy"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                // Unlike IsValidRegisterDetails, an exception here is logged and true is returned.
                ModCommon.TraceLog("Error Register-IsValidRegisterIPhoneDetails " + ex.Message);
            }
            return IsValid;
        }

        /// <summary>
        /// Posts the toast to the main thread with Device.BeginInvokeOnMainThread, so validators
        /// can run inside continuations of async handlers.
        /// </summary>
        void SendMessage(string msg)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Runs later on the main thread, after the calling validator has already
                    // returned; a failure here is logged rather than passed back.
                    CustomToast.ShortMessage(msg);

                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error Register-SendMessage " + ex.Message);
                }
            });
        }

        /// <summary>
        /// Same email pattern as CheckEmailValidation, but applied to a passed-in value with
        /// messages through SendMessage: blank input asks for an email, a non-matching value
        /// reports it invalid.
        /// </summary>
        public bool CheckEmailValidationReg(string p_Email)
        {
            bool IsValid = true;
            try
            {
                Regex regex = new Regex(@"^[\w-\.\+]{1,}\@([\da-zA-Z-]{1,}\.){1,}[\da-zA-Z-]{2,6}$");

                if (string.IsNullOrWhiteSpace(p_Email))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgEnterValidEmail"));
                    return IsValid;
                }
                else if (!regex.IsMatch(p_Email))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgInvalidEmail"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message);
            }
            return IsValid;
        }


        /// <summary>
        /// Asks for SMS permission, then sends ISDNum plus the trimmed RegMobileNo to
        /// GenerateOTPCall and keeps the reply text in RecdTokenID.
        /// </summary>
        public async void VerifyMobileOTP1()
        {
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Sms);

                if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Sms });
                    status = results[Plugin.Permissions.Abstractions.Permission.Sms];
                }
                // The Granted and Denied branches send the same request; any other permission
                // status sends nothing and leaves the flags untouched.
                if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    isEnableMobileNo = true;
                    RegistrationOTP obj = new RegistrationOTP();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    obj.UserMobileNumber = ISDNum + RegMobileNo.Trim();

                    // Set before the request, as in PermissionCheckerForReg.
                    IsSendMobileOTP = true;
                    var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("GenerateOTPCall", obj));


                    if (res != null)
                    {
                        RecdTokenID = res.ToString();
                    }
                    else
                    {
                        // res is null on this branch, so nothing is appended after the label.
                        SendMessage("Invalid status: " + res?.ToString());
                    }
                }
                else if (status == Plugin.Permissions.Abstractions.PermissionStatus.Denied)
                {
                    isEnableMobileNo = true;
                    RegistrationOTP obj = new RegistrationOTP();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    obj.UserMobileNumber = ISDNum + RegMobileNo.Trim();

                    IsSendMobileOTP = true;
                    var res = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("GenerateOTPCall", obj));

                    if (res != null)
                    {
                        RecdTokenID = res.ToString();
                    }
                    else
                    {
                        SendMessage("Invalid status");
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-PermissionChecker " + ex.Message);
            }
        }

        #endregion Register Events

        #region Validation
        /// <summary>
        /// Registration email check: RegUserName must be non-blank before the address is looked at,
        /// then RegUserEmailId must be non-blank and match the pattern.
        /// </summary>
        public bool CheckRegisterEmailValidation()
        {
            bool IsValid = true;
            try
            {
                Regex regex = new Regex(@"^[\w-\.]{1,}\@([\da-zA-Z-]{1,}\.){1,}[\da-zA-Z-]{2,6}$");

                if (string.IsNullOrWhiteSpace(RegUserName))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgEnterUsername"));
                    return IsValid;
                }
                else if (string.IsNullOrWhiteSpace(RegUserEmailId))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgEnterValidEmail"));
                    return IsValid;
                }
                else if (!regex.IsMatch(this.RegUserEmailId))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgInvalidEmail"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message);
            }
            return IsValid;
        }

        /// <summary>
        /// Same address rule as CheckRegisterEmailValidation without the username test, used for
        /// binding an address to a signed-in account.
        /// </summary>
        public bool CheckBindEmailValidation()
        {
            bool IsValid = true;
            try
            {
                Regex regex = new Regex(@"^[\w-\.]{1,}\@([\da-zA-Z-]{1,}\.){1,}[\da-zA-Z-]{2,6}$");

                if (string.IsNullOrWhiteSpace(RegUserEmailId))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgEnterValidEmail"));
                    return IsValid;
                }
                else if (!regex.IsMatch(this.RegUserEmailId))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgInvalidEmail"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message);
            }
            return IsValid;
        }

        /// <summary>
        /// Guards OnVerifyAndBindMail: an OTP must have been requested and EmailOTP must be
        /// non-empty; a whitespace-only OTP passes. Messages go straight to CustomToast.
        /// </summary>
        public bool CheckVerifyOTPAndBindEmail()
        {
            bool IsValid = true;

            try
            {
                if (!this.IsSendEmailOTP)
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgSendEmailOTP"));
                    IsValid = false;
                }
                else if (string.IsNullOrEmpty(EmailOTP))
                {
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterOtpFirst"));
                    IsValid = false;
                }
            }
            catch (Exception ex)
            {
                // Neither failed rule returns early, but an exception can only happen before
                // IsValid changes, so true is returned after logging.
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message);
            }
            return IsValid;
        }

        /// <summary>
        /// Validation for OnSendMobileOTP and OnVerifyMobileOTP: username, ISD code, then mobile
        /// number.
        /// </summary>
        public bool IsValidRegisterMobileNumber()
        {
            bool IsValid = true;
            try
            {
                // 8 to 15 digits, wider than the 8 to 10 used by IsValidMobileNumber and the
                // forget-password check, so "123456789012" passes only here.
                Regex regeRegMobileNo = new Regex(@"^[0-9]{8,15}$");
                if (string.IsNullOrWhiteSpace(RegUserName))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgEnterUsername"));
                    return IsValid;
                }
                else if (string.IsNullOrWhiteSpace(ISDNum))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterValidISDCode"));
                    return IsValid;
                }
                else if (ISDNum.Length > 4)
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidISDCode"));
                    return IsValid;
                }
                else if (string.IsNullOrWhiteSpace(RegMobileNo))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgEnterValMobileno"));
                    return IsValid;
                }
                else if (!regeRegMobileNo.IsMatch(RegMobileNo))
                {
                    IsValid = false;
                    SendMessage(App.translateExtension.TranslateTextValue("TMsgInvalidMobileNo"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                // Any exception returns false without logging.
                IsValid = false;
            }
            return IsValid;
        }

        /// <summary>
        /// Forget-password number check on ForgetPassMobileNo: 8 to 10 digits first, then ISDNum
        /// non-blank and at most 4 characters.
        /// </summary>
        public bool CheckForgetPasswordEmailMobileValidation()
        {
            bool IsValid = true;
            try
            {
                
                Regex regeRegMobileNo = new Regex(@"^[0-9]{8,10}$");
                if (string.IsNullOrWhiteSpace(ForgetPassMobileNo))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterValMobileno"));
                    return IsValid;
                }
                else if (!regeRegMobileNo.IsMatch(ForgetPassMobileNo))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidMobileNo"));
                    return IsValid;
                }
                else if (string.IsNullOrWhiteSpace(ISDNum))
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgEnterValidISDCode"));
                    return IsValid;
                }
                else if (ISDNum.Length > 4)
                {
                    IsValid = false;
                    CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgInvalidISDCode"));
                    return IsValid;
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and leaves IsValid true.
                ModCommon.TraceLog("Error ForgetPassword-CheckForgetPasswordEmailMobileValidation " + ex.Message);
            }
            return IsValid;
        }

        #endregion Validation


        #region Properties
        /// <summary>
        /// Email for the forget-password flow, read by CheckEmailValidation,
        /// SendVerificationCodeToUser and OnCheckVerificationCode; its backing field Useremailid is
        /// declared at the end of the class.
        /// </summary>
        public string UserEmailId
        {
            get
            {
                return Useremailid;
            }
            set
            {
                SetProperty(ref Useremailid, value, nameof(UserEmailId));
            }
        }
        /// <summary>
        /// Plain auto-property with no change notification; IsValidPassword reads it.
        /// </summary>
        public string UserNewPassword { get; set; }

        /// <summary>
        /// Code typed for the forget-password check and sent untrimmed; its backing field
        /// Userverificationcode sits at the end of the class.
        /// </summary>
        public string UserVerificationCode
        {
            get
            {
                return Userverificationcode;
            }
            set
            {
                SetProperty(ref Userverificationcode, value, nameof(UserVerificationCode));
            }
        }

        /// <summary>
        /// Plain auto-property, so views are not notified when SendVerificationCodeToUser or
        /// OnCheckVerificationCode change it.
        /// </summary>
        public bool IsNotificationCodeClick { get; set; }


        /// <summary>
        /// Sent untrimmed with the email and mobile OTP requests, and trimmed only for the two
        /// registration calls.
        /// </summary>
        private string _RegUserName;
        public string RegUserName
        {
            get
            {
                return _RegUserName;
            }
            set
            {
                SetProperty(ref _RegUserName, value, "RegUserName");
            }
        }

        public string _RegFirstName;
        public string RegFirstName
        {
            get
            {
                return _RegFirstName;
            }
            set
            {
                SetProperty(ref _RegFirstName, value, "RegFirstName");
            }
        }

        public string _RegLastName;
        public string RegLastName
        {
            get
            {
                return _RegLastName;
            }
            set
            {
                SetProperty(ref _RegLastName, value, "RegLastName");
            }
        }

        /// <summary>
        /// Validated untrimmed but sent trimmed: " abc123" is 7 characters, passes the length rule
        /// and is sent as "abc123".
        /// </summary>
        public string _RegPassword;
        public string RegPassword
        {
            get
            {
                return _RegPassword;
            }
            set
            {
                SetProperty(ref _RegPassword, value, "RegPassword");
            }
        }

        /// <summary>
        /// Set by GetCountryList from the entry with CountryID "135", together with
        /// RegSelCountryName.
        /// </summary>
        public string _RegSelCountryID;
        public string RegSelCountryID
        {
            get
            {
                return _RegSelCountryID;
            }
            set
            {
                SetProperty(ref _RegSelCountryID, value, "RegSelCountryID");
            }
        }

        public string _RegSelCountryName;
        public string RegSelCountryName
        {
            get
            {
                return _RegSelCountryName;
            }
            set
            {
                SetProperty(ref _RegSelCountryName, value, "RegSelCountryName");
            }
        }

        /// <summary>
        /// Starts as "" so OnVerifyReferId sends nothing until a code is typed, and registration
        /// sends "" rather than null.
        /// </summary>
        public string _RegReferralID = "";
        public string RegReferralID
        {
            get
            {
                return _RegReferralID;
            }
            set
            {
                SetProperty(ref _RegReferralID, value, "RegReferralID");
            }
        }


        public string _RegDocumentID;
        public string RegDocumentID
        {
            get
            {
                return _RegDocumentID;
            }
            set
            {
                SetProperty(ref _RegDocumentID, value, "RegDocumentID");
            }
        }

        /// <summary>
        /// Sent upper-cased with the full registration; it must be at least 2 characters.
        /// </summary>
        public string _RegAlias;
        public string RegAlias
        {
            get
            {
                return _RegAlias;
            }
            set
            {
                SetProperty(ref _RegAlias, value, "RegAlias");
            }
        }

        /// <summary>
        /// Registration mobile number without the dialling code; ISDNum is joined to it only when
        /// OTP requests are built.
        /// </summary>
        public string _RegMobileNo;
        public string RegMobileNo
        {
            get
            {
                return _RegMobileNo;
            }
            set
            {
                SetProperty(ref _RegMobileNo, value, "RegMobileNo");
            }
        }

        /// <summary>
        /// Plain auto-property, so code changes raise no notification; every check limits it to at
        /// most 4 characters.
        /// </summary>
        public string ISDNum { get; set; }

        /// <summary>
        /// Holds the reply text of the OTP request made by VerifyMobileOTP1.
        /// </summary>
        public string RecdTokenID { get; set; }
        public bool IsMobileVerified { get; set; }
        public bool IsEmailVerified { get; set; }
        /// <summary>
        /// Backing field of RecdOTP.
        /// </summary>
        public string RecdOTPRef;
        public string RecdOTP
        {
            get
            {
                return RecdOTPRef;
            }
            set
            {
                SetProperty(ref RecdOTPRef, value, "RecdOTP");
            }
        }
        /// <summary>
        /// Shared by registration and email binding; cleared after a successful bind or when the
        /// bind request returns "3".
        /// </summary>
        public string regemailid;
        public string RegUserEmailId
        {
            get
            {
                return regemailid;
            }
            set
            {
                SetProperty(ref regemailid, value, "RegUserEmailId");
            }
        }

        /// <summary>
        /// Email OTP typed by the user; cleared after a successful bind.
        /// </summary>
        public string _EmailOTP;
        public string EmailOTP
        {
            get
            {
                return _EmailOTP;
            }
            set
            {
                SetProperty(ref _EmailOTP, value, "EmailOTP");
            }
        }

        public string _PromoCode;
        public string PromoCode
        {
            get
            {
                return _PromoCode;
            }
            set
            {
                SetProperty(ref _PromoCode, value, "PromoCode");
            }
        }

        public string _RefreID;
        public string RefreID
        {
            get
            {
                return _RefreID;
            }
            set
            {
                SetProperty(ref _RefreID, value, "RefreID");
            }
        }

        /// <summary>
        /// Set once in the constructor from the device type and sent with the full registration.
        /// </summary>
        public string _Description;
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                SetProperty(ref _Description, value, "Description");
            }
        }

        /// <summary>
        /// Backing field of isEnableMobileNo; PermissionCheckerForReg and VerifyMobileOTP1 set it
        /// to true when they start a mobile OTP request.
        /// </summary>
        public bool isOTPBoxDisabled;
        public bool isEnableMobileNo
        {
            get { return isOTPBoxDisabled; }
            set { SetProperty(ref isOTPBoxDisabled, value, nameof(isEnableMobileNo)); }
        }

        /// <summary>
        /// Starts true; OnSendMobileOTP clears it while validating and sets it again on both the
        /// normal and the exception path.
        /// </summary>
        bool _isEnabledSendOTP = true;
        public bool IsEnabledSendOTP
        {
            get { return _isEnabledSendOTP; }
            set { SetProperty(ref _isEnabledSendOTP, value, nameof(IsEnabledSendOTP)); }
        }

        /// <summary>
        /// Email-or-phone input checked by IsValidEmailNumber.
        /// </summary>
        public string isEmailMobileNo;
        public string IsEmailMobileNo
        {
            get { return isEmailMobileNo; }
            set { SetProperty(ref isEmailMobileNo, value, nameof(IsEmailMobileNo)); }
        }

        public string isNewpass;
        public string IsNewpass
        {
            get { return isNewpass; }
            set { SetProperty(ref isNewpass, value, nameof(IsNewpass)); }
        }

        public string isReConfirmNewpass;
        public string IsReConfirmNewpass
        {
            get { return isReConfirmNewpass; }
            set { SetProperty(ref isReConfirmNewpass, value, nameof(IsReConfirmNewpass)); }
        }

        public string isOldpass;
        public string IsOldpass
        {
            get { return isOldpass; }
            set { SetProperty(ref isOldpass, value, nameof(IsOldpass)); }
        }

        /// <summary>
        /// IsValidForgotPassword and OnUpdatePassword read this field directly rather than the
        /// property.
        /// </summary>
        public string userNameForForgotPass;
        public string UserNameForForgotPass
        {
            get { return userNameForForgotPass; }
            set { SetProperty(ref userNameForForgotPass, value, nameof(UserNameForForgotPass)); }
        }

        /// <summary>
        /// Set to true only when VerifyRegisterMobileOTP replies "1".
        /// </summary>
        public bool _IsMobileVerify;
        public bool IsMobileVerify
        {
            get
            {
                return _IsMobileVerify;
            }
            set
            {
                SetProperty(ref _IsMobileVerify, value, nameof(IsMobileVerify));
            }
        }
        /// <summary>
        /// Set to true only when VerifyRegisterEmailOTP replies "1".
        /// </summary>
        public bool _IsEmailVerify;
        public bool IsEmailVerify
        {
            get
            {
                return _IsEmailVerify;
            }
            set
            {
                SetProperty(ref _IsEmailVerify, value, nameof(IsEmailVerify));
            }
        }

        /// <summary>
        /// Both registration validators refuse to go ahead while this is false.
        /// </summary>
        public bool _IsAcceptPrivacyPolicy;
        public bool IsAcceptPrivacyPolicy
        {
            get
            {
                return _IsAcceptPrivacyPolicy;
            }
            set
            {
                SetProperty(ref _IsAcceptPrivacyPolicy, value, nameof(IsAcceptPrivacyPolicy));
            }
        }

        /// <summary>
        /// Gate for OnVerifyMobileOTP; raised by the send handlers as described there.
        /// </summary>
        public bool _IsSendMobileOTP;
        public bool IsSendMobileOTP
        {
            get
            {
                return _IsSendMobileOTP;
            }
            set
            {
                SetProperty(ref _IsSendMobileOTP, value, nameof(IsSendMobileOTP));
            }
        }

        /// <summary>
        /// Raised before each email OTP request and cleared after a successful bind or a bind reply
        /// of "3"; it gates OnVerifyEmailOTP and CheckVerifyOTPAndBindEmail.
        /// </summary>
        public bool _IsSendEmailOTP;
        public bool IsSendEmailOTP
        {
            get
            {
                return _IsSendEmailOTP;
            }
            set
            {
                SetProperty(ref _IsSendEmailOTP, value, nameof(IsSendEmailOTP));
            }
        }

        /// <summary>
        /// OTP typed for mobile verification; it is trimmed before sending and must be non-empty.
        /// </summary>
        public string _UserMobileOPT;
        public string UserMobileOPT
        {
            get
            {
                return _UserMobileOPT;
            }
            set
            {
                SetProperty(ref _UserMobileOPT, value, nameof(UserMobileOPT));
            }
        }

        /// <summary>
        /// Validated by CheckForgetPasswordEmailMobileValidation and sent with ISDNum in front of
        /// it, with no plus sign.
        /// </summary>
        public string _ForgetPassMobileNo;
        public string ForgetPassMobileNo
        {
            get
            {
                return _ForgetPassMobileNo;
            }
            set
            {
                SetProperty(ref _ForgetPassMobileNo, value, nameof(ForgetPassMobileNo));
            }
        }

        public string _ForgetPassEmailId;
        public string ForgetPassEmailId
        {
            get
            {
                return _ForgetPassEmailId;
            }
            set
            {
                SetProperty(ref _ForgetPassEmailId, value, nameof(ForgetPassEmailId));
            }
        }

        public string _UserForgetPasswordOPT;
        public string UserForgetPasswordOPT
        {
            get
            {
                return _UserForgetPasswordOPT;
            }
            set
            {
                SetProperty(ref _UserForgetPasswordOPT, value, nameof(UserForgetPasswordOPT));
            }
        }

        /// <summary>
        /// Set to false after a successful bind in OnVerifyAndBindMail.
        /// </summary>
        public bool _IsEmailNotbind;
        public bool IsEmailNotbind
        {
            get
            {
                return _IsEmailNotbind;
            }
            set
            {
                SetProperty(ref _IsEmailNotbind, value, "IsEmailNotbind");
            }
        }

        
        public FormattedString RegIsAcctExistLbl { get; set; }

        /// <summary>
        /// Commands are assigned once in the constructor; the protected setter limits reassignment
        /// to this class and its subclasses.
        /// </summary>
        public ICommand OnCheckValidationCode
        {
            get;
            protected set;
        }

        public ICommand UpdateForgetPassword
        {
            get;
            protected set;
        }

        public ICommand RegisterUser
        {
            get;
            protected set;
        }

        public ICommand RegisterUserIPhone
        {
            get;
            protected set;
        }

        public ICommand GenerateOTPForReg
        {
            get;
            protected set;
        }

        public ICommand ForgetPasswordSendOTP
        {
            get;
            protected set;
        }

        public ICommand SendEmailOTP
        {
            get;
            protected set;
        }

        public ICommand SendEmailOTPEmailBinding
        {
            get;
            protected set;
        }

        public ICommand VerifyEmailOTP
        {
            get;
            protected set;
        }

        public ICommand SendMobileOTP
        {
            get;
            protected set;
        }

        public ICommand VerifyMobileOTP
        {
            get;
            protected set;
        }

        /// <summary>
        /// Backing fields for UserEmailId and UserVerificationCode; they start null, so the blank
        /// checks fail until the user types.
        /// </summary>
        public string Useremailid = null;
        public string Userverificationcode = null;

        #endregion Properties

    }
}
