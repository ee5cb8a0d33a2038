// Stand-in for BraroDex's game server and web API: the main ("DB") socket - tab-separated text lines, one command per line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BraroDex.Server
{
    /// <summary>One client connection; bound to an account by its first CREDITINFO line.</summary>
    sealed class DbSession
    {
        public TcpClient Client; public NetworkStream Stream; public Account Account; public string Peer;
        readonly object sendLock = new object();

        public void Send(string line)
        {
            ServerHost.Log($"[db {Peer}] <- {line}");
            var bytes = Encoding.UTF8.GetBytes(line + "\n");
            lock (sendLock) Stream.Write(bytes, 0, bytes.Length);
        }
    }

    sealed class DbSocketServer : IDisposable
    {
        readonly ServerHost host;
        readonly TcpListener listener;
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        readonly List<DbSession> sessions = new List<DbSession>();
        public readonly List<string> ErrorLog = new List<string>();
        public int Port { get; }

        public DbSocketServer(ServerHost host, int port)
        {
            this.host = host;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        async Task AcceptLoop()
        {
            while (!cts.IsCancellationRequested)
            {
                TcpClient c;
                try { c = await listener.AcceptTcpClientAsync(cts.Token); }
                catch { return; }
                var s = new DbSession { Client = c, Stream = c.GetStream(), Peer = c.Client.RemoteEndPoint?.ToString() };
                lock (sessions) sessions.Add(s);
                ServerHost.Log($"[db {s.Peer}] connected");
                _ = Task.Run(() => ReadLoop(s));
            }
        }

        async Task ReadLoop(DbSession s)
        {
            try
            {
                await ServerHost.ReadLines(s.Stream, cts.Token, line => Handle(s, line));
            }
            catch (Exception ex) when (!(ex is OperationCanceledException)) { ServerHost.Log($"[db {s.Peer}] error: {ex.Message}"); }
            catch { }
            lock (sessions) sessions.Remove(s);
            try { s.Client.Close(); } catch { }
            ServerHost.Log($"[db {s.Peer}] closed");
        }

        void Handle(DbSession s, string line)
        {
            ServerHost.Log($"[db {s.Peer}] -> {line}");
            string[] f = line.Split('\t');
            switch (f[0].Trim().ToUpperInvariant())
            {
                case "CREDITINFO":
                    if (f.Length > 1 && f[1].Trim().Length > 0)
                    {
                        var a = host.Accounts.ByNameOrEmail(f[1]);
                        if (a == null) { ServerHost.Log($"[db {s.Peer}] CREDITINFO for unknown user '{f[1]}'"); return; }
                        if (s.Account != a)
                        {
                            ServerHost.Log($"[db {s.Peer}] bound to {a.UserName}");
                            LogOut(a, s, "LOGOUT");                                             // logged in here: his other sessions are logged out
                            if (host.Maintenance) s.Send("MAINTANANCE");
                        }
                        s.Account = a;
                    }
                    if (s.Account != null) SendCredit(s, s.Account);
                    break;
                case "LOGGEDOUTPLAYER":
                    if (s.Account != null) ServerHost.Log($"[db {s.Peer}] {s.Account.UserName} logged out");
                    s.Account = null;
                    break;
                case "REFILLPLAYMONEY":
                    {
                        var a = f.Length > 1 && f[1].Trim().Length > 0 ? host.Accounts.ByNameOrEmail(f[1]) : s.Account;
                        if (a != null) { host.Accounts.RefillPlayMoney(a); SendCredit(s, a); }              // the balances it asks for next
                        break;
                    }
                case "APPSERRORLOG":
                    lock (ErrorLog) ErrorLog.Add(line);
                    break;
                case "PLAYERLOCAITON":
                    if (s.Account != null && f.Length > 2) lock (host.Accounts) { s.Account.Latitude = f[1]; s.Account.Longitude = f[2]; }
                    break;
                case "BROADCASTINVITATION": Invite(s, f); break;
                case "BANCHAT": case "UNBANCHAT": BanChat(s, f, f[0].Trim().ToUpperInvariant() == "BANCHAT"); break;
                case "REGISTERPLAYER": RegisterPlayer(s, f); break;
                case "UNREGISTERPLAYER": UnregisterPlayer(s, f); break;
                default:
                    ServerHost.Log($"[db {s.Peer}] unknown verb {f[0]} ignored");
                    break;
            }
        }

        /// <summary>BROADCASTINVITATION skin, text: GSMBROADCASTINVITATION [1] text on the table sockets (ring and Cobra) of the other players of the skin
        /// logged in here, or on the main socket of one at no table.</summary>
        void Invite(DbSession s, string[] f)
        {
            string text = string.Join(" ", f.Skip(2)).Trim();
            if (s.Account == null || text.Length == 0) { ServerHost.Log($"[db {s.Peer}] BROADCASTINVITATION {(s.Account == null ? "before CREDITINFO" : "without a text")}, ignored"); return; }
            int skin = f.Length > 1 && int.TryParse(f[1].Trim(), out int k) ? k : s.Account.SkinID;
            List<DbSession> others;
            lock (sessions) others = sessions.Where(x => x.Account != null && x.Account != s.Account && x.Account.SkinID == skin).ToList();
            string line = "GSMBROADCASTINVITATION\t" + text;
            int sockets = 0;
            foreach (var o in others)                                                          // at a table: there; else (the lobby) on the main socket
            {
                int n = host.TableServer.SendTo(o.Account, line) + host.CobraServer.SendTo(o.Account, line);
                if (n == 0) o.Send(line);
                sockets += n;
            }
            ServerHost.Log($"[db {s.Peer}] {s.Account.UserName} invites: {others.Count} other players logged in, {sockets} table sockets");
        }

        /// <summary>BANCHAT / UNBANCHAT NICKNAME user: sets the account's chat ban (its table CHAT is not relayed); for oneself (the client's
        /// "block chat" setting) or, from an administrator, for anyone.</summary>
        void BanChat(DbSession s, string[] f, bool ban)
        {
            var a = f.Length > 2 && f[1].Trim().ToUpperInvariant() == "NICKNAME" ? host.Accounts.ByNameOrEmail(f[2].Trim()) : null;
            if (a == null || s.Account == null || (a != s.Account && !s.Account.IsAdmin)) { ServerHost.Log($"[db {s.Peer}] {f[0]} for '{(f.Length > 2 ? f[2] : "")}' ignored ({(a == null ? "no such player" : "not allowed")})"); return; }
            lock (host.Accounts) a.ChatBanned = ban;
            ServerHost.Log($"[db {s.Peer}] {a.UserName}'s table chat is {(ban ? "banned" : "allowed again")}");
        }

        /// <summary>A line to every main socket bound to the account.</summary>
        public void SendTo(Account a, string line)
        {
            List<DbSession> mine;
            lock (sessions) mine = sessions.Where(x => x.Account == a).ToList();
            foreach (var s in mine) try { s.Send(line); } catch (Exception ex) { ServerHost.Log($"[db {s.Peer}] {line} not sent: {ex.Message}"); }
        }

        /// <summary>CREDITINFO to every main socket bound to the account.</summary>
        public void SendCredit(Account a)
        {
            List<DbSession> mine;
            lock (sessions) mine = sessions.Where(x => x.Account == a).ToList();
            foreach (var s in mine) SendCredit(s, a);
        }

        /// <summary>REGISTERPLAYER tourney, user, ticket, R, ip, pay, device: registers the logged-in player if the tournament takes entries and he
        /// pays as he chose (O: a freeroll; RM: buy-in and fee in cash; TC: its tourney chips; VP: its VIP points; TK: his ticket for it, used up).
        /// Answers REGISTERPLAYER tourney OK, or FAILED and why.</summary>
        void RegisterPlayer(DbSession s, string[] f)
        {
            var a = s.Account;
            var t = host.Lobby.TourneyById(f.Length > 1 ? f[1].Trim() : "");
            string pay = f.Length > 6 ? f[6].Trim().ToUpperInvariant() : "", ticket = f.Length > 3 ? f[3].Trim() : "", why = null;
            lock (host.Accounts) lock (host.Lobby)
            {
                if (t == null || a == null) why = t == null ? "No such tournament." : "Not logged in.";
                else if (f.Length > 2 && host.Accounts.ByNameOrEmail(f[2].Trim()) != a) why = "Not logged in as " + f[2].Trim() + ".";
                else if (!Lobby.TakesEntries(t)) why = "Registration is closed.";
                else if (t.Registered.Contains(a.UserName)) why = "Already registered.";
                else if (t.Registered.Count >= t.MaxPlayers) why = "The tournament is full.";
                else if (!CanPay(t, a, pay, ticket)) why = "The entry cannot be paid that way.";
                else
                {
                    if (pay == "RM") a.PlayerChip -= t.BuyIn + t.Fee;
                    if (pay == "TC") a.PlayerTourneyChips -= t.TourneyChips;
                    if (pay == "VP") a.VIPChips -= t.VipPoints;
                    if (pay == "TK") t.Tickets.Remove(ticket);
                    t.Registered.Add(a.UserName);
                    t.Paid[a.UserName] = pay == "TK" ? "TK:" + ticket : pay;
                }
            }
            ServerHost.Log($"[db {s.Peer}] {a?.UserName} registers for {t?.Name ?? f.ElementAtOrDefault(1)} ({pay}): {why ?? "registered"}");
            s.Send($"REGISTERPLAYER\t{(f.Length > 1 ? f[1].Trim() : "")}\t" + (why == null ? "OK" : "FAILED\t" + why));
            if (why == null) host.Tourneys.Registered(t);
        }

        static bool CanPay(Tourney t, Account a, string pay, string ticket)
        {
            double fee = t.BuyIn + t.Fee;
            switch (pay)
            {
                case "O": return fee == 0;
                case "RM": return fee > 0 && a.PlayerChip >= fee;
                case "TC": return t.TourneyChips > 0 && a.PlayerTourneyChips >= t.TourneyChips;
                case "VP": return t.VipPoints > 0 && a.VIPChips >= t.VipPoints;
                case "TK": return t.Tickets.TryGetValue(ticket, out var owner) && owner == a.UserName;
                default: return false;
            }
        }

        /// <summary>UNREGISTERPLAYER tourney, M: takes the logged-in player off a tournament that has not started and gives back what he paid
        /// (a ticket goes back to him). Answers UNREGISTERPLAYER tourney OK, or FAILED and why.</summary>
        void UnregisterPlayer(DbSession s, string[] f)
        {
            var a = s.Account;
            var t = host.Lobby.TourneyById(f.Length > 1 ? f[1].Trim() : "");
            string why = null;
            lock (host.Accounts) lock (host.Lobby)
            {
                if (t == null || a == null) why = t == null ? "No such tournament." : "Not logged in.";
                else if (!t.Registered.Contains(a.UserName)) why = "Not registered.";
                else if (t.Status != "Registering") why = "The tournament has started.";
                else
                {
                    string paid = t.Paid.TryGetValue(a.UserName, out var p) ? p : "O";
                    if (paid == "RM") a.PlayerChip += t.BuyIn + t.Fee;
                    if (paid == "TC") a.PlayerTourneyChips += t.TourneyChips;
                    if (paid == "VP") a.VIPChips += t.VipPoints;
                    if (paid.StartsWith("TK:")) t.Tickets[paid.Substring(3)] = a.UserName;
                    t.Registered.Remove(a.UserName);
                    t.Paid.Remove(a.UserName);
                }
            }
            ServerHost.Log($"[db {s.Peer}] {a?.UserName} unregisters from {t?.Name ?? f.ElementAtOrDefault(1)}: {why ?? "entry given back"}");
            s.Send($"UNREGISTERPLAYER\t{(f.Length > 1 ? f[1].Trim() : "")}\t" + (why == null ? "OK" : "FAILED\t" + why));
        }

        void SendCredit(DbSession s, Account a)
        {
            string line;
            lock (host.Accounts) line = $"CREDITINFO\t{ServerHost.Num(a.PlayerChip)}\t{ServerHost.Num(a.PlayerPlayChip)}\t{ServerHost.Num(a.VIPChips)}\t{ServerHost.Num(a.PlayerTourneyChips)}";
            s.Send(line);
        }

        /// <summary>Tells every session of account a other than except (line: LOGOUT, logged in elsewhere; KICKED) and logs them out.</summary>
        public void LogOut(Account a, DbSession except, string line)
        {
            List<DbSession> others;
            lock (sessions) others = sessions.Where(x => a != null && x.Account == a && x != except).ToList();
            foreach (var o in others)
            {
                o.Account = null;
                try { o.Send(line); } catch (Exception ex) { ServerHost.Log($"[db {o.Peer}] {line} not sent: {ex.Message}"); }
            }
        }

        /// <summary>Sends line to every session of a logged-in player.</summary>
        public void SendAll(string line)
        {
            List<DbSession> bound;
            lock (sessions) bound = sessions.Where(x => x.Account != null).ToList();
            foreach (var o in bound) try { o.Send(line); } catch (Exception ex) { ServerHost.Log($"[db {o.Peer}] {line} not sent: {ex.Message}"); }
        }

        public void Dispose()
        {
            cts.Cancel();
            try { listener.Stop(); } catch { }
            lock (sessions) foreach (var s in sessions) try { s.Client.Close(); } catch { }
        }
    }
}
