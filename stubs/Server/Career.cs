// Stand-in for BraroDex's game server and web API: a player's career (GetCareerTabData), computed from the ring-game hands he played (TableServer.Hands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BraroDex.Server
{
    /// <summary>
    /// The career page's figures, in percent: VPIP (hands he put chips in before the flop of his own will: a call or a raise, not a blind),
    /// PFR (hands he raised before the flop), WTSD (of the hands in which he saw the flop, those he took to the showdown), WSSD (of his
    /// showdowns, those he won chips at), 3-bet (of the hands in which he first acted before the flop facing exactly one raise, those he
    /// re-raised) and C-bet (of the hands in which he made the last raise before the flop and nobody bet the flop before him, those he bet).
    /// The list has one session per table and day (its id is its first hand's number) with its hands and the chips won or lost; the graph
    /// one point per day with the chips won or lost that day.
    /// </summary>
    public static class Career
    {
        /// <summary>The career's game filter (FilterMainType G, FilterSubType as Career.OnClubTap sets it) -> GameIDs; none or unknown: every game.
        /// Tournament hands (FilterMainType T) are not played on the ring tables, so they find none.</summary>
        static readonly Dictionary<string, string> SubTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["Texas"] = "1", ["Omaha"] = "2", ["OmahaHilo"] = "3", ["BIGO"] = "", ["TexasRIT"] = "13", ["OmahaRIT"] = "14",
            ["Omaha5Card"] = "18", ["OmahaRIT5Card"] = "19", ["Omaha6Card"] = "23", ["OmahaRIT6Card"] = "24", ["Omaha7Card"] = "25", ["OmahaRIT7Card"] = "26",
        };

        /// <summary>The filter {UserId, ReportType, StartDate, EndDate, GraphStartDate, GraphEndDate (MM/dd/yyyy, ends excluded), FilterMainType, FilterSubType}
        /// -> CareerTabData for the account's hands.</summary>
        public static JObject TabData(IEnumerable<HandRecord> all, int userId, JToken filter)
        {
            string main = WebApi.Str(filter, "FilterMainType"), sub = WebApi.Str(filter, "FilterSubType");
            var mine = all.Where(h => h.Players.Any(p => p.UserId == userId)
                && !main.Equals("T", StringComparison.OrdinalIgnoreCase) && (!SubTypes.TryGetValue(sub, out var id) || h.GameId == id)).ToList();
            DateTime from = Day(filter, "StartDate", DateTime.MinValue), to = Day(filter, "EndDate", DateTime.MaxValue);
            DateTime graphFrom = Day(filter, "GraphStartDate", from), graphTo = Day(filter, "GraphEndDate", to);
            var hands = mine.Where(h => h.Started >= from && h.Started < to).Select(h => new Played(h, userId)).ToList();

            return new JObject
            {
                ["VPIP"] = Percent(hands.Count(h => h.Vpip), hands.Count),
                ["PFR"] = Percent(hands.Count(h => h.Pfr), hands.Count),
                ["WTSD"] = Percent(hands.Count(h => h.SawFlop && h.Showdown), hands.Count(h => h.SawFlop)),
                ["WSSD"] = Percent(hands.Count(h => h.Showdown && h.Won > 0), hands.Count(h => h.Showdown)),
                ["BET3"] = Percent(hands.Count(h => h.ThreeBet == true), hands.Count(h => h.ThreeBet != null)),
                ["CBET"] = Percent(hands.Count(h => h.CBet == true), hands.Count(h => h.CBet != null)),
                ["CareerClubGameList"] = new JArray(hands.GroupBy(h => (h.Hand.TableId, h.Hand.Started.Date)).OrderByDescending(g => g.Min(h => h.Hand.Started)).Select(g => new JObject
                {
                    ["StartDate"] = g.Min(h => h.Hand.Started), ["Sessionid"] = g.Min(h => h.Hand.HandNo).ToString(CultureInfo.InvariantCulture),
                    ["HandsCount"] = g.Count(), ["Balance"] = Math.Round(g.Sum(h => h.Net), 2),
                })),
                ["CareerGraphDataList"] = new JArray(mine.Where(h => h.Started >= graphFrom && h.Started < graphTo).GroupBy(h => h.Started.Date).OrderBy(g => g.Key)
                    .Select(g => new JObject { ["Date"] = g.Key, ["Balance"] = Math.Round(g.Sum(h => new Played(h, userId).Net), 2) })),
            };
        }

        static DateTime Day(JToken filter, string name, DateTime none)
            => DateTime.TryParseExact(WebApi.Str(filter, name), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : none;

        static double Percent(int part, int whole) => whole == 0 ? 0 : Math.Round(100.0 * part / whole, 2);

        /// <summary>One hand as the player played it.</summary>
        sealed class Played
        {
            public readonly HandRecord Hand;
            public readonly bool Vpip, Pfr, SawFlop, Showdown;
            /// <summary>Null when he had no chance to (re-raise, continue his raise).</summary>
            public readonly bool? ThreeBet, CBet;
            public readonly double Won, Net;

            public Played(HandRecord h, int userId)
            {
                Hand = h;
                int seat = h.Players.First(p => p.UserId == userId).Seat;
                var pre = h.Actions.Where(a => a.Street == "PREFLOP").ToList();
                var own = h.Actions.Where(a => a.Seat == seat).ToList();
                Vpip = pre.Any(a => a.Seat == seat && (a.Verb == "CALL" || a.Verb == "RAISE" || a.Verb == "BET"));
                Pfr = pre.Any(a => a.Seat == seat && (a.Verb == "RAISE" || a.Verb == "BET"));
                bool folded = own.Any(a => a.Verb == "FOLD");
                SawFlop = h.Board.Count >= 3 && !pre.Any(a => a.Seat == seat && a.Verb == "FOLD");
                Showdown = !folded && h.Winners.Any(w => w.HandName != "");
                Won = h.Winners.Where(w => w.Seat == seat).Sum(w => w.Amount);
                Net = Won + own.Where(a => a.Verb == "RETURN").Sum(a => a.Amount) - own.Where(a => a.Verb != "RETURN").Sum(a => a.Amount);

                int raises = 0;
                foreach (var a in pre)
                {
                    if (a.Seat == seat && a.Verb != "SB" && a.Verb != "BB" && a.Verb != "STRADDLE")
                    {
                        if (raises == 1) ThreeBet = a.Verb == "RAISE";
                        break;
                    }
                    if (a.Verb == "RAISE" || a.Verb == "BET") raises++;
                }
                var lastRaise = pre.LastOrDefault(a => a.Verb == "RAISE" || a.Verb == "BET");
                var flop = h.Actions.Where(a => a.Street == "FLOP").ToList();
                int first = flop.FindIndex(a => a.Seat == seat);
                if (lastRaise?.Seat == seat && SawFlop && first >= 0 && !flop.Take(first).Any(a => a.Verb == "BET"))
                    CBet = flop[first].Verb == "BET";
            }
        }
    }
}
