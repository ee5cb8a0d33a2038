// Stand-in for BraroDex's game server and web API: the HTTP web API (POST .../<Method> with a JSON body) and the plain web pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BraroDex.Server
{
    sealed class WebApi : IDisposable
    {
        readonly ServerHost host;
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Func<JToken, HttpListenerRequest, object>> methods;
        public int Port { get; }

        Accounts Acc => host.Accounts;

        public WebApi(ServerHost host, int port)
        {
            this.host = host;
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : ServerHost.FreePort();
                try
                {
                    listener.Prefixes.Clear();
                    listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                    listener.Start();
                    Port = p;
                    break;
                }
                catch (HttpListenerException) when (port == 0 && attempt < 10) { }
            }
            methods = new Dictionary<string, Func<JToken, HttpListenerRequest, object>>(StringComparer.OrdinalIgnoreCase)
            {
                ["PlayerLogin"] = PlayerLogin,
                ["GetMyIP"] = (p, r) => r.RemoteEndPoint?.Address.ToString() ?? "127.0.0.1",
                ["GetGameList"] = (p, r) => new JObject { ["ObjGameListDetails"] = new JArray(Lobby.Games.Select(g => new JObject { ["GameID"] = g.Id, ["DisplayString"] = g.Name, ["GameName"] = g.Name })) },
                ["GetCountry"] = (p, r) => new JArray(Lobby.Countries.Select(c => new JObject { ["CountryID"] = c.Id, ["CountryName"] = c.Name, ["ISDCode"] = c.Isd })),
                ["SendRegisterEmailOTP"] = SendRegisterEmailOTP,
                ["VerifyRegisterEmailOTP"] = (p, r) => Acc.CheckCode("REGEMAIL", Str(p, "UserEmailId"), Str(p, "UserOTP")) == Accounts.CodeCheck.Ok ? 1 : 0,
                ["GenerateOTPCall"] = GenerateOTPCall,
                ["VerifyRegisterMobileOTP"] = (p, r) => Acc.CheckCode("REGMOBILE", Accounts.MobileKey(Str(p, "UserMobileNumber")), Str(p, "UserOTP")) == Accounts.CodeCheck.Ok ? 1 : 0,
                ["VerifyReferCode"] = (p, r) => ReferrerOf(Str(p, "UserRefreId")) != null ? 1 : 0,
                ["RegisterPlayer"] = (p, r) => Register(p, false),
                ["RegisterPlayerIPhone"] = (p, r) => Register(p, true),
                ["ForgetPasswordOTP"] = ForgetPasswordOTP,
                ["PasswordForget"] = PasswordForget,
                ["VerificationCodeCheck"] = VerificationCodeCheck,
                ["GetForgotPassword"] = GetForgotPassword,
                ["SendEmailBindOTP"] = SendEmailBindOTP,
                ["EmailVerifyAndBind"] = EmailVerifyAndBind,
                ["GetRewards"] = (p, r) => host.Lobby.Rewards(Int(p, "SkinId"), host.BaseUrl),
                ["GetBannerList"] = (p, r) => host.Lobby.BannerList(Int(p, "SkinId"), host.BaseUrl),
                ["GetNotificationBanner"] = (p, r) => host.Lobby.NotificationList(Int(p, "SkinId"), host.BaseUrl),
                ["GetRingGameTablesNew"] = (p, r) => host.Lobby.RingTables(p, UserOf(p)?.UserName),
                ["ActiveTblListCount"] = (p, r) => host.Lobby.ActiveFor(UserOf(p)?.UserName).Count,
                ["GetMyActiveTableData"] = GetMyActiveTableData,
                ["GetHomeTabTourney"] = (p, r) => new JObject { ["TourneyList"] = new JArray(host.Lobby.Tourneys.Select(t => host.Lobby.TourneyRow(t, UserOf(p)?.UserName))) },
                ["GetTournamentInfo"] = (p, r) => host.Lobby.TourneyInfo(Str(p, "TourId")),
                ["GetTourneyInfoData"] = (p, r) => host.Lobby.TourneyInfoData(Str(p, "TourId")),
                ["GetTournamentRegStatus"] = (p, r) => host.Lobby.RegStatus(Str(p, "TourId"), UserOf(p)?.UserName),
                ["GetTourTicketList"] = (p, r) => host.Lobby.TicketList(Str(p, "TourId"), UserOf(p)?.UserName),
                ["GetProfileDataOnTable"] = GetProfileDataOnTable,
                ["GetClubPlayerNote"] = GetClubPlayerNote,
                ["OtherUserComplaint"] = OtherUserComplaint,
                ["GetNickNameChangeCount"] = GetNickNameChangeCount,
                ["UpdateNickName"] = UpdateNickName,
                ["GetProfileImage"] = (p, r) => UserOf(p)?.Avatar ?? "",
                ["UploadProfileImage"] = UploadProfileImage,
                ["SavePlayerAvatar"] = SavePlayerAvatar,
                ["GetCareerTabData"] = GetCareerTabData,
            };
            Task.Run(Loop);
        }

        #region HTTP
        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            int status = 200; string body, type = "application/json; charset=utf-8"; byte[] bytes = null;
            try
            {
                string path = req.Url.AbsolutePath;
                string name = path.TrimEnd('/').Split('/').Last();
                string raw;
                using (var rd = new StreamReader(req.InputStream, Encoding.UTF8)) raw = rd.ReadToEnd();
                if (methods.TryGetValue(name, out var m))
                {
                    ServerHost.Log($"[web] {req.HttpMethod} {name} {Shorten(raw)}");
                    var result = m(Payload(raw), req);
                    body = JsonConvert.SerializeObject(result);
                    ServerHost.Log($"[web] {name} -> {Shorten(body)}");
                }
                else if ((req.HttpMethod == "GET" || req.HttpMethod == "HEAD") && ProfilePage(req, out body, out bytes, out type))
                    ServerHost.Log($"[web] GET {req.Url.AbsolutePath} -> {type}");
                else if (req.HttpMethod == "GET" || req.HttpMethod == "HEAD")
                {
                    ServerHost.Log($"[web] GET {req.Url.PathAndQuery}");
                    type = "text/html; charset=utf-8";
                    string enc = WebUtility.HtmlEncode(path);
                    body = $"<!DOCTYPE html><html><head><title>BraroDex {enc}</title></head><body><h1>BraroDex</h1><p>Page {enc}</p></body></html>";
                }
                else
                {
                    ServerHost.Log($"[web] {req.HttpMethod} {path}: unknown method {name}");
                    status = 404; type = "text/plain; charset=utf-8"; body = "Unknown method " + name;
                }
            }
            catch (Exception ex)
            {
                ServerHost.Log($"[web] error: {ex}");
                status = 500; type = "text/plain; charset=utf-8"; body = ex.Message;
            }
            try
            {
                bytes ??= Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch { }
        }

        static string Shorten(string s) => s == null ? "" : s.Length > 400 ? s.Substring(0, 400) + "..." : s;

        /// <summary>The body as JSON: empty -> null; a JSON string holding JSON is unwrapped once; non-JSON text -> a string.</summary>
        static JToken Payload(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw)) return JValue.CreateNull();
            JToken t;
            try { t = JToken.Parse(raw); } catch { return new JValue(raw); }
            if (t.Type == JTokenType.String)
            {
                string s = ((string)t).Trim();
                if (s.StartsWith("{") || s.StartsWith("[")) try { return JToken.Parse(s); } catch { }
            }
            return t;
        }

        public static JToken Prop(JToken o, string name)
            => (o as JObject)?.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.Value;

        public static string Str(JToken o, string name)
        {
            var v = Prop(o, name);
            return v == null || v.Type == JTokenType.Null ? "" : v.ToString().Trim();
        }

        static int Int(JToken o, string name) => int.TryParse(Str(o, name), out int i) ? i : 0;

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch { }
        }
        #endregion

        Account UserOf(JToken p)
        {
            int id = Int(p, "UserId"); if (id == 0) id = Int(p, "PlayerID");
            return (id != 0 ? Acc.ById(id) : null) ?? Acc.ByName(Str(p, "PlayerName"));
        }

        Account ReferrerOf(string code) => string.IsNullOrWhiteSpace(code) ? null : Acc.ByName(code) ?? Acc.ByAlias(code);

        #region Login
        object PlayerLogin(JToken p, HttpListenerRequest r)
        {
            var a = Acc.Login(Str(p, "UserName"), Prop(p, "UserPassword")?.ToString() ?? "");
            if (a == null) { ServerHost.Log($"[web] login refused for '{Str(p, "UserName")}'"); return 0; }
            lock (Acc)
            {
                if (Str(p, "IP").Length > 0) ServerHost.Log($"[web] {a.UserName} logged in from {Str(p, "IP")}");
                return new JObject
                {
                    ["UserId"] = a.UserId, ["UserName"] = a.UserName, ["UserEmailID"] = a.Email, ["NickName"] = a.NickName, ["SkinID"] = a.SkinID,
                    ["PlayerChip"] = a.PlayerChip, ["PlayerPlayChip"] = a.PlayerPlayChip, ["VIPChips"] = a.VIPChips, ["PlayerTourneyChips"] = a.PlayerTourneyChips,
                    ["IsAdmin"] = a.IsAdmin, ["LoginDay"] = a.LoginDay, ["IsEmailVerified"] = a.IsEmailVerified, ["IsPlayMoneyUser"] = a.IsPlayMoneyUser,
                };
            }
        }
        #endregion

        #region Registration
        object SendRegisterEmailOTP(JToken p, HttpListenerRequest r)
        {
            string email = Str(p, "UserEmailId");
            if (Acc.ByName(Str(p, "UserName")) != null) return 2;
            if (Acc.ByEmail(email) != null) return 3;
            if (email.Length == 0) return 0;
            Acc.IssueCode("REGEMAIL", email, "Mail");
            return 1;
        }

        object GenerateOTPCall(JToken p, HttpListenerRequest r)
        {
            string mobile = Accounts.MobileKey(Str(p, "UserMobileNumber"));
            if (Acc.ByName(Str(p, "UserName")) != null) return 2;
            if (Acc.ByMobile(mobile) != null) return 3;
            if (mobile.Length == 0) return 0;
            Acc.IssueCode("REGMOBILE", mobile, "SMS");
            return 1;
        }

        /// <summary>RegisterPlayer: 2 ok, 1 user exists, 3 e-mail exists, 4 mobile exists, 5 bad referral, 6 alias exists. iPhone: 2 ok, 1 user exists.</summary>
        object Register(JToken p, bool iPhone)
        {
            string user = Str(p, "UserName"), pwd = Str(p, "UserPassword");
            if (user.Length == 0 || pwd.Length == 0) return 0;
            lock (Acc)
            {
                if (Acc.ByName(user) != null) return 1;
                var a = new Account { UserName = user, Password = pwd, SkinID = Int(p, "SkinId") == 0 ? 1 : Int(p, "SkinId"), Source = Str(p, "Source") };
                if (iPhone)
                    a.IsPlayMoneyUser = true;
                else
                {
                    string email = Str(p, "UserEmailId"), mobile = Str(p, "UserMobileNumber"), alias = Str(p, "Alias").ToUpperInvariant(), referral = Str(p, "Referral");
                    if (email.Length > 0 && Acc.ByEmail(email) != null) return 3;
                    if (mobile.Length > 0 && Acc.ByMobile(mobile) != null) return 4;
                    if (referral.Length > 0 && ReferrerOf(referral) == null) return 5;
                    if (alias.Length > 0 && Acc.ByAlias(alias) != null) return 6;
                    a.Email = email; a.Mobile = mobile; a.Alias = alias; a.Referral = referral;
                    a.FirstName = Str(p, "FirstName"); a.LastName = Str(p, "LastName");
                    a.IsEmailVerified = email.Length > 0 && Acc.IsProven("REGEMAIL", email);
                }
                Acc.Add(a);
                ServerHost.Log($"[web] registered {a.UserName} (id {a.UserId}, e-mail '{a.Email}', mobile '{a.Mobile}', play money {a.IsPlayMoneyUser})");
                return 2;
            }
        }
        #endregion

        #region Forgotten password
        object ForgetPasswordOTP(JToken p, HttpListenerRequest r)
        {
            var a = Acc.ByMobile(Str(p, "UserMobileNumber"));
            if (a == null) return 2;
            Acc.IssueCode("FORGOTMOBILE", Accounts.MobileKey(a.Mobile), "SMS");
            return 1;
        }

        object PasswordForget(JToken p, HttpListenerRequest r)
        {
            var a = Acc.ByEmail(Str(p, "Email"));
            if (a == null) { ServerHost.Log($"[web] PasswordForget: no account with e-mail '{Str(p, "Email")}'"); return 0; }
            Acc.IssueCode(Type(p), a.Email, "Mail");
            return 1;
        }

        static string Type(JToken p) => Str(p, "Type").Length > 0 ? Str(p, "Type").ToUpperInvariant() : "FORGETPASSWORD";

        object VerificationCodeCheck(JToken p, HttpListenerRequest r)
        {
            var c = Acc.CheckCode(Type(p), Str(p, "EmailId"), Str(p, "VerficationCode"));
            string YN(bool b) => b ? "Y" : "N";
            return new JObject
            {
                ["MainActive"] = YN(c == Accounts.CodeCheck.Ok), ["ExpActive"] = YN(c != Accounts.CodeCheck.Expired),
                ["UseActive"] = YN(c != Accounts.CodeCheck.Used), ["ValidActive"] = YN(c != Accounts.CodeCheck.Wrong && c != Accounts.CodeCheck.NoCode),
            };
        }

        object GetForgotPassword(JToken p, HttpListenerRequest r)
        {
            var a = Acc.ByNameOrEmail(Str(p, "UserName"));
            if (a == null) return "NOTEXIST";
            Acc.ResetPassword(a, host.BaseUrl + "app/resetpassword.asp?user=" + Uri.EscapeDataString(a.UserName));
            return "EXIST";
        }
        #endregion

        #region E-mail binding (profile)
        object SendEmailBindOTP(JToken p, HttpListenerRequest r)
        {
            string email = Str(p, "UserEmailId");
            var me = UserOf(p) ?? Acc.ByName(Str(p, "UserName"));
            if (me == null || email.Length == 0) return 0;
            var owner = Acc.ByEmail(email);
            if (owner != null && owner != me) return 3;
            Acc.IssueCode("BINDEMAIL", email, "Mail");
            return 1;
        }

        object EmailVerifyAndBind(JToken p, HttpListenerRequest r)
        {
            string email = Str(p, "UserEmailId");
            var me = UserOf(p);
            if (me == null) return 0;
            if (Acc.CheckCode("BINDEMAIL", email, Str(p, "UserOTP")) != Accounts.CodeCheck.Ok) return 2;
            var owner = Acc.ByEmail(email);
            if (owner != null && owner != me) return 3;
            lock (Acc) { me.Email = email; me.IsEmailVerified = true; }
            ServerHost.Log($"[web] {me.UserName} bound e-mail {email}");
            return 1;
        }
        #endregion

        #region Players at a table (profile pop-ups)
        /// <summary>ProfileDataOnTable as the pop-ups read it: the account's id; gender and age, which no registration asks, empty; the club's note if any.</summary>
        static JObject Profile(Account a, ClubNote n) => new JObject
        {
            ["PlayerID"] = a.UserId, ["Gender"] = "", ["Age"] = "",
            ["PlayerColorCode"] = n?.Colour ?? "", ["PlayerTagText"] = n?.Text ?? "", ["IsMutePlayer"] = n?.Mute ?? false,
        };

        /// <summary>{PlayerID, SkinID} -> ProfileDataOnTable, or null for no such player (the house player has no account).</summary>
        object GetProfileDataOnTable(JToken p, HttpListenerRequest r)
        {
            var a = Acc.ById(Int(p, "PlayerID"));
            if (a == null) ServerHost.Log($"[web] GetProfileDataOnTable: no player with id {Str(p, "PlayerID")}");
            return a == null ? null : Profile(a, null);
        }

        /// <summary>{club_internalid, player_internalid} -> ProfileDataOnTable with the club's note on the player; {} when there is none (the pop-up then keeps its own note).</summary>
        object GetClubPlayerNote(JToken p, HttpListenerRequest r)
        {
            var a = Acc.ById(Int(p, "player_internalid"));
            ClubNote n = null;
            lock (host.ClubNotes) if (a != null) host.ClubNotes.TryGetValue((Int(p, "club_internalid"), a.UserId), out n);
            return a == null || n == null ? new JObject() : Profile(a, n);
        }

        /// <summary>{UserId, ComplaintUserId, ComplaintUserName, ComplaintText, SkinID} -> 1 when filed in host.Complaints, 0 without a known reporter or a text.
        /// The client reads only that the call succeeded.</summary>
        object OtherUserComplaint(JToken p, HttpListenerRequest r)
        {
            var me = Acc.ById(Int(p, "UserId"));
            string text = Str(p, "ComplaintText");
            if (me == null || text.Length == 0) { ServerHost.Log($"[web] OtherUserComplaint refused: {(me == null ? "unknown reporter " + Str(p, "UserId") : "no text")}"); return 0; }
            var who = Acc.ById(Int(p, "ComplaintUserId"));
            var c = new Complaint
            {
                Made = DateTime.Now, UserId = me.UserId, User = me.UserName, SkinId = Int(p, "SkinID"), Text = text,
                ComplaintUserId = who?.UserId ?? Int(p, "ComplaintUserId"), ComplaintUserName = who?.UserName ?? Str(p, "ComplaintUserName"),
            };
            lock (host.Complaints) host.Complaints.Add(c);
            ServerHost.Log($"[web] {c.User} reports {c.ComplaintUserName} (id {c.ComplaintUserId}): {text}");
            return 1;
        }
        #endregion

        object GetMyActiveTableData(JToken p, HttpListenerRequest r)
        {
            string user = UserOf(p)?.UserName;
            var mtt = new JArray();
            return new JObject { ["TableListAll"] = new JArray(host.Lobby.ActiveFor(user).Select(t => host.Lobby.Row(t, user))), ["MTTList"] = mtt };
        }

        #region Profile (avatar, photo, nickname, My Account)
        /// <summary>How many times a player may change his nickname.</summary>
        public const int NickNameChanges = 3;

        /// <summary>{SkinId, UserId} -> {CostMessage}: the nickname changes the player has left.</summary>
        object GetNickNameChangeCount(JToken p, HttpListenerRequest r)
        {
            var a = UserOf(p);
            int left;
            lock (Acc) left = a == null ? 0 : Math.Max(0, NickNameChanges - a.NickNameChanges);
            return new JObject { ["CostMessage"] = left > 0 ? $"You can change your nickname {left} more time{(left == 1 ? "" : "s")}." : "You have no nickname changes left." };
        }

        /// <summary>{SkinId, UserId, NickName} -> 1 changed, 2 another player's nickname or user name, 3 no changes left,
        /// 0 no such player or not a nickname (6-12 letters, digits or _, as the client's pop-up says). The login name stays.</summary>
        object UpdateNickName(JToken p, HttpListenerRequest r)
        {
            var a = UserOf(p);
            string nick = Str(p, "NickName");
            if (a == null || nick.Length < 6 || nick.Length > 12 || !Regex.IsMatch(nick, "^[A-Za-z0-9_]+$")) { ServerHost.Log($"[web] UpdateNickName: '{nick}' refused"); return 0; }
            lock (Acc)
            {
                var owner = Acc.ByNickName(nick) ?? Acc.ByName(nick);
                if (owner != null && owner != a) { ServerHost.Log($"[web] UpdateNickName: '{nick}' is {owner.UserName}'s"); return 2; }
                if (a.NickNameChanges >= NickNameChanges) { ServerHost.Log($"[web] UpdateNickName: {a.UserName} has no changes left"); return 3; }
                a.NickName = nick;
                a.NickNameChanges++;
            }
            ServerHost.Log($"[web] {a.UserName} is now called {nick}");
            return 1;
        }

        /// <summary>{SkinId, UserId, AvatarName} -> 1 when kept as the player's picture (GetProfileImage, PLAYERS, MYAVATAR), else 0.</summary>
        object SavePlayerAvatar(JToken p, HttpListenerRequest r)
        {
            var a = UserOf(p);
            string name = Str(p, "AvatarName");
            if (a == null || name.Length == 0) return 0;
            lock (Acc) a.Avatar = name;
            ServerHost.Log($"[web] {a.UserName} takes the avatar {name}");
            return 1;
        }

        /// <summary>{SkinId, UserId, ImageData (base64)} -> the URL the photo is served at, now the player's picture; "" when no photo came.</summary>
        object UploadProfileImage(JToken p, HttpListenerRequest r)
        {
            var a = UserOf(p);
            byte[] photo;
            try { photo = Convert.FromBase64String(Str(p, "ImageData")); } catch (FormatException) { photo = null; }
            if (a == null || photo == null || photo.Length == 0) return "";
            lock (Acc) { a.Photo = photo; a.Avatar = host.BaseUrl + "profilephoto/" + a.UserId + ".jpg"; }
            ServerHost.Log($"[web] {a.UserName} uploads a photo of {photo.Length} bytes");
            return a.Avatar;
        }

        /// <summary>The career filter -> CareerTabData computed from the player's ring-game hands (Career.cs); null for no such player.</summary>
        object GetCareerTabData(JToken p, HttpListenerRequest r)
        {
            var a = UserOf(p);
            List<HandRecord> hands;
            lock (host.TableServer.Hands) hands = host.TableServer.Hands.ToList();
            return a == null ? null : Career.TabData(hands, a.UserId, p);
        }

        /// <summary>The pages of the profile: a player's uploaded photo, and My Account (myaccount/setSession2.asp?sid=Encrypt(user|password|skin|0|random)),
        /// which shows the account whose name and password the sid holds, or asks to log in again.</summary>
        bool ProfilePage(HttpListenerRequest req, out string body, out byte[] raw, out string type)
        {
            string path = req.Url.AbsolutePath;
            body = ""; raw = null; type = "text/html; charset=utf-8";
            if (path.StartsWith("/profilephoto/", StringComparison.OrdinalIgnoreCase))
            {
                var a = int.TryParse(Path.GetFileNameWithoutExtension(path), out int id) ? Acc.ById(id) : null;
                lock (Acc) raw = a?.Photo;
                type = "image/jpeg";
                return raw != null;
            }
            if (!path.EndsWith("/myaccount/setSession2.asp", StringComparison.OrdinalIgnoreCase)) return false;
            Account me = null;
            try
            {
                var sid = new Encryption().Decrypt(req.QueryString["sid"] ?? "").Split('|');
                var a = Acc.ByName(sid[0]);
                if (a != null && sid.Length > 2 && a.Password == sid[1]) me = a;
            }
            catch (Exception ex) when (ex is FormatException || ex is System.Security.Cryptography.CryptographicException) { }
            string H(object o) => WebUtility.HtmlEncode(Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture));
            if (me == null)
                body = "<!DOCTYPE html><html><head><title>BraroDex My Account</title></head><body><h1>My Account</h1><p>Your session has expired. Please log in again.</p></body></html>";
            else
                lock (Acc)
                    body = "<!DOCTYPE html><html><head><title>BraroDex My Account</title></head><body><h1>My Account</h1><table>"
                        + $"<tr><th>User name</th><td>{H(me.UserName)}</td></tr><tr><th>Nickname</th><td>{H(me.NickName)}</td></tr><tr><th>User ID</th><td>{me.UserId}</td></tr>"
                        + $"<tr><th>E-mail</th><td>{H(me.Email)}</td></tr><tr><th>Mobile</th><td>{H(me.Mobile)}</td></tr>"
                        + $"<tr><th>Chips</th><td>{H(ServerHost.Num(me.PlayerChip))}</td></tr><tr><th>Play chips</th><td>{H(ServerHost.Num(me.PlayerPlayChip))}</td></tr>"
                        + $"<tr><th>Tourney chips</th><td>{H(ServerHost.Num(me.PlayerTourneyChips))}</td></tr><tr><th>VIP chips</th><td>{H(ServerHost.Num(me.VIPChips))}</td></tr>"
                        + "</table></body></html>";
            return true;
        }
        #endregion
    }
}
