// Stand-in for BraroDex's game server and web API: the Cobra history pages the client opens in its web views (myaccount/*.asp on the BaseURL), made from CobraServer.Games and Stays.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using BraroDex.UtilityClasses;

namespace BraroDex.Server
{
    /// <summary>
    /// The pages and their sids as the client builds them:
    /// SessionHistoryReport.asp?sid=UserId (the player's stays at Cobra seats);
    /// DateWiseGameHistory.asp?sid=UserId (the player's games by date) or ?sid=UNIQUECODE|UserId (that game's score sheet);
    /// cobrafinalreport.asp and cobraHH.asp?sid=Encryption.Encrypt(UserEmail|hand id|random), the user as logged in (name or e-mail), the hand a THISHAND
    /// (the final report of the game the hand is in; the hand's details); hand id 0 (the menu's Final Report) means the player's latest game or hand.
    /// A sid that cannot be read (no number, no cipher text, no such account) is answered 400, an id no game has 404, both with a short plain text.
    /// </summary>
    sealed class CobraPages
    {
        readonly ServerHost host;
        List<CobraGameRecord> Games => host.CobraServer.Games;

        CobraPages(ServerHost host) { this.host = host; }

        /// <summary>The page for a GET of path, or null when the path is none of the Cobra pages.</summary>
        internal static (int Status, string Type, string Body)? Serve(ServerHost host, string path, string sid)
        {
            var pages = new CobraPages(host);
            sid = (sid ?? "").Trim();
            switch (path.ToLowerInvariant())
            {
                case "/myaccount/sessionhistoryreport.asp": return pages.Sessions(sid);
                case "/myaccount/datewisegamehistory.asp": return pages.History(sid);
                case "/myaccount/cobrafinalreport.asp": return pages.FinalReport(sid);
                case "/myaccount/cobrahh.asp": return pages.HandDetails(sid);
                default: return null;
            }
        }

        #region Sids
        Account ById(string s) => int.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out int id) ? host.Accounts.ById(id) : null;

