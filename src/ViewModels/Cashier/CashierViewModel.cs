/*
 * Backs the cashier screens: deposit, withdrawal, saved bank accounts, KYC document upload, VIP
 * point redemption, transaction history and email change. Each public async method builds an
 * anonymous payload from bindable properties plus the skin and user ids on
 * App.objMainUserViewModel. Every server request goes through CallWebMethod, which raises
 * IsShowLoadrPage for the span of the call. JSON replies are deserialised back into properties the
 * view binds to. Outcomes reach the user through ShowMessage, which translates a key, stores it in
 * WithdrawMsg and shows a toast. Exceptions are caught in each method and written to the trace log
 * rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Views.Menu;
using BraroDex.WebCall;

namespace BraroDex.ViewModels.Cashier
{
    /// <summary>
    /// All state lives in bindable properties that raise change notification through SetProperty.
    /// The web-call methods read them to build payloads and write replies back into them, so a view
    /// sets inputs, awaits a method, then reads the results.
    /// </summary>
    public class CashierViewModel : ChangePropertyClass
    {
        #region" PROPERTIES "
        private string _TabTitle;
        public string TabTitle { get { return _TabTitle; } set { SetProperty(ref _TabTitle, value); } }
        private bool _IsEnablePage = true;
        public bool IsEnablePage { get { return _IsEnablePage; } set { SetProperty(ref _IsEnablePage, value); } }
        /// <summary>
        /// Raised by CallWebMethod when a request starts and lowered in its finally block, whether
        /// the request returns or throws.
        /// </summary>
        private bool _IsShowLoadrPage;
        public bool IsShowLoadrPage { get { return _IsShowLoadrPage; } set { SetProperty(ref _IsShowLoadrPage, value); } }
        /// <summary>
        /// Set to true by ShowMessage together with WithdrawMsg; no method in this class sets it
        /// back to false.
        /// </summary>
        private bool _IsShowWithdrawMsg;
        public bool IsShowWithdrawMsg { get { return _IsShowWithdrawMsg; } set { SetProperty(ref _IsShowWithdrawMsg, value); } }
        private string _WithdrawMsg;
        public string WithdrawMsg { get { return _WithdrawMsg; } set { SetProperty(ref _WithdrawMsg, value); } }
        /// <summary>
        /// Cleared by GetDepositAmount while its request is in flight and set back to true on both
        /// the success and the exception path, so a bound control can stay disabled during a
        /// deposit.
        /// </summary>
        private bool _IsAllowDeposit = true;
        public bool IsAllowDeposit { get { return _IsAllowDeposit; } set { SetProperty(ref _IsAllowDeposit, value); } }
        /// <summary>
        /// Same pattern for SendWithdrawRequest: false during the request, restored to true after
        /// the reply or in the catch block.
        /// </summary>
        private bool _IsAllowWithdraw = true;
        public bool IsAllowWithdraw { get { return _IsAllowWithdraw; } set { SetProperty(ref _IsAllowWithdraw, value); } }
        private bool _IsEnabledWithdrawtextbox = true;
        public bool IsEnabledWithdrawtextbox { get { return _IsEnabledWithdrawtextbox; } set { SetProperty(ref _IsEnabledWithdrawtextbox, value); } }
        /// <summary>
        /// True only when the last GetPendingWithdrawRequests reply held a non-empty pending list.
        /// </summary>
        private bool _IsPendingReqTransExists;
        public bool IsPendingReqTransExists { get { return _IsPendingReqTransExists; } set { SetProperty(ref _IsPendingReqTransExists, value); } }
        private PlayerPendingTransactions _ObjPendingWithdrawTrans;
        public PlayerPendingTransactions ObjPendingWithdrawTrans { get { return _ObjPendingWithdrawTrans; } set { SetProperty(ref _ObjPendingWithdrawTrans, value); } }
        /// <summary>
        /// Upper limit for the withdraw amount checked in GetCashOutAmount; no method here assigns
        /// it.
        /// </summary>
        private double _AvailableCredit;
        public double AvailableCredit { get { return _AvailableCredit; } set { SetProperty(ref _AvailableCredit, value); } }
        /// <summary>
        /// Raw text from the view; GetDepositAmount parses it with double.TryParse under the
        /// current culture and rejects anything not above zero.
        /// </summary>
        private string _DepositAmount;
        public string DepositAmount { get { return _DepositAmount; } set { SetProperty(ref _DepositAmount, value); } }
        private string _DepositPromocode;
        public string DepositPromocode { get { return _DepositPromocode; } set { SetProperty(ref _DepositPromocode, value); } }
        /// <summary>
        /// Gateway name sent with every deposit request; it keeps this default unless the view
        /// assigns another.
        /// </summary>
        private string _PaymentGatewayType = "PayUMoney";
        public string PaymentGatewayType { get { return _PaymentGatewayType; } set { SetProperty(ref _PaymentGatewayType, value); } }
        private string _WithdrawAmount;
        public string WithdrawAmount { get { return _WithdrawAmount; } set { SetProperty(ref _WithdrawAmount, value); } }
        private string _Password;
        public string Password { get { return _Password; } set { SetProperty(ref _Password, value); } }
        /// <summary>
        /// Starts as placeholder text; whatever it holds is sent as BankName by
        /// SendWithdrawRequest.
        /// </summary>
        private string _SavedBankName = "Select Bank";
        public string SavedBankName { get { return _SavedBankName; } set { SetProperty(ref _SavedBankName, value); } }
        private string _SavedAccountNumber = "***************";
        public string SavedAccountNumber { get { return _SavedAccountNumber; } set { SetProperty(ref _SavedAccountNumber, value); } }
        /// <summary>
        /// Account number sent by SendWithdrawRequest only when BankAccountNumber is null, empty or
        /// whitespace.
        /// </summary>
        private string _WithdrawAcctNo;
        public string WithdrawAcctNo { get { return _WithdrawAcctNo; } set { SetProperty(ref _WithdrawAcctNo, value); } }
        private string _WithdrawIFSCCode;
        public string WithdrawIFSCCode { get { return _WithdrawIFSCCode; } set { SetProperty(ref _WithdrawIFSCCode, value); } }
        private string _BankAccountNumber;
        public string BankAccountNumber { get { return _BankAccountNumber; } set { SetProperty(ref _BankAccountNumber, value); } }
        private string _BankAccountName;
        public string BankAccountName { get { return _BankAccountName; } set { SetProperty(ref _BankAccountName, value); } }
        private AllBanks _SelectedBank;
        public AllBanks SelectedBank { get { return _SelectedBank; } set { SetProperty(ref _SelectedBank, value); } }
        private string _SelectedBankName;
        public string SelectedBankName { get { return _SelectedBankName; } set { SetProperty(ref _SelectedBankName, value); } }
        private int _BankIndex;
        public int BankIndex { get { return _BankIndex; } set { SetProperty(ref _BankIndex, value); } }
        private string _BankName;
        public string BankName { get { return _BankName; } set { SetProperty(ref _BankName, value); } }
        private string _AccountName;
        public string AccountName { get { return _AccountName; } set { SetProperty(ref _AccountName, value); } }
        private string _AccountNumber;
        public string AccountNumber { get { return _AccountNumber; } set { SetProperty(ref _AccountNumber, value); } }
        private string _IFSCCode;
        public string IFSCCode { get { return _IFSCCode; } set { SetProperty(ref _IFSCCode, value); } }
        private string _BranchName;
        public string BranchName { get { return _BranchName; } set { SetProperty(ref _BranchName, value); } }
        private string _UserCity;
        public string UserCity { get { return _UserCity; } set { SetProperty(ref _UserCity, value); } }
        private string _AccountType;
        public string AccountType { get { return _AccountType; } set { SetProperty(ref _AccountType, value); } }
        private string _ShowBankAddress;
        public string ShowBankAddress { get { return _ShowBankAddress; } set { SetProperty(ref _ShowBankAddress, value); } }
        private string _AddBankSelBankName;
        public string AddBankSelBankName { get { return _AddBankSelBankName; } set { SetProperty(ref _AddBankSelBankName, value); } }
        /// <summary>
        /// AddBankSelBankID must be non-blank for GetBankDetailsSave to send anything, while
        /// AddBankSelBankName goes along unchecked.
        /// </summary>
        private string _AddBankSelBankID;
        public string AddBankSelBankID { get { return _AddBankSelBankID; } set { SetProperty(ref _AddBankSelBankID, value); } }
        /// <summary>
        /// The string converts implicitly to a file-based ImageSource, so the bank document preview
        /// starts on that bundled image.
        /// </summary>
        private ImageSource _BankDocImg = "AddFiles.png";
        public ImageSource BankDocImg { get { return _BankDocImg; } set { SetProperty(ref _BankDocImg, value); } }
        private string _BankDocPathName;
        public string BankDocPathName { get { return _BankDocPathName; } set { SetProperty(ref _BankDocPathName, value); } }
        /// <summary>
        /// Filled by GetAllBanksList; a reply that deserialises to null becomes an empty list, so
        /// after a successful call bindings see a list, not null.
        /// </summary>
        private List<ItemDataSource> _AllBanksList;
        public List<ItemDataSource> AllBanksList { get { return _AllBanksList; } set { SetProperty(ref _AllBanksList, value); } }
        /// <summary>
        /// Filled from the same reply as SavedBankDetailList in GetSavedBanksList, read into a
        /// different element type.
        /// </summary>
        private ObservableCollection<AllBanks> _WithdrawSavedBankList;
        public ObservableCollection<AllBanks> WithdrawSavedBankList { get { return _WithdrawSavedBankList; } set { SetProperty(ref _WithdrawSavedBankList, value); } }
        private string _OldEmailId;
        public string OldEmailId { get { return _OldEmailId; } set { SetProperty(ref _OldEmailId, value); } }
        private string _NewEmailId;
        public string NewEmailId { get { return _NewEmailId; } set { SetProperty(ref _NewEmailId, value); } }
        /// <summary>
        /// Server reply text from GetKYCStatus; a null reply is stored as an empty string.
        /// </summary>
        private string _KYCStatus;
        public string KYCStatus { get { return _KYCStatus; } set { SetProperty(ref _KYCStatus, value); } }
        private string _KYCNote;
        public string KYCNote { get { return _KYCNote; } set { SetProperty(ref _KYCNote, value); } }
        /// <summary>
        /// Passed through unchanged in the KYC payload; this class never inspects it.
        /// </summary>
        private string _OperationType;
        public string OperationType { get { return _OperationType; } set { SetProperty(ref _OperationType, value); } }
        /// <summary>
        /// PANCardNumber and AdharCardNumber take precedence over PanNumber and AdhaarNumber in
        /// SaveKycDocument. The fallback uses ??, so only null falls through and an empty string
        /// still wins.
        /// </summary>
        private string _PANCardNumber;
        public string PANCardNumber { get { return _PANCardNumber; } set { SetProperty(ref _PANCardNumber, value); } }
        private string _AdharCardNumber;
        public string AdharCardNumber { get { return _AdharCardNumber; } set { SetProperty(ref _AdharCardNumber, value); } }
        private string _PanNumber;
        public string PanNumber { get { return _PanNumber; } set { SetProperty(ref _PanNumber, value); } }
        private string _AdhaarNumber;
        public string AdhaarNumber { get { return _AdhaarNumber; } set { SetProperty(ref _AdhaarNumber, value); } }
        private string _FirstName;
        public string FirstName { get { return _FirstName; } set { SetProperty(ref _FirstName, value); } }
        private string _LastName;
        public string LastName { get { return _LastName; } set { SetProperty(ref _LastName, value); } }
        /// <summary>
        /// PlayerFirstName and PlayerLastName override FirstName and LastName in the KYC payload by
        /// the same null-only rule.
        /// </summary>
        private string _PlayerFirstName;
        public string PlayerFirstName { get { return _PlayerFirstName; } set { SetProperty(ref _PlayerFirstName, value); } }
        private string _PlayerLastName;
        public string PlayerLastName { get { return _PlayerLastName; } set { SetProperty(ref _PlayerLastName, value); } }
        /// <summary>
        /// A KYC document path is used only when it is non-blank and the file exists; otherwise
        /// SaveKycDocument falls back to ImageArray or ImageArray1.
        /// </summary>
        private string _Doc1Path;
        public string Doc1Path { get { return _Doc1Path; } set { SetProperty(ref _Doc1Path, value); } }
        private string _Doc2Path;
        public string Doc2Path { get { return _Doc2Path; } set { SetProperty(ref _Doc2Path, value); } }
        private string _RedeemPointsStructure;
        public string RedeemPointsStructure { get { return _RedeemPointsStructure; } set { SetProperty(ref _RedeemPointsStructure, value); } }
        /// <summary>
        /// Written by GetDepositAmount from the gateway OrderId and by GetRefrenceId, so whichever
        /// finishes last decides the value.
        /// </summary>
        private string _RefrenceId;
        public string RefrenceId { get { return _RefrenceId; } set { SetProperty(ref _RefrenceId, value); } }
        private List<TransactionHistory> _TransactionHistoryList;
        public List<TransactionHistory> TransactionHistoryList { get { return _TransactionHistoryList; } set { SetProperty(ref _TransactionHistoryList, value); } }
        /// <summary>
        /// Nulled at the start of each deposit so details from an earlier deposit are not shown; it
        /// stays null if the reply deserialises to null.
        /// </summary>
        private PayGatewayDetails _ObjPayGatewayDetails;
        public PayGatewayDetails ObjPayGatewayDetails { get { return _ObjPayGatewayDetails; } set { SetProperty(ref _ObjPayGatewayDetails, value); } }
        /// <summary>
        /// Nulled at the start of GetCashOutAmount, so a rejected amount also clears conditions
        /// shown for an earlier amount.
        /// </summary>
        private WithdrawConditionsData _ObjWithdrawConditions;
        public WithdrawConditionsData ObjWithdrawConditions { get { return _ObjWithdrawConditions; } set { SetProperty(ref _ObjWithdrawConditions, value); } }
        /// <summary>
        /// Starts as an empty list and is replaced on each successful GetSavedBanksList; if parsing
        /// the reply throws, the previous list stays.
        /// </summary>
        public List<BankDetail> SavedBankDetailList { get; set; } = new List<BankDetail>();
        /// <summary>
        /// Base64-encoded into BankDoc by GetBankDetailsSave; null sends an empty string.
        /// </summary>
        public byte[] BankDocImageArray { get; set; }
        /// <summary>
        /// Fallback bytes for the two KYC documents when Doc1Path or Doc2Path cannot be read; a
        /// non-empty ImageArray also satisfies the upload precondition on its own.
        /// </summary>
        public byte[] ImageArray { get; set; }
        public byte[] ImageArray1 { get; set; }

        /// <summary>
        /// Invoked only after SaveKycDocument gets a success reply; it is null-checked, so leaving
        /// it unset is allowed.
        /// </summary>
        public Action Success;
        #endregion

        #region" WEB CALLS "
        /// <summary>
        /// Every request in this class goes through here. The try/finally lowers the loader flag
        /// even when GetDataFromAPI throws, and the exception still reaches the calling method's
        /// catch block.
        /// </summary>
        private async Task<string> CallWebMethod(string StrMethod, object ObjPayload)
        {
            try
            {
                IsShowLoadrPage = true;
                return await WebServiceCall.GetDataFromAPI(StrMethod, ObjPayload);
            }
            finally
            {
                IsShowLoadrPage = false;
            }
        }

        /// <summary>
        /// WithdrawMsg is set before the flag so a bound message view already has the translated
        /// text when it becomes visible; the same text is also shown as a short toast.
        /// </summary>
        private void ShowMessage(string StrLangKey)
        {
            WithdrawMsg = App.translateExtension.TranslateTextValue(StrLangKey);
            IsShowWithdrawMsg = true;
            CustomToast.ShortMessage(WithdrawMsg);
        }

        /// <summary>
        /// Treats the reply as JSON and compares its scalar text with "1". A body of 1 deserialises
        /// to the number 1 and a body of "1" to the string 1, so both give true. A body of 0, true
        /// or null gives false, and malformed JSON throws into the caller's catch.
        /// </summary>
        private static bool IsOk(string StrResult)
        {
            return JsonConvert.DeserializeObject(StrResult)?.ToString() == "1";
        }

        public async Task GetRedeemPointsStructure()
        {
            try
            {
                string StrResult = await CallWebMethod("GetRedeemPointsStructure", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId });
                // Deserialising without a target type unwraps a JSON string, so a quoted reply is
                // stored without its quotes; a null reply leaves the property null.
                RedeemPointsStructure = JsonConvert.DeserializeObject(StrResult)?.ToString();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetRedeemPointsStructure " + ex.Message);
            }
        }

        public async Task RedeemVIPPoints()
        {
            try
            {
                // Sends the player's whole VIPChips value from the shared user view model as the
                // points to redeem.
                string StrResult = await CallWebMethod("RedeemVIPPoints", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, VIPPoints = App.objMainUserViewModel.VIPChips, IP = ModCommon.MyIPAddress });
                ShowMessage(IsOk(StrResult) ? "TMsgVIPPointsRedeemed" : "TMsgSomethingWrong");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-RedeemVIPPoints " + ex.Message);
            }
        }

        public async Task GetKYCStatus()
        {
            try
            {
                string StrResult = await CallWebMethod("GetKYCStatus", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId });
                KYCStatus = JsonConvert.DeserializeObject(StrResult)?.ToString() ?? "";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetKYCStatus " + ex.Message);
            }
        }

        public async Task SaveKycDocument()
        {
            try
            {
                // Precondition: the first document must come from a non-blank path or a non-empty
                // ImageArray; otherwise the user is told to upload and nothing is sent. The second
                // document is optional.
                if (string.IsNullOrWhiteSpace(Doc1Path) && (ImageArray == null || ImageArray.Length == 0))
                {
                    ShowMessage("TMsgUploadKYCDocument");
                    return;
                }
                // A non-blank path whose file is missing still passes the check above. For
                // example, Doc1Path "a.jpg" with no such file and ImageArray null gives ArrDoc1
                // null, which is sent as an empty string.
                byte[] ArrDoc1 = !string.IsNullOrWhiteSpace(Doc1Path) && File.Exists(Doc1Path) ? File.ReadAllBytes(Doc1Path) : ImageArray;
                byte[] ArrDoc2 = !string.IsNullOrWhiteSpace(Doc2Path) && File.Exists(Doc2Path) ? File.ReadAllBytes(Doc2Path) : ImageArray1;
                var ObjKyc = new
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    UserId = App.objMainUserViewModel.UserId,
                    OperationType = OperationType,
                    FirstName = PlayerFirstName ?? FirstName,
                    LastName = PlayerLastName ?? LastName,
                    PanNumber = PANCardNumber ?? PanNumber,
                    AdhaarNumber = AdharCardNumber ?? AdhaarNumber,
                    Document1 = ArrDoc1 != null ? Convert.ToBase64String(ArrDoc1) : "",
                    Document2 = ArrDoc2 != null ? Convert.ToBase64String(ArrDoc2) : ""
                };
                string StrResult = await CallWebMethod("SaveKYCDocument", ObjKyc);
                // Success is raised only on an ok reply and after the confirmation message is
                // shown.
                if (IsOk(StrResult))
                {
                    ShowMessage("TMsgKYCUploaded");
                    Success?.Invoke();
                }
                else
                {
                    ShowMessage("TMsgSomethingWrong");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-SaveKycDocument " + ex.Message);
            }
        }

        public async Task GetAllBanksList()
        {
            try
            {
                string StrResult = await CallWebMethod("GetAllBanks", new { SkinId = App.objMainUserViewModel.SkinID });
                // A null deserialisation result becomes an empty list; malformed JSON throws and
                // leaves the previous list in place.
                AllBanksList = JsonConvert.DeserializeObject<List<ItemDataSource>>(StrResult) ?? new List<ItemDataSource>();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetAllBanksList " + ex.Message);
            }
        }

        public async Task GetBankDetailsSave()
        {
            try
            {
                // Bank id, account number, account name and IFSC code must each be non-blank.
                // Branch, city, type, address and document are optional and sent as they are,
                // possibly null.
                if (string.IsNullOrWhiteSpace(AddBankSelBankID) || string.IsNullOrWhiteSpace(AccountNumber) || string.IsNullOrWhiteSpace(AccountName) || string.IsNullOrWhiteSpace(IFSCCode))
                {
                    ShowMessage("TMsgFillBankDetails");
                    return;
                }
                var ObjBank = new
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    UserId = App.objMainUserViewModel.UserId,
                    BankID = AddBankSelBankID,
                    BankName = AddBankSelBankName,
                    AccountName = AccountName,
                    AccountNo = AccountNumber,
                    IFSC_Code = IFSCCode,
                    Branch = BranchName,
                    City = UserCity,
                    AccountType = AccountType,
                    Address = ShowBankAddress,
                    BankDocName = BankDocPathName,
                    BankDoc = BankDocImageArray != null ? Convert.ToBase64String(BankDocImageArray) : ""
                };
                string StrResult = await CallWebMethod("SavePlayerBankDetails", ObjBank);
                ShowMessage(IsOk(StrResult) ? "TMsgBankSaved" : "TMsgSomethingWrong");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetBankDetailsSave " + ex.Message);
            }
        }

        public async Task GetSavedBanksList()
        {
            try
            {
                string StrResult = await CallWebMethod("GetPlayerSavedBanks", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId });
                // The same reply text is deserialised twice into two element types; if the first
                // throws, the second never runs and both lists keep their old values.
                WithdrawSavedBankList = JsonConvert.DeserializeObject<ObservableCollection<AllBanks>>(StrResult) ?? new ObservableCollection<AllBanks>();
                SavedBankDetailList = JsonConvert.DeserializeObject<List<BankDetail>>(StrResult) ?? new List<BankDetail>();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetSavedBanksList " + ex.Message);
            }
        }

        public async Task<string> GetPlayerWithdrawAccountDetials(string StrBankName)
        {
            try
            {
                // Returns the raw reply text for the caller to parse; the loader flag still wraps
                // the call.
                return await CallWebMethod("GetPlayerWithdrawAccountDetails", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, BankName = StrBankName });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetPlayerWithdrawAccountDetials " + ex.Message);
            }
            // On failure the method returns a JSON empty string, quotes included, so a caller that
            // deserialises the result as a string gets an empty string rather than a parse error.
            return "\"\"";
        }

        public async Task GetDepositAmount()
        {
            try
            {
                // Rejects non-numeric text and amounts at or below zero before any request: "0"
                // and "abc" show the invalid-amount message, while "250" goes on as 250.
                if (!double.TryParse(DepositAmount, out double DblAmount) || DblAmount <= 0)
                {
                    ShowMessage("TMsgEnterValidAmount");
                    return;
                }
                IsAllowDeposit = false;
                ObjPayGatewayDetails = null;
                // The parsed number, not the raw text, is sent, along with the promocode, the
                // gateway type and the device IP from ModCommon.
                string StrResult = await CallWebMethod("DepositRequest", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, Amount = DblAmount, Promocode = DepositPromocode, PaymentGatewayType = PaymentGatewayType, IP = ModCommon.MyIPAddress });
                ObjPayGatewayDetails = JsonConvert.DeserializeObject<PayGatewayDetails>(StrResult);
                // The gateway OrderId doubles as the reference id; a null reply leaves RefrenceId
                // null.
                RefrenceId = ObjPayGatewayDetails?.OrderId;
                IsAllowDeposit = true;
            }
            catch (Exception ex)
            {
                IsAllowDeposit = true;
                ModCommon.TraceLog("Error CashierViewModel-GetDepositAmount " + ex.Message);
            }
        }

        /// <summary>
        /// async void, so callers cannot await it; RefrenceId changes whenever the reply arrives
        /// and may overwrite the OrderId stored by GetDepositAmount.
        /// </summary>
        public async void GetRefrenceId()
        {
            try
            {
                string StrResult = await CallWebMethod("GetRefrenceId", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId });
                RefrenceId = JsonConvert.DeserializeObject(StrResult)?.ToString();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetRefrenceId " + ex.Message);
            }
        }

        public async Task GetCashOutAmount()
        {
            try
            {
                ObjWithdrawConditions = null;
                // The amount must parse, be above zero and not exceed AvailableCredit: with
                // AvailableCredit 100, "100" passes, while "100.5" and "-5" are rejected.
                if (!double.TryParse(WithdrawAmount, out double DblAmount) || DblAmount <= 0 || DblAmount > AvailableCredit)
                {
                    ShowMessage("TMsgEnterValidAmount");
                    return;
                }
                string StrConditions = await CallWebMethod("GetWithdrawConditions", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, Amount = DblAmount });
                // Only the conditions are fetched here; the withdrawal itself is sent by
                // SendWithdrawRequest.
                ObjWithdrawConditions = JsonConvert.DeserializeObject<WithdrawConditionsData>(StrConditions);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetCashOutAmount " + ex.Message);
            }
        }

        public async Task SendWithdrawRequest()
        {
            try
            {
                double DblAmount = Convert.ToDouble(WithdrawAmount);
                IsAllowWithdraw = false;
                // AccountNo prefers BankAccountNumber and falls back to WithdrawAcctNo when it is
                // blank or whitespace, a wider test than the null-only ?? used for the KYC fields.
                var ObjWithdraw = new
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    UserId = App.objMainUserViewModel.UserId,
                    Amount = DblAmount,
                    Password = Password,
                    BankName = SavedBankName,
                    AccountNo = string.IsNullOrWhiteSpace(BankAccountNumber) ? WithdrawAcctNo : BankAccountNumber,
                    AccountName = BankAccountName,
                    IFSC_Code = WithdrawIFSCCode,
                    IP = ModCommon.MyIPAddress
                };
                string StrResult = await CallWebMethod("WithdrawRequest", ObjWithdraw);
                ShowMessage(IsOk(StrResult) ? "TMsgWithdrawRequestSent" : "TMsgSomethingWrong");
                IsAllowWithdraw = true;
            }
            catch (Exception ex)
            {
                IsAllowWithdraw = true;
                ModCommon.TraceLog("Error CashierViewModel-SendWithdrawRequest " + ex.Message);
            }
        }

        public async Task GetPendingWithdrawRequests()
        {
            try
            {
                string StrResult = await CallWebMethod("GetPlayerPendingTransactions", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId });
                ObjPendingWithdrawTrans = JsonConvert.DeserializeObject<PlayerPendingTransactions>(StrResult);
                // Comparing a null Count with > 0 gives false, so a null reply, a null list and an
                // empty list all leave the flag false.
                IsPendingReqTransExists = ObjPendingWithdrawTrans?.ObjPendingTransactions?.Count > 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetPendingWithdrawRequests " + ex.Message);
            }
        }

        /// <summary>
        /// async void like GetRefrenceId: callers cannot await it, and TransactionHistoryList
        /// updates whenever the reply arrives; a null result becomes an empty list.
        /// </summary>
        public async void ShowTransactionHistory()
        {
            try
            {
                string StrResult = await CallWebMethod("GetTransactionHistory", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId });
                TransactionHistoryList = JsonConvert.DeserializeObject<List<TransactionHistory>>(StrResult) ?? new List<TransactionHistory>();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-ShowTransactionHistory " + ex.Message);
            }
        }

        public async Task ChangeEmailAddress()
        {
            try
            {
                // Only blankness is checked here; no address format test is made.
                if (string.IsNullOrWhiteSpace(NewEmailId))
                {
                    ShowMessage("TMsgEnterEmail");
                    return;
                }
                // OldEmailId is sent as stored, while the new address is trimmed.
                string StrResult = await CallWebMethod("ChangeEmailAddress", new { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, OldEmailId = OldEmailId, NewEmailId = NewEmailId.Trim() });
                if (IsOk(StrResult))
                {
                    // On success the trimmed address replaces both the shared user record and
                    // OldEmailId, so the next change sends it as the old address.
                    App.objMainUserViewModel.UserEmailID = NewEmailId.Trim();
                    OldEmailId = NewEmailId.Trim();
                    ShowMessage("TMsgEmailChanged");
                }
                else
                {
                    ShowMessage("TMsgSomethingWrong");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-ChangeEmailAddress " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Element type for WithdrawSavedBankList, filled by deserialising the saved-banks reply.
        /// ImageOpacity1 starts at 1 and ImageOpacity2 at 0, and only those two raise change
        /// notification.
        /// </summary>
        public class AllBanks : ChangePropertyClass
        {
            public string BankID { get; set; }
            public string MyBankName { get; set; }
            public int Index { get; set; }
            private double _ImageOpacity1 = 1;
            public double ImageOpacity1 { get { return _ImageOpacity1; } set { SetProperty(ref _ImageOpacity1, value); } }
            private double _ImageOpacity2;
            public double ImageOpacity2 { get { return _ImageOpacity2; } set { SetProperty(ref _ImageOpacity2, value); } }
        }

        /// <summary>
        /// Row type for TransactionHistoryList. Newtonsoft matches JSON keys to property names
        /// without regard to case, so the upper-case names need not match the reply's casing
        /// exactly.
        /// </summary>
        public class TransactionHistory
        {
            public DateTime DATE { get; set; }
            public double Amount { get; set; }
            public string TYPE { get; set; }
            public string REFERENCE { get; set; }
        }
    }

    /// <summary>
    /// Three delegate shapes that pass bank choices either as parallel lists of ids, names or
    /// indexes, or as a single AllBanks item.
    /// </summary>
    public delegate void BankMenuCommandDelegate(List<string> BankID, List<string> BankName);
    public delegate void SavedBankMenuCommandDelegate(List<string> BankName, List<int> Index);
    public delegate void SelectDeposiBankCommandDelegate(CashierViewModel.AllBanks ObjBank);
}
