// Stand-in for BraroDex's game server and web API: the HTTP web API (POST .../<Method> with a JSON body), the Cobra history pages (CobraPages) and the plain web pages.
using System;
using System.Collections.Generic;
using System.Globalization;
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
                ["GetVersion"] = (p, r) => host.AppVersion,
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
                ["ActiveTblListCount"] = (p, r) => host.Lobby.ActiveFor(UserOf(p)?.UserName).Count + host.Lobby.ActiveTourneyRows(UserOf(p)?.UserName).Count,
                ["GetMyActiveTableData"] = GetMyActiveTableData,
                ["GetHomeTabTourney"] = (p, r) => new JObject { ["TourneyList"] = new JArray(host.Lobby.Tourneys.Select(t => host.Lobby.TourneyRow(t, UserOf(p)?.UserName))) },
                ["GetTournamentInfo"] = (p, r) => host.Lobby.TourneyInfo(Str(p, "TourId"), UserOf(p)?.UserName),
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
                ["ChangePassword"] = ChangePassword,
                ["SendFeedback"] = SendFeedback,
                ["GetFeedbackList"] = GetFeedbackList,
                ["GetHandDetailsData"] = (p, r) => HandDetails(p, false),
                ["GetTourneyHandDetailsData"] = (p, r) => HandDetails(p, true),
                ["GetHandVisualizerData"] = GetHandVisualizerData,
            };
            host.Cashier.AddTo(methods);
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
                if ((req.HttpMethod == "GET" || req.HttpMethod == "HEAD") && host.Cashier.GatewayPage(path, req.QueryString["OrderId"]) is string gateway)
                {
                    ServerHost.Log($"[web] GET {req.Url.PathAndQuery}");
                    type = "text/html; charset=utf-8"; body = gateway;
                }
                else if (methods.TryGetValue(name, out var m))
                {
                    ServerHost.Log($"[web] {req.HttpMethod} {name} {Shorten(raw)}");
                    var result = m(Payload(raw), req);
                    body = JsonConvert.SerializeObject(result);
                    ServerHost.Log($"[web] {name} -> {Shorten(body)}");
                }
                else if ((req.HttpMethod == "GET" || req.HttpMethod == "HEAD") && ProfilePage(req, out body, out bytes, out type))
                    ServerHost.Log($"[web] GET {req.Url.AbsolutePath} -> {type}");
                else if ((req.HttpMethod == "GET" || req.HttpMethod == "HEAD") && CobraPages.Serve(host, path, req.QueryString["sid"]) is { } page)
                {
                    ServerHost.Log($"[web] GET {req.Url.PathAndQuery}");
                    (status, type, body) = page;
                }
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

        #region Profile: password and feedback
        /// <summary>{UserId, OldPassword, NewPassword} -> 1 when the old password is the account's and the new one is set, else 0.</summary>
        object ChangePassword(JToken p, HttpListenerRequest r)
        {
            var me = UserOf(p);
            string pwd = Str(p, "NewPassword");
            lock (Acc)
            {
                if (me == null || me.Password != Str(p, "OldPassword") || pwd.Length == 0) { ServerHost.Log($"[web] ChangePassword refused for {me?.UserName ?? "unknown user " + Str(p, "UserId")}"); return 0; }
                me.Password = pwd;
            }
            ServerHost.Log($"[web] {me.UserName} changed the password");
            return 1;
        }

        /// <summary>{UserId, SkinId, FeedbackType, Message} -> 1 when kept in host.Feedback, 0 without a known player or a message.</summary>
        object SendFeedback(JToken p, HttpListenerRequest r)
        {
            var me = UserOf(p);
            string text = Str(p, "Message");
            if (me == null || text.Length == 0) { ServerHost.Log($"[web] SendFeedback refused: {(me == null ? "unknown player " + Str(p, "UserId") : "no message")}"); return 0; }
            lock (host.Feedback) host.Feedback.Add(new Feedback { Made = DateTime.Now, UserId = me.UserId, User = me.UserName, SkinId = Int(p, "SkinId"), Type = Str(p, "FeedbackType"), Text = text });
            ServerHost.Log($"[web] feedback from {me.UserName} ({Str(p, "FeedbackType")}): {text}");
            return 1;
        }

        /// <summary>{UserId} -> FeedBackData: the player's feedback, newest first, each its type and its text followed by its replies.</summary>
        object GetFeedbackList(JToken p, HttpListenerRequest r)
        {
            var me = UserOf(p);
            lock (host.Feedback)
                return new JObject
                {
                    ["ObjFeedBackList"] = new JArray(host.Feedback.Where(f => me != null && f.UserId == me.UserId).Reverse().Select(f => new JObject
                    {
                        ["FeedbackTypeDetail"] = f.Type, ["Message"] = f.Text + string.Concat(f.Replies.Select(x => "\nReply: " + x)),
                    })),
                };
        }
        #endregion

        #region Hand history and visualizer (from TableServer.Hands)
        static string Date(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        static readonly string[] Streets = { "PREFLOP", "FLOP", "TURN", "RIVER" };

        /// <summary>{HandId, GameId, TournamentId} -> {ObjGamestatus: rows}, one row a street the hand reached (GameStatus 0 pre-flop .. 3 river) and one for
        /// the result (4): ActionValues the board so far as card numbers ("" before the flop), or the winning hand's name on the result row; ActionAmount
        /// the pot as the street starts, the whole pot on the result row; TransDate when the street began; GHH the players' actions (ActionType the
        /// recorded verb, ALLIN for an all-in, WINNER on the result row) with PlayerCurrentCredit the stack after it. No such hand: an empty ObjGamestatus.
        /// GetTourneyHandDetailsData finds the hands of the tournament tables (of TournamentId when given), GetHandDetailsData those of the ring tables.</summary>
        object HandDetails(JToken p, bool tourney)
        {
            long no = long.TryParse(Str(p, "HandId"), out long n) ? n : 0;
            int game = Int(p, "GameId");
            HandRecord h;
            string tid = Str(p, "TournamentId");
            bool TourneyHand(HandRecord x) => x.GameId is "8" or "9" or "10" or "11" && (tid.Length == 0 || (x.TableId / 10).ToString() == tid);     // a tournament's table id is its id and a digit
            lock (host.TableServer.Hands) h = host.TableServer.Hands.FirstOrDefault(x => x.HandNo == no && (tourney ? TourneyHand(x) : !TourneyHand(x) && (game == 0 || x.GameId == game.ToString())));
            var rows = new JArray();
            if (h == null) { ServerHost.Log($"[web] {(tourney ? "tournament " + Str(p, "TournamentId") + " " : "")}hand {no} of GameID {game}: not found"); return new JObject { ["ObjGamestatus"] = rows }; }
            var stack = h.Players.ToDictionary(x => x.Seat, x => x.StartChips);
            var userId = h.Players.ToDictionary(x => x.Seat, x => x.UserId.ToString());
            string Position(int seat) => seat == h.Button ? "D" : seat == h.SmallBlindSeat ? "SB" : seat == h.BigBlindSeat ? "BB" : "";
            JObject Row(int seat, string user, string type, double amount, double credit) => new JObject
            {
                ["Userid"] = userId.TryGetValue(seat, out var id) ? id : "", ["Nickname"] = user, ["PlayerPosition"] = Position(seat),
                ["PlayerCurrentCredit"] = credit, ["ActionType"] = type, ["ActionAmount"] = amount,
            };
            double pot = 0;
            DateTime at = h.Started;
            for (int street = 0; street < 4 && (street == 0 || h.Board.Count >= street + 2); street++)
            {
                var acts = h.Actions.Where(a => a.Street == Streets[street]).ToList();
                if (street > 0 && acts.Count > 0) at = acts[0].At;
                var ghh = new JArray();
                double put = 0;
                foreach (var a in acts)
                {
                    double d = a.Verb == "RETURN" ? -a.Amount : a.Amount;
                    stack[a.Seat] = Math.Round(stack[a.Seat] - d, 2);
                    put += d;
                    ghh.Add(Row(a.Seat, a.User, a.AllIn ? "ALLIN" : a.Verb, a.Amount, stack[a.Seat]));
                }
                rows.Add(new JObject
                {
                    ["GameStatus"] = street.ToString(), ["ActionValues"] = string.Join(" ", h.Board.Take(street == 0 ? 0 : street + 2)),
                    ["ActionAmount"] = Math.Round(pot, 2), ["TransDate"] = Date(at), ["GHH"] = ghh,
                });
                pot += put;
            }
            rows.Add(new JObject
            {
                ["GameStatus"] = "4", ["ActionValues"] = h.Winners.Select(w => w.HandName).FirstOrDefault() ?? "",
                ["ActionAmount"] = Math.Round(h.Winners.Sum(w => w.Amount) + h.Rake, 2), ["TransDate"] = Date(h.Ended),
                ["GHH"] = new JArray(h.Winners.Select(w => Row(w.Seat, w.User, "WINNER", w.Amount, h.Players.First(x => x.Seat == w.Seat).EndChips))),
            });
            return new JObject { ["ObjGamestatus"] = rows };
        }

        /// <summary>{SkinID, GameID, UserId, StartDate, EndDate (yyyy-MM-dd, both days included), WonHands, LostHands, SessionId, TableId}
        /// -> {ObjHandVisualizerList: the player's hands, newest first}. With a SessionId (and/or TableId), as the popup opened at a table sends, the hands
        /// of that table session, whatever the game and dates; else the hands of GameID between the dates. WonHands: those he won a pot of; LostHands:
        /// the others. Each hand's HandCommands are its table lines as he saw them (his own cards dealt face up); WinnerCards the main pot winner's hole
        /// cards when he saw them. No hand: an empty ObjHandVisualizerList, which the client answers with "no hand found".</summary>
        object GetHandVisualizerData(JToken p, HttpListenerRequest r)
        {
            var me = Acc.ById(Int(p, "UserId"));
            long session = long.TryParse(Str(p, "SessionId"), out long s) ? s : 0;
            int table = Int(p, "TableId"), game = Int(p, "GameID");
            bool won = Str(p, "WonHands").ToLowerInvariant() == "true", lost = Str(p, "LostHands").ToLowerInvariant() == "true";
            DateTime? Day(string name) => DateTime.TryParseExact(Str(p, name), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;
            DateTime? from = Day("StartDate"), to = Day("EndDate");
            List<(HandRecord Hand, HandSeatRecord Seat)> hands;
            lock (host.TableServer.Hands)
                hands = host.TableServer.Hands
                    .Select(h => (Hand: h, Seat: me == null ? null : h.Players.FirstOrDefault(x => x.UserId == me.UserId)))
                    .Where(x => x.Seat != null)
                    .Where(x => session > 0 || table > 0
                        ? (session == 0 || x.Seat.SessionId == session) && (table == 0 || x.Hand.TableId == table)
                        : (game == 0 || x.Hand.GameId == game.ToString()) && (from == null || x.Hand.Started.Date >= from) && (to == null || x.Hand.Started.Date <= to))
                    .Where(x => won == lost || x.Hand.Winners.Any(w => w.Seat == x.Seat.Seat) == won)
                    .Reverse().ToList();
            ServerHost.Log($"[web] GetHandVisualizerData: {hands.Count} hand(s) of {me?.UserName ?? "unknown player " + Str(p, "UserId")}");
            return new JObject { ["ObjHandVisualizerList"] = new JArray(hands.Select(x => VisualizerHand(x.Hand, x.Seat))) };
        }

        static JObject VisualizerHand(HandRecord h, HandSeatRecord me)
        {
            var main = h.Winners.FirstOrDefault();
            bool seen = main != null && (main.Seat == me.Seat || h.Lines.Any(l => l.StartsWith("ALLPLAYERCARDS\t" + main.Seat + "\t")));
            return new JObject
            {
                ["HandID"] = h.HandNo.ToString(), ["WinnerName"] = string.Join(", ", h.Winners.Select(w => w.User).Distinct()),
                ["PotValue"] = Math.Round(h.Winners.Sum(w => w.Amount) + h.Rake, 2),
                ["WinnerCards"] = seen ? string.Join(" ", h.Players.First(x => x.Seat == main.Seat).Cards) : "",
                ["GameID"] = h.GameId, ["tableid"] = h.TableId, ["TableName"] = h.TableName, ["Maxplayers"] = h.MaxPlayers, ["IsAnonymous"] = h.Anonymous,
                ["Blinds"] = ServerHost.Num(h.SmallBlind) + "/" + ServerHost.Num(h.BigBlind), ["SessionId"] = me.SessionId, ["TourneyID"] = 0, ["TourneyName"] = "",
                ["HandCommands"] = new JArray(h.LinesSeenBy(me.Seat)),
            };
        }
        #endregion

        object GetMyActiveTableData(JToken p, HttpListenerRequest r)
        {
            string user = UserOf(p)?.UserName;
            var mtt = host.Lobby.ActiveTourneyRows(user);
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
