// Stand-in for BraroDex's game server and web API: the cashier - saved bank accounts, KYC documents, deposits through the payment gateway,
// withdrawal requests, VIP points and the transaction history, kept per account; and the gateway's own page, which a billing service answers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using static BraroDex.Server.WebApi;

namespace BraroDex.Server
{
    /// <summary>A bank account a player saved for withdrawals.</summary>
    public sealed class SavedBank
    {
        public string BankID, BankName, AccountName, AccountNo, IFSC, Branch, City, AccountType, Address, DocName;
        public int DocBytes;
    }

    /// <summary>A player's KYC submission: names, PAN and Aadhaar numbers and the scanned documents (their sizes); Status "P" until reviewed.</summary>
    public sealed class KycDocument
    {
        public string Status = "P", FirstName, LastName, Pan, Aadhaar;
        public int Doc1Bytes, Doc2Bytes;
        public DateTime Made;
    }

    /// <summary>One line of a player's cashier history. Deposits: Pending until the gateway's page answers, then Paid or Declined.
    /// Withdrawals: Pending (the amount is held off the chips) until cancelled (given back).</summary>
    public sealed class CashierTransaction
    {
        public int UserId, Id;
        public string Type, Status, Reference, Gateway = "", TxnId = "", GatewayTxnId = "", Hash = "", BankName = "";
        public double Amount;
        public DateTime Made;
    }

    public sealed class Cashier
    {
        /// <summary>Chips one VIP point redeems for.</summary>
        public double ChipsPerVipPoint = 1;
        /// <summary>The note GetPaymentGatewayNotes answers (shown over the withdraw tab).</summary>
        public string GatewayNote = "Withdrawals are paid to a saved bank account within 24 hours; a pending request can be cancelled until then.";
        public static readonly string[] Banks = { "State Bank of India", "HDFC Bank", "ICICI Bank", "Axis Bank", "Punjab National Bank" };

        public readonly Dictionary<int, List<SavedBank>> SavedBanks = new Dictionary<int, List<SavedBank>>();
        public readonly Dictionary<int, KycDocument> Kyc = new Dictionary<int, KycDocument>();
        /// <summary>Every transaction, oldest first. Lock the Cashier while using these.</summary>
        public readonly List<CashierTransaction> Transactions = new List<CashierTransaction>();
        readonly HashSet<int> payNext = new HashSet<int>();
        readonly ServerHost host;
        int nextId = 1;

        public Cashier(ServerHost host) { this.host = host; }

        Accounts Acc => host.Accounts;

        /// <summary>The billing service will report the player's next deposit paid: its gateway page answers success and the deposit is credited.
        /// Nothing the client sends does this; only a test calls it.</summary>
        public void PayNextDeposit(Account a) { lock (this) payNext.Add(a.UserId); }

        public void AddTo(Dictionary<string, Func<JToken, HttpListenerRequest, object>> methods)
        {
            methods["GetRedeemPointsStructure"] = (p, r) => Me(p) is Account a ? $"1 VIP point = {ServerHost.Num(ChipsPerVipPoint)} chips; you have {ServerHost.Num(a.VIPChips)} VIP points" : "";
            methods["RedeemVIPPoints"] = RedeemVIPPoints;
            methods["GetKYCStatus"] = (p, r) => { lock (this) return Me(p) is Account a && Kyc.TryGetValue(a.UserId, out var k) ? k.Status : "NS"; };
            methods["SaveKYCDocument"] = SaveKYCDocument;
            methods["GetAllBanks"] = (p, r) => new JArray(Banks.Select((b, i) => new JObject { ["DisplayString"] = b, ["Value"] = (i + 1).ToString(), ["BankName"] = b, ["BankID"] = (i + 1).ToString() }));
            methods["SavePlayerBankDetails"] = SavePlayerBankDetails;
            methods["GetPlayerSavedBanks"] = GetPlayerSavedBanks;
            methods["GetPlayerWithdrawAccountDetails"] = (p, r) => Bank(Me(p), Str(p, "BankName")) is SavedBank b ? b.AccountNo + "|" + b.AccountName : "";
            methods["DepositRequest"] = DepositRequest;
            methods["GetRefrenceId"] = (p, r) => { lock (this) return Transactions.LastOrDefault(t => t.UserId == Me(p)?.UserId && t.Type == "DEPOSIT")?.Reference ?? ""; };
            methods["UpdateTransaction"] = UpdateTransaction;
            methods["GetWithdrawConditions"] = GetWithdrawConditions;
            methods["WithdrawRequest"] = WithdrawRequest;
            methods["GetPlayerPendingTransactions"] = GetPlayerPendingTransactions;
            methods["CancelPendingRequest"] = CancelPendingRequest;
            methods["GetTransactionHistory"] = GetTransactionHistory;
            methods["GetPaymentGatewayNotes"] = (p, r) => GatewayNote;
            methods["ChangeEmailAddress"] = ChangeEmailAddress;
        }

