// Stand-in for BraroDex's game server and web API: the player accounts, one-time codes and the outbox of mails/SMS.
//
// Seeded accounts (SkinID 1; passwords follow the client's rule: 6-12 lower-case letters/digits):
//   alice / alice123  alice@example.com  mobile 9876543210  real-money player: 5000 chips, 10000 play chips, 250 tourney chips, 120 VIP points, e-mail verified
//   bob   / bob123    bob@example.com    mobile 9876543211  play-money player (IsPlayMoneyUser): 10000 play chips, e-mail not verified
//   admin / admin123  admin@example.com  mobile 9876543212  administrator (IsAdmin): 100000 chips, 10000 play chips
// Every account starts with (and REFILLPLAYMONEY tops back up to) StartPlayChips play chips.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BraroDex.Server
{
    public sealed class Account
    {
        public int UserId;
        public string UserName, Password, Email = "", Mobile = "", NickName, Alias = "", FirstName = "", LastName = "", Referral = "", Source = "";
        public int SkinID = 1, LoginDay;
        public double PlayerChip, PlayerPlayChip = Accounts.StartPlayChips, VIPChips, PlayerTourneyChips;
        public bool IsAdmin, IsEmailVerified, IsPlayMoneyUser;
        public DateTime LastLogin = DateTime.MinValue;
        public string Latitude = "", Longitude = "";
        /// <summary>BANCHAT / UNBANCHAT on the main socket: the player's table CHAT is not relayed.</summary>
        public bool ChatBanned;
        /// <summary>The profile: the avatar's name (SavePlayerAvatar) or the uploaded photo's URL (UploadProfileImage, its bytes in Photo); nickname changes made.</summary>
        public string Avatar = ""; public byte[] Photo; public int NickNameChanges;
    }

    /// <summary>A one-time code kept against an address (e-mail or mobile) for one purpose.</summary>
    sealed class OneTimeCode
    {
        public string Code; public DateTime Made; public bool Used;
    }

    /// <summary>All accounts and codes; every member locks on the instance.</summary>
    public sealed class Accounts
    {
        public const double StartPlayChips = 10000;
        public static readonly TimeSpan CodeLifetime = TimeSpan.FromMinutes(15);

        readonly List<Account> list = new List<Account>();
        readonly Dictionary<string, OneTimeCode> codes = new Dictionary<string, OneTimeCode>();
        readonly HashSet<string> verified = new HashSet<string>();          // purpose|address proven by a code
        readonly Dictionary<string, string> lastSent = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Random rnd = new Random();
        int nextId = 1001;

        public Accounts()
        {
            Add(new Account { UserName = "alice", Password = "alice123", Email = "alice@example.com", Mobile = "9876543210", Alias = "ALI", FirstName = "Alice", LastName = "Archer", PlayerChip = 5000, PlayerTourneyChips = 250, VIPChips = 120, IsEmailVerified = true });
            Add(new Account { UserName = "bob", Password = "bob123", Email = "bob@example.com", Mobile = "9876543211", Alias = "BOB", FirstName = "Bob", LastName = "Baker", IsPlayMoneyUser = true });
            Add(new Account { UserName = "admin", Password = "admin123", Email = "admin@example.com", Mobile = "9876543212", Alias = "ADM", FirstName = "Site", LastName = "Admin", PlayerChip = 100000, IsAdmin = true, IsEmailVerified = true });
        }

        public Account Add(Account a)
        {
            lock (this)
            {
                a.UserId = nextId++;
                if (string.IsNullOrEmpty(a.NickName)) a.NickName = a.UserName;
                list.Add(a);
                return a;
            }
        }

        static bool Same(string a, string b) => !string.IsNullOrWhiteSpace(a) && string.Equals(a.Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>Digits of a mobile number, the last 10 when longer (the client sends "+91..", "91.." or the bare number).</summary>
        public static string MobileKey(string s)
        {
            string d = new string((s ?? "").Where(char.IsDigit).ToArray());
            return d.Length > 10 ? d.Substring(d.Length - 10) : d;
        }

        public Account ByName(string name) { lock (this) return list.FirstOrDefault(a => Same(name, a.UserName)); }
        public Account ByEmail(string email) { lock (this) return list.FirstOrDefault(a => Same(email, a.Email)); }
        public Account ByNameOrEmail(string s) => ByName(s) ?? ByEmail(s);
        public Account ById(int id) { lock (this) return list.FirstOrDefault(a => a.UserId == id); }
        public Account ByAlias(string alias) { lock (this) return list.FirstOrDefault(a => Same(alias, a.Alias)); }
        public Account ByNickName(string nick) { lock (this) return list.FirstOrDefault(a => Same(nick, a.NickName)); }
        public Account ByMobile(string mobile)
        {
            string k = MobileKey(mobile);
            if (k.Length == 0) return null;
            lock (this) return list.FirstOrDefault(a => MobileKey(a.Mobile) == k);
        }

        /// <summary>Checks name-or-e-mail and password; on success counts consecutive login days.</summary>
        public Account Login(string nameOrEmail, string password)
        {
            lock (this)
            {
                var a = ByNameOrEmail(nameOrEmail);
                if (a == null || a.Password != (password ?? "")) return null;
                var today = DateTime.Now.Date;
                if (a.LastLogin.Date == today.AddDays(-1)) a.LoginDay++;
                else if (a.LastLogin.Date != today) a.LoginDay = 1;
                a.LastLogin = DateTime.Now;
                return a;
            }
        }

        /// <summary>Makes a fresh 6-digit code for purpose+address and "sends" it (console + outbox).</summary>
        public string IssueCode(string purpose, string address, string how)
        {
            string code;
            lock (this)
            {
                code = rnd.Next(0, 1000000).ToString("000000");
                codes[purpose + "|" + address.ToLowerInvariant()] = new OneTimeCode { Code = code, Made = DateTime.Now };
                lastSent[address] = code;
            }
            ServerHost.Log($"OTP for {address}: {code}   ({how}, {purpose})");
            return code;
        }

        public enum CodeCheck { Ok, NoCode, Wrong, Expired, Used }

        /// <summary>Compares a code; a right, live, unused code is marked used and the address remembered as proven.</summary>
        public CodeCheck CheckCode(string purpose, string address, string code)
        {
            lock (this)
            {
                if (!codes.TryGetValue(purpose + "|" + address.ToLowerInvariant(), out var c)) return CodeCheck.NoCode;
                if (c.Code != (code ?? "").Trim()) return CodeCheck.Wrong;
                if (c.Used) return CodeCheck.Used;
                if (DateTime.Now - c.Made > CodeLifetime) return CodeCheck.Expired;
                c.Used = true;
                verified.Add(purpose + "|" + address.ToLowerInvariant());
                return CodeCheck.Ok;
            }
        }

        public bool IsProven(string purpose, string address) { lock (this) return verified.Contains(purpose + "|" + (address ?? "").ToLowerInvariant()); }

        /// <summary>Sets a fresh temporary password (client rule: 6-12 lower-case letters/digits) and mails it.</summary>
        public string ResetPassword(Account a, string resetPageUrl)
        {
            string pwd;
            lock (this)
            {
                const string chars = "abcdefghjkmnpqrstuvwxyz23456789";
                var sb = new StringBuilder();
                for (int i = 0; i < 8; i++) sb.Append(chars[rnd.Next(chars.Length)]);
                pwd = a.Password = sb.ToString();
                lastSent[a.Email ?? a.UserName] = pwd;
                lastSent[a.UserName] = pwd;
            }
            ServerHost.Log($"Mail to {a.Email} ({a.UserName}): password reset - {resetPageUrl} - your temporary password is {pwd}");
            return pwd;
        }

        /// <summary>The last code or temporary password sent to an address (e-mail, mobile key or user name), for tests.</summary>
        public string LastSentTo(string address)
        {
            lock (this)
            {
                if (lastSent.TryGetValue(address ?? "", out var v)) return v;
                return lastSent.TryGetValue(MobileKey(address), out v) ? v : null;
            }
        }

        /// <summary>Tops play chips back up to the starting amount (only when below it).</summary>
        public void RefillPlayMoney(Account a) { lock (this) if (a.PlayerPlayChip < StartPlayChips) a.PlayerPlayChip = StartPlayChips; }
    }
}