        /// <summary>Encrypt(user|hand|random): the account and the hand id (the client writes its double hand id), or false.</summary>
        bool Decrypt(string sid, out Account a, out long hand)
        {
            a = null; hand = 0;
            string[] f;
            try { using (var e = new Encryption()) f = e.Decrypt(sid).Split('|'); }
            catch (Exception) { return false; }
            if (f.Length != 3 || !double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double h) || h < 0 || h != Math.Floor(h)) return false;
            hand = (long)h;
            return (a = host.Accounts.ByNameOrEmail(f[0].Trim())) != null;
        }

        /// <summary>A sid for cobraHH.asp as the client makes it, for the links of a score sheet.</summary>
        static string HandSid(Account a, long hand)
        {
            using (var e = new Encryption())
                return e.Encrypt(a.UserName + "|" + hand + "|" + RandomNumberGenerator.GetString("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", 11));
        }

        static (int, string, string) Error(int status, string text)
        {
            ServerHost.Log($"[web] Cobra page: {status} {text}");
            return (status, "text/plain; charset=utf-8", text);
        }

        static (int, string, string) Unreadable(string sid) => Error(400, "Error: the sid '" + sid + "' cannot be read.");
        #endregion

        #region HTML
        static string E(object o) => WebUtility.HtmlEncode(Convert.ToString(o, CultureInfo.InvariantCulture) ?? "");
        static string N(double d) => ServerHost.Num(d);
        static string T(DateTime? t) => t?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) ?? "";
        static string Money(string type) => type == "R" ? "real" : "play";
        static string Link(string href, object text) => $"<a href=\"{E(href)}\">{E(text)}</a>";
        /// <summary>A table row of cells already HTML.</summary>
        static string Row(string cell, IEnumerable<string> cells) => "<tr>" + string.Concat(cells.Select(c => $"<{cell}>{c}</{cell}>")) + "</tr>\n";
        static string Table(IEnumerable<string> head, IEnumerable<IEnumerable<string>> rows) =>
            "<table border=\"1\" cellpadding=\"4\">\n" + Row("th", head.Select(E)) + string.Concat(rows.Select(r => Row("td", r))) + "</table>\n";
        static string Card(int c) => c < 0 ? "" : new[] { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" }[c % 13] + "♣♦♥♠"[c / 13];

        static (int, string, string) Page(string title, string body) => (200, "text/html; charset=utf-8",
            $"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{E(title)}</title></head>\n<body>\n<h1>{E(title)}</h1>\n{body}</body></html>\n");

        static string GameLine(CobraGameRecord g) =>
            $"<p>Table {E(g.TableName)} ({Money(g.MoneyType)} money, fee {N(g.Fee)}). Started {T(g.Started)}; " +
            (g.Ended == null ? $"in progress, prize so far {N(g.Players.Sum(e => e.Fees))}." :
             g.Winner == null ? $"ended {T(g.Ended)} with nobody left." : $"ended {T(g.Ended)}: {E(g.Winner)} won {N(g.Prize)}.") + "</p>\n";

        static string Result(CobraEntryRecord e) =>
            e.Result == "WINNER" ? "winner" : e.Result == "OUT" ? "out" : e.Result == "LEFT" ? "left" : "playing";
        #endregion

        #region Pages
        /// <summary>sid=UserId: the player's stays at Cobra seats, newest first.</summary>
        (int, string, string) Sessions(string sid)
        {
            var a = ById(sid);
            if (a == null) return Unreadable(sid);
            lock (Games)
            {
                var stays = host.CobraServer.Stays.Where(s => s.UserId == a.UserId).Reverse().ToList();
                if (stays.Count == 0) return Page("Session history of " + a.UserName, "<p>No Cobra sessions yet.</p>\n");
                return Page("Session history of " + a.UserName, Table(
                    new[] { "Table", "Money", "Seat", "Sat", "Left", "Games", "Fees", "Won", "Net" },
                    stays.Select(s => new[] { E(s.TableName), Money(s.MoneyType), E(s.Seat), T(s.Sat), s.Left == null ? "seated" : T(s.Left),
                        string.Join(" ", s.Games.Select(g => Link($"DateWiseGameHistory.asp?sid={g}|{a.UserId}", g))), N(s.Fees), N(s.Won), N(s.Won - s.Fees) })));
            }
        }

        /// <summary>sid=UserId: the player's games by date, newest first; sid=UNIQUECODE|UserId: that game's score sheet.</summary>
        (int, string, string) History(string sid)
        {
            string[] f = sid.Split('|');
            var a = ById(f[^1]);
            long code = 0;
            if (a == null || f.Length > 2 || (f.Length == 2 && !long.TryParse(f[0], NumberStyles.None, CultureInfo.InvariantCulture, out code))) return Unreadable(sid);
            lock (Games)
            {
                if (f.Length == 2)
                {
                    var g = Games.FirstOrDefault(x => x.GameNo == code);
                    return g == null ? Error(404, "Error: no Cobra game " + code + ".") : Page("Cobra game " + g.GameNo, GameLine(g) + ScoreSheet(g, a));
                }
                var mine = Games.Where(g => g.Players.Any(e => e.UserId == a.UserId)).Reverse().ToList();
                var body = new StringBuilder();
                if (mine.Count == 0) body.Append("<p>No Cobra games yet.</p>\n");
                foreach (var day in mine.GroupBy(g => g.Started.Date))
                {
                    body.Append($"<h2>{day.Key:yyyy-MM-dd}</h2>\n");
                    body.Append(Table(new[] { "Time", "Game", "Table", "Money", "Players", "Rounds", "Fees", "Result" }, day.Select(g =>
                    {
                        var me = g.Players.Where(e => e.UserId == a.UserId).ToList();
                        var last = me[^1];
                        string result = Result(last) + (last.Result == "WINNER" ? " " + N(g.Prize) : ", " + last.Points + " points");
                        return new[] { g.Started.ToString("HH:mm:ss", CultureInfo.InvariantCulture), Link($"DateWiseGameHistory.asp?sid={g.GameNo}|{a.UserId}", g.GameNo),
                            E(g.TableName), Money(g.MoneyType), E(string.Join(", ", g.Players.Select(e => e.User).Distinct())), E(g.Rounds.Count), N(me.Sum(e => e.Fees)), E(result) };
                    })));
                }
                return Page("Cobra game history of " + a.UserName, body.ToString());
            }
        }

        /// <summary>A round a line: its hand (linked to its details), declarer and cobra, each player's score and total after it.</summary>
        static string ScoreSheet(CobraGameRecord g, Account viewer)
        {
            var cols = g.Players.Select(e => (e.Seat, e.UserId, e.User)).Distinct().ToList();
            string Name(CobraRoundRecord r, int seat) => r.Hands.FirstOrDefault(h => h.Seat == seat)?.User ?? "";
            var rows = g.Rounds.Select((r, i) => new[]
            {
                E(i + 1), Link("cobraHH.asp?sid=" + HandSid(viewer, r.HandNo), r.HandNo),
                r.Ended == null ? (g.Ended == null ? "being played" : "cut short") : E(Name(r, r.Declarer) + " (" + r.Hands.First(h => h.Seat == r.Declarer).HandPoints + ")"),
                E(r.Cobra == 0 ? "" : Name(r, r.Cobra)),
            }.Concat(cols.Select(c =>
            {
                var h = r.Hands.FirstOrDefault(x => x.Seat == c.Seat && x.UserId == c.UserId);
                return h == null || r.Ended == null ? "" : h.Cards.Count == 0 ? "left" : $"{h.Score} ({h.Total})";
            })));
            var head = new[] { "Round", "Hand", "Declarer (points)", "Cobra" }.Concat(cols.Select(c => c.User + (c.UserId == viewer.UserId ? " (you)" : "")));
            return "<p>Each player's score in the round, the total after it in brackets.</p>\n" + Table(head, rows) + FinalTable(g);
        }

        /// <summary>The players of a game: the winner, those still in, then the rest by points.</summary>
        static string FinalTable(CobraGameRecord g) => Table(new[] { "Seat", "Player", "Fees", "Points", "Result" },
            g.Players.OrderBy(e => e.Result == "WINNER" ? 0 : e.Result == "" ? 1 : 2).ThenBy(e => e.Points)
                .Select(e => new[] { E(e.Seat), E(e.User), N(e.Fees), E(e.Points), Result(e) }));

        /// <summary>Encrypt(user|hand|random): the final report of the game the hand is in (0: the player's latest game).</summary>
        (int, string, string) FinalReport(string sid)
        {
            if (!Decrypt(sid, out var a, out long hand)) return Unreadable(sid);
            lock (Games)
            {
                var g = hand == 0 ? Games.LastOrDefault(x => x.Players.Any(e => e.UserId == a.UserId)) : Games.FirstOrDefault(x => x.Rounds.Any(r => r.HandNo == hand));
                if (g == null && hand == 0) return Page("Final report", "<p>No Cobra games yet.</p>\n");
                if (g == null) return Error(404, "Error: no Cobra game has hand " + hand + ".");
                return Page("Final report of Cobra game " + g.GameNo, GameLine(g) + $"<p>Rounds played: {g.Rounds.Count(r => r.Ended != null)}.</p>\n" + FinalTable(g));
            }
        }

        /// <summary>Encrypt(user|hand|random): the round's hands as shown at the declare (0: the player's latest round); no cards while it is played.</summary>
        (int, string, string) HandDetails(string sid)
        {
            if (!Decrypt(sid, out var a, out long hand)) return Unreadable(sid);
            lock (Games)
            {
                var g = hand == 0 ? Games.LastOrDefault(x => x.Rounds.Any(r => r.Hands.Any(h => h.UserId == a.UserId))) : Games.FirstOrDefault(x => x.Rounds.Any(r => r.HandNo == hand));
                var r = g?.Rounds.LastOrDefault(x => hand == 0 ? x.Hands.Any(h => h.UserId == a.UserId) : x.HandNo == hand);
                if (r == null && hand == 0) return Page("Hand details", "<p>No Cobra hands yet.</p>\n");
                if (r == null) return Error(404, "Error: no Cobra hand " + hand + ".");
                string Name(int seat) => r.Hands.FirstOrDefault(h => h.Seat == seat)?.User ?? "";
                var body = new StringBuilder($"<p>Cobra game {Link($"DateWiseGameHistory.asp?sid={g.GameNo}|{a.UserId}", g.GameNo)}, round {g.Rounds.IndexOf(r) + 1}, " +
                    $"table {E(g.TableName)}. Dealt {T(r.Started)}, dealer {E(Name(r.Dealer))}.</p>\n");
                if (r.Ended == null)
                {
                    body.Append(g.Ended == null ? "<p>This round is being played.</p>\n" : "<p>This round was cut short: the game ended when players left.</p>\n");
                    body.Append(Table(new[] { "Seat", "Player" }, r.Hands.Select(h => new[] { E(h.Seat), E(h.User) })));
                }
                else
                {
                    var d = r.Hands.First(h => h.Seat == r.Declarer);
                    body.Append($"<p>{E(d.User)} declared with {d.HandPoints} points at {T(r.Ended)}; " +
                        (r.Cobra == 0 ? "no hand was as low: the declarer wins the round." : $"{E(Name(r.Cobra))} had as low or lower: the cobra wins the round.") + "</p>\n");
                    body.Append(Table(new[] { "Seat", "Player", "Cards", "Hand points", "Round score", "Total" }, r.Hands.Select(h => h.Cards.Count == 0
                        ? new[] { E(h.Seat), E(h.User), "left", "", "", "" }
                        : new[] { E(h.Seat), E(h.User) + (h.Seat == r.Winner ? " (winner)" : ""), E(string.Join(" ", h.Cards.Select(Card))), E(h.HandPoints), E(h.Score), E(h.Total) })));
                }
                return Page("Hand " + r.HandNo, body.ToString());
            }
        }
        #endregion
    }
}