        Account Me(JToken p) => Acc.ById(int.TryParse(Str(p, "UserId"), out int id) ? id : 0);

        static double Amount(JToken p, string name) => double.TryParse(Str(p, name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : 0;

        CashierTransaction Add(Account a, string type, double amount, string status)
        {
            var t = new CashierTransaction { UserId = a.UserId, Id = nextId++, Type = type, Amount = amount, Status = status, Made = DateTime.UtcNow };
            t.Reference = (type == "DEPOSIT" ? "ORD" : type == "WITHDRAW" ? "WDR" : "VIP") + (100000 + t.Id);
            Transactions.Add(t);
            return t;
        }

        void Log(string text) => ServerHost.Log("[cashier] " + text);

        #region VIP points
        /// <summary>Redeems all the account's VIP points (not the count the client sends) into real chips; 0 when it has none.</summary>
        object RedeemVIPPoints(JToken p, HttpListenerRequest r)
        {
            var a = Me(p);
            if (a == null) return 0;
            double points, chips;
            lock (Acc)
            {
                points = a.VIPChips;
                if (points <= 0) { Log($"{a.UserName} has no VIP points to redeem"); return 0; }
                chips = points * ChipsPerVipPoint;
                a.VIPChips = 0;
                a.PlayerChip += chips;
            }
            lock (this) Add(a, "REDEEM", chips, "Paid");
            Log($"{a.UserName} redeemed {ServerHost.Num(points)} VIP points for {ServerHost.Num(chips)} chips");
            host.CreditChanged(a);
            return 1;
        }
        #endregion

        #region KYC
        /// <summary>Keeps the names, numbers and documents; needs the first document (PAN card) and both names. The status is "P" (pending review).</summary>
        object SaveKYCDocument(JToken p, HttpListenerRequest r)
        {
            var a = Me(p);
            int Bytes(string name) { try { return Convert.FromBase64String(Str(p, name)).Length; } catch { return 0; } }
            var k = new KycDocument { FirstName = Str(p, "FirstName"), LastName = Str(p, "LastName"), Pan = Str(p, "PanNumber"), Aadhaar = Str(p, "AdhaarNumber"), Doc1Bytes = Bytes("Document1"), Doc2Bytes = Bytes("Document2"), Made = DateTime.UtcNow };
            if (a == null || k.Doc1Bytes == 0 || k.FirstName.Length == 0 || k.LastName.Length == 0) { Log($"KYC of '{Str(p, "UserId")}' refused: no account, no document or no name"); return 0; }
            lock (this) Kyc[a.UserId] = k;
            Log($"{a.UserName} {Str(p, "OperationType")} KYC: {k.FirstName} {k.LastName}, PAN '{k.Pan}', Aadhaar '{k.Aadhaar}', documents of {k.Doc1Bytes} and {k.Doc2Bytes} bytes");
            return 1;
        }
        #endregion

        #region Banks
        SavedBank Bank(Account a, string bankName)
        {
            if (a == null) return null;
            lock (this) return SavedBanks.TryGetValue(a.UserId, out var l) ? l.FirstOrDefault(b => string.Equals(b.BankName, bankName, StringComparison.OrdinalIgnoreCase)) : null;
        }

        /// <summary>Saves a bank account of one of the listed banks (a second one of the same bank replaces the first); needs the account name, number and IFSC code.</summary>
        object SavePlayerBankDetails(JToken p, HttpListenerRequest r)
        {
            var a = Me(p);
            int bank = int.TryParse(Str(p, "BankID"), out int i) ? i : 0;
            var b = new SavedBank
            {
                BankID = Str(p, "BankID"), BankName = bank >= 1 && bank <= Banks.Length ? Banks[bank - 1] : "", AccountName = Str(p, "AccountName"), AccountNo = Str(p, "AccountNo"),
                IFSC = Str(p, "IFSC_Code").ToUpperInvariant(), Branch = Str(p, "Branch"), City = Str(p, "City"), AccountType = Str(p, "AccountType"), Address = Str(p, "Address"), DocName = Str(p, "BankDocName"),
            };
            try { b.DocBytes = Convert.FromBase64String(Str(p, "BankDoc")).Length; } catch { }
            if (a == null || b.BankName.Length == 0 || b.AccountName.Length == 0 || b.AccountNo.Length == 0 || b.IFSC.Length == 0) { Log($"bank account of '{Str(p, "UserId")}' refused: {(a == null ? "no account" : "bank, name, number or IFSC missing")}"); return 0; }
            lock (this)
            {
                if (!SavedBanks.TryGetValue(a.UserId, out var l)) SavedBanks[a.UserId] = l = new List<SavedBank>();
                l.RemoveAll(x => x.BankName == b.BankName);
                l.Add(b);
            }
            Log($"{a.UserName} saved {b.BankName} account {b.AccountNo} ({b.AccountName}, IFSC {b.IFSC})");
            return 1;
        }

        /// <summary>The saved accounts: as the bank lists read them (BankID: the IFSC code, MyBankName, Index) and with their details.</summary>
        object GetPlayerSavedBanks(JToken p, HttpListenerRequest r)
        {
            var a = Me(p);
            List<SavedBank> l;
            lock (this) l = a != null && SavedBanks.TryGetValue(a.UserId, out var x) ? x.ToList() : new List<SavedBank>();
            return new JArray(l.Select((b, i) => new JObject
            {
                ["BankID"] = b.IFSC, ["MyBankName"] = b.BankName, ["Index"] = i, ["BankName"] = b.BankName, ["AccountName"] = b.AccountName, ["AccountNo"] = b.AccountNo,
                ["IFSC_Code"] = b.IFSC, ["Branch"] = b.Branch, ["City"] = b.City, ["AccountType"] = b.AccountType, ["Address"] = b.Address,
            }));
        }
        #endregion

        #region Deposits
        static JObject Details(CashierTransaction t, string url) => new JObject
        {
            ["PaymentURL"] = url, ["OrderId"] = t.Reference, ["TxnId"] = t.TxnId, ["Amount"] = ServerHost.Num(t.Amount), ["hash"] = t.Hash,
        };

        string PageUrl(CashierTransaction t) => host.BaseUrl + "PaymentGateway/" + t.Gateway + ".aspx?OrderId=" + t.Reference;

        /// <summary>Opens a pending deposit and answers what the gateway page needs (PayGatewayDetails); 0 for no account or no amount.</summary>
        object DepositRequest(JToken p, HttpListenerRequest r)
        {
            var a = Me(p);
            double amount = Amount(p, "Amount");
            if (a == null || amount <= 0) return 0;
            CashierTransaction t;
            lock (this)
            {
                t = Add(a, "DEPOSIT", amount, "Pending");
                t.Gateway = Str(p, "PaymentGatewayType").Length > 0 ? Str(p, "PaymentGatewayType") : "PayUMoney";
                t.TxnId = "TXN" + Guid.NewGuid().ToString("N").Substring(0, 12);
                // PayUMoney's own request hash is SHA-512 over the merchant key, the order's
                // fields and the merchant salt. This stub instead hashes only the reference,
                // transaction id and amount, with SHA-256, and only UpdateTransaction compares it.
                t.Hash = Convert.ToBase64String(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(t.Reference + "|" + t.TxnId + "|" + t.Amount)));
            }
            Log($"{a.UserName} asks to deposit {ServerHost.Num(amount)} through {t.Gateway}{(Str(p, "Promocode").Length > 0 ? " with promo code " + Str(p, "Promocode") : "")}: order {t.Reference}");
            return Details(t, PageUrl(t));
        }

        /// <summary>The gateway's transaction id for an order, as its page reports it (OrderId, TxnId, hash); the order's details, or null when the hash is not the order's.</summary>
        object UpdateTransaction(JToken p, HttpListenerRequest r)
        {
            lock (this)
            {
                var t = Transactions.FirstOrDefault(x => x.Type == "DEPOSIT" && x.Reference == Str(p, "OrderId"));
                if (t == null || t.Hash != Str(p, "hash")) { Log($"UpdateTransaction for '{Str(p, "OrderId")}' refused"); return null; }
                t.GatewayTxnId = Str(p, "TxnId");
                return Details(t, PageUrl(t));
            }
        }

        /// <summary>GET PaymentGateway/&lt;gateway&gt;.aspx?OrderId=: the gateway's page for a pending order. Its script hands the app the transaction
        /// (TransID|txn|order|hash) and then the result: "failure ... Payment declined" unless a test had the player's next deposit paid (PayNextDeposit), when the deposit
        /// is credited and the result is success. A later load answers the same. Null for other paths.</summary>
        public string GatewayPage(string path, string orderId)
        {
            if (!path.StartsWith("/PaymentGateway/", StringComparison.OrdinalIgnoreCase)) return null;
            CashierTransaction t;
            Account a = null;
            string result;
            lock (this)
            {
                t = Transactions.FirstOrDefault(x => x.Type == "DEPOSIT" && x.Reference == orderId);
                if (t == null) result = $"failure|{orderId}||0|unknown|Payment declined: no such order";
                else
                {
                    if (t.Status == "Pending")
                    {
                        t.Status = payNext.Remove(t.UserId) ? "Paid" : "Declined";
                        if (t.Status == "Paid") a = Acc.ById(t.UserId);
                    }
                    result = t.Status == "Paid" ? $"success|{t.Reference}|PAY{t.Id}|{ServerHost.Num(t.Amount)}|captured|Payment successful"
                        : $"failure|{t.Reference}|PAY{t.Id}|{ServerHost.Num(t.Amount)}|unpaid|Payment declined: the payment was not made";
                }
            }
            if (a != null)
            {
                lock (Acc) a.PlayerChip += t.Amount;
                Log($"order {t.Reference} paid: {a.UserName} +{ServerHost.Num(t.Amount)}");
                host.CreditChanged(a);
            }
            else Log($"order {orderId}: {result}");
            string Js(string s) => s.Replace("\\", "\\\\").Replace("'", "\\'");
            string trans = t == null ? "" : $"invokeCSharpAction('{Js("TransID|" + t.TxnId + "|" + t.Reference + "|" + t.Hash)}');";
            return $"<!DOCTYPE html><html><head><title>Payment gateway</title></head><body><p>{WebUtility.HtmlEncode(result.Split('|').Last())}</p>"
                + $"<script>{trans}invokeCSharpAction('{Js(result)}');</script></body></html>";
        }
        #endregion

        #region Withdrawals
        /// <summary>What a withdrawal of Amount would pay: the stand-in keeps no wagering and deducts no tax, so all of it (0 above the chips).</summary>
        object GetWithdrawConditions(JToken p, HttpListenerRequest r)
        {
            var a = Me(p);
            if (a == null) return null;
            double amount = Amount(p, "Amount"), deposits, withdrawals;
            lock (this)
            {
                deposits = Transactions.Where(t => t.UserId == a.UserId && t.Type == "DEPOSIT" && t.Status == "Paid").Sum(t => t.Amount);
                withdrawals = Transactions.Where(t => t.UserId == a.UserId && t.Type == "WITHDRAW" && t.Status != "Cancelled").Sum(t => t.Amount);
            }
            double chips, vip;
            lock (Acc) { chips = a.PlayerChip; vip = a.VIPChips; }
            return new JObject
            {
                ["WithdrawAmount"] = ServerHost.Num(amount), ["ActualWithdraw"] = ServerHost.Num(amount > 0 && amount <= chips ? amount : 0), ["WagerCharge"] = "0", ["AccumWagere"] = "0",
                ["ExpectedVIPPoint"] = "0", ["AccumVIP"] = ServerHost.Num(vip), ["TDSAmount"] = "0", ["TotalWithdrawal"] = ServerHost.Num(withdrawals + amount), ["TotalDeposit"] = ServerHost.Num(deposits),
            };
        }

        /// <summary>Holds Amount off the chips as a pending withdrawal to a saved bank account; needs the account's password and no more than its chips.</summary>
        object WithdrawRequest(JToken p, HttpListenerRequest r)
        {
            var a = Me(p);
            double amount = Amount(p, "Amount");
            var bank = Bank(a, Str(p, "BankName"));
            string why = a == null ? "no account" : bank == null ? "no saved bank " + Str(p, "BankName") : a.Password != Str(p, "Password") ? "wrong password" : amount <= 0 ? "no amount" : null;
            if (why == null) lock (Acc) { if (amount > a.PlayerChip) why = "more than the chips"; else a.PlayerChip -= amount; }
            if (why != null) { Log($"withdrawal of {ServerHost.Num(amount)} by '{Str(p, "UserId")}' refused: {why}"); return 0; }
            CashierTransaction t;
            lock (this) { t = Add(a, "WITHDRAW", amount, "Pending"); t.TxnId = "T" + t.Id; t.BankName = bank.BankName; }
            Log($"{a.UserName} asks to withdraw {ServerHost.Num(amount)} to {bank.BankName} {bank.AccountNo}: request {t.Reference}");
            host.CreditChanged(a);
            return 1;
        }

        object GetPlayerPendingTransactions(JToken p, HttpListenerRequest r)
        {
            var a = Me(p);
            lock (this)
                return new JObject
                {
                    ["ObjPendingTransactions"] = new JArray(Transactions.Where(t => t.UserId == a?.UserId && t.Type == "WITHDRAW" && t.Status == "Pending").Select(t => new JObject
                    {
                        ["RequestId"] = t.Reference, ["TransId"] = t.TxnId, ["Amount"] = ServerHost.Num(t.Amount), ["Status"] = t.Status, ["WithdrawDate"] = t.Made.ToString("yyyy-MM-dd HH:mm:ss"),
                    })),
                };
        }

        /// <summary>Cancels the player's (NickName) pending withdrawal RequestId/TransactionId and gives the amount back; null when there is none.</summary>
        object CancelPendingRequest(JToken p, HttpListenerRequest r)
        {
            var a = Acc.ByNameOrEmail(Str(p, "NickName"));
            CashierTransaction t;
            lock (this)
            {
                t = Transactions.FirstOrDefault(x => x.UserId == a?.UserId && x.Type == "WITHDRAW" && x.Status == "Pending" && x.Reference == Str(p, "RequestId") && x.TxnId == Str(p, "TransactionId"));
                if (t != null) t.Status = "Cancelled";
            }
            if (t == null) { Log($"no pending request {Str(p, "RequestId")} of '{Str(p, "NickName")}' to cancel"); return null; }
            lock (Acc) a.PlayerChip += t.Amount;
            Log($"{a.UserName} cancelled {t.Reference}: {ServerHost.Num(t.Amount)} back");
            host.CreditChanged(a);
            return 1;
        }
        #endregion

        /// <summary>The player's deposits, withdrawals and redemptions, newest first (DATE in UTC; TYPE with its status).</summary>
        object GetTransactionHistory(JToken p, HttpListenerRequest r)
        {
            var a = Me(p);
            lock (this)
                return new JArray(Transactions.Where(t => t.UserId == a?.UserId).Reverse().Select(t => new JObject
                {
                    ["DATE"] = t.Made, ["Amount"] = t.Amount, ["TYPE"] = t.Type + " " + t.Status, ["REFERENCE"] = t.Reference,
                }));
        }

        /// <summary>Changes the account's e-mail from OldEmailId (which must be its own) to a new one of nobody else; the new one is not verified.</summary>
        object ChangeEmailAddress(JToken p, HttpListenerRequest r)
        {
            var a = Me(p);
            string old = Str(p, "OldEmailId"), mail = Str(p, "NewEmailId");
            var owner = Acc.ByEmail(mail);
            string why = a == null ? "no account" : !string.Equals(a.Email, old, StringComparison.OrdinalIgnoreCase) ? "not the old e-mail" : !System.Text.RegularExpressions.Regex.IsMatch(mail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? "not an e-mail"
                : owner != null && owner != a ? "used by " + owner.UserName : null;
            if (why != null) { Log($"e-mail change of '{Str(p, "UserId")}' to '{mail}' refused: {why}"); return 0; }
            lock (Acc) { a.Email = mail; a.IsEmailVerified = false; }
            Log($"{a.UserName} changed e-mail {old} -> {mail}");
            return 1;
        }
    }
}
