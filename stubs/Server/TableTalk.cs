// Stand-in for BraroDex's game server and web API: table talk shared by the ring and the Cobra tables - the CHAT, EMOJI, TABLEINFOWATCHER and kick MESSAGE lines as the client's readers split them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraroDex.Server
{
    static class TableTalk
    {
        /// <summary>CHAT text, seat (the client's) -> CHAT [1] user&gt;text [2] the sender's seat as the server knows it, -1 for a watcher; to everyone at the
        /// table, the sender too (the chat box shows only what comes back). Null (logged) for a blank text or a player banned from chat (BANCHAT).</summary>
        public static string Chat(string[] f, Account a, string ident, int seat, Action<string> log)
        {
            string text = f.Length > 1 ? f[1].Trim() : "";
            if (text.Length == 0) { log($"{ident}: blank CHAT not relayed"); return null; }
            if (a.ChatBanned) { log($"{ident} is banned from chat: CHAT '{text}' not relayed"); return null; }
            return $"CHAT\t{ident}>{text}\t{(seat > 0 ? seat : -1)}";
        }

        /// <summary>EMOJI user, target seat, emoji -> EMOJI [1] user [2] target seat [3] emoji [4] the sender's seat ([2] = [4]: the sender's own emoji).
        /// Null (logged) without a target seat or an emoji, or from a watcher: the readers fly the emoji from the sender's seat.</summary>
        public static string Emoji(string[] f, string ident, int seat, Action<string> log)
        {
            int target = f.Length > 2 && int.TryParse(f[2].Trim(), out int t) ? t : -1;
            string emoji = f.Length > 3 ? f[3].Trim() : "";
            if (seat < 1 || target < 1 || emoji.Length == 0) { log($"{ident}: EMOJI '{emoji}' to seat {target} from {(seat < 1 ? "a watcher" : "seat " + seat)} not relayed"); return null; }
            return $"EMOJI\t{ident}\t{target}\t{emoji}\t{seat}";
        }

        /// <summary>WATCHERINFO's answer: TABLEINFOWATCHER then one name|image URL field a watcher and an empty last field (the reader stops before the
        /// last field). The server keeps no avatars: the URL is empty.</summary>
        public static string Watchers(IEnumerable<string> names)
            => "TABLEINFOWATCHER\t" + string.Concat(names.Distinct(StringComparer.OrdinalIgnoreCase).Select(n => n + "|\t"));

        /// <summary>The chat-log line (MESSAGE [1]) the table reads after an administrator's KICK.</summary>
        public static string Kicked(string name) => $"MESSAGE\t{name} was removed from the table by the administrator.";

        /// <summary>KICK's field names the player by its name at the table or its user name, else by its seat number.</summary>
        public static bool Names(string who, string name, string user, int seat)
            => string.Equals(who, name, StringComparison.OrdinalIgnoreCase) || string.Equals(who, user, StringComparison.OrdinalIgnoreCase) || who == seat.ToString();
    }
}
