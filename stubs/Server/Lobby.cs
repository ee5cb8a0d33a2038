// Stand-in for BraroDex's game server and web API: ring tables, tournaments, home-page content, game and country lists, and the lobby filter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BraroDex.Server
{
    public sealed class RingTable
    {
        public int Id, MaxPlayers;
        public string GameId, Name, MoneyType, StakeType, Speed, Password = "", ColorCode = "#37c766";
        public double SB, BB, MinBuy, MaxBuy, RakePercent = 5, MaxRake = 3, CobraFee, PointValue, AvgPot;
        public bool BadBeat, Anonymous, ForceRIT, Gps;
        /// <summary>seat -> user name; filled by the table server.</summary>
        public readonly Dictionary<int, string> Seats = new Dictionary<int, string>();
        public readonly List<string> Waiting = new List<string>();
        public readonly List<string> Watchers = new List<string>();
    }

    public sealed class Tourney
    {
        public int Id, MaxPlayers, GameId = 9;
        public string Name, Status = "Registering", Password = "", Limit = "NL", ColorCode = "#00abe1";
        public double BuyIn, Fee, Prize, StartChips;
        public DateTime StartUtc;
        public bool IsFast, IsTurbo, IsBounty, IsReEntry, IsLateReg, ReBuys, AddOns, AcceptTicket;
        /// <summary>A sit-and-go whose empty seats house players take after a registration (TourneyServer.HouseFillDelay); Deal: the deal (ICM) is offered at the final table.</summary>
        public bool HouseFill, Deal;
        /// <summary>Rebuys are open for this many levels; the add-on break follows.</summary>
        public int RebuyLevels = 2;
        /// <summary>The running tournament (its table, level and places), from its start.</summary>
        public TourneyRun Run;
        /// <summary>Other ways to pay the entry: tourney chips and VIP points (0: not accepted).</summary>
        public double TourneyChips, VipPoints;
        public int LevelMinutes = 10, MoveSeconds = 15, BonusSeconds = 30;
        public readonly List<string> Registered = new List<string>();
        /// <summary>How each registered player paid the entry (O, RM, TC, VP, or TK:ticket number), to give it back on unregistering.</summary>
        public readonly Dictionary<string, string> Paid = new Dictionary<string, string>();
        /// <summary>Entry tickets: ticket number -> owner's user name.</summary>
        public readonly Dictionary<string, string> Tickets = new Dictionary<string, string>();
    }

    public sealed class HomeItem
    {
        public int Id, SkinId;
        public string Title, Text, Image, Page;
    }

    public sealed class Lobby
    {
        public readonly List<RingTable> Tables = new List<RingTable>();
        public readonly List<Tourney> Tourneys = new List<Tourney>();

        public static readonly (string Id, string Name, string Show)[] Games =
        {
            ("1", "Texas Hold'em", "NLH"), ("2", "Omaha", "PLO4"), ("3", "Omaha Hi-Lo", "HILO"), ("8", "Texas Hold'em STT", "STT"),
            ("9", "Texas Hold'em MTT", "MTT"), ("10", "Omaha STT", "STT"), ("11", "Omaha MTT", "MTT"), ("13", "Texas Hold'em Run It Twice", "NLH"),
            ("14", "Omaha Run It Twice", "PLO4"), ("18", "Omaha 5 Card", "PLO5"), ("19", "Omaha 5 Card Run It Twice", "PLO5"),
            ("23", "Omaha 6 Card", "PLO6"), ("24", "Omaha 6 Card Run It Twice", "PLO6"), ("25", "Omaha 7 Card", "PLO7"),
            ("26", "Omaha 7 Card Run It Twice", "PLO7"), ("27", "Cobra", "COBRA"),
        };

        /// <summary>Country ids; 135 is India, the client's default (its ISD code defaults to 91).</summary>
        public static readonly (string Id, string Name, string Isd)[] Countries =
        {
            ("13", "Australia", "61"), ("18", "Bangladesh", "880"), ("38", "Canada", "1"), ("80", "Germany", "49"),
            ("135", "India", "91"), ("213", "Sri Lanka", "94"), ("235", "United Arab Emirates", "971"),
            ("236", "United Kingdom", "44"), ("237", "United States", "1"),
        };

        public Lobby()
        {
            int id = 101;
            RingTable T(string game, string name, string money, string limit, double sb, double bb, int max, string speed)
            {
                var t = new RingTable { Id = id++, GameId = game, Name = name, MoneyType = money, StakeType = limit, SB = sb, BB = bb, MaxPlayers = max, Speed = speed, MinBuy = bb * 20, MaxBuy = bb * 100 };
                Tables.Add(t);
                return t;
            }
            T("1", "Texas Starter", "R", "NL", 1, 2, 6, "N");
            T("1", "Texas Free Roll", "P", "NL", 0.5, 1, 9, "T");
            T("1", "Texas High Roller", "R", "NL", 25, 50, 8, "N").BadBeat = true;
            T("1", "Heads Up Duel", "R", "FL", 5, 10, 2, "ST").Anonymous = true;
            T("2", "Omaha Classic", "R", "PL", 1, 2, 6, "N");
            var p = T("2", "Omaha Private", "P", "PL", 10, 20, 6, "T"); p.Password = "pass1"; p.ColorCode = "#ff84ff";
            T("3", "Hi-Lo Split", "R", "PL", 2, 4, 8, "N");
            T("13", "Texas Twice", "R", "NL", 5, 10, 6, "N").ForceRIT = true;
            T("14", "Omaha Twice", "P", "PL", 2, 4, 6, "T");
            T("18", "Five Card Omaha", "R", "PL", 1, 2, 6, "N").Gps = true;
            T("23", "Six Card Omaha", "R", "PL", 50, 100, 6, "N").ColorCode = "#f3595b";
            var c1 = T("27", "Cobra Cash", "R", "NL", 0.5, 1, 4, "N"); c1.CobraFee = 10; c1.PointValue = 0.5; c1.MinBuy = 50; c1.MaxBuy = 500;
            var c2 = T("27", "Cobra Free", "P", "NL", 0.5, 1, 4, "T"); c2.CobraFee = 100; c2.PointValue = 5; c2.MinBuy = 500; c2.MaxBuy = 5000;

            var now = DateTime.UtcNow;
            Tourneys.Add(new Tourney { Id = 5001, Name = "Daily Freeroll", GameId = 9, BuyIn = 0, Fee = 0, Prize = 1000, StartChips = 3000, MaxPlayers = 100, StartUtc = now.AddHours(2), IsLateReg = true, ReBuys = true, AddOns = true });
            Tourneys.Add(new Tourney { Id = 5002, Name = "Turbo Omaha SNG", GameId = 10, Limit = "PL", BuyIn = 50, Fee = 5, Prize = 300, StartChips = 1500, MaxPlayers = 6, StartUtc = now.AddMinutes(30), IsTurbo = true, IsFast = true, ColorCode = "#ffc875", AcceptTicket = true, TourneyChips = 55, VipPoints = 550 });
            Tourneys.Add(new Tourney { Id = 5004, Name = "Hold'em Sit & Go", GameId = 8, BuyIn = 10, Fee = 1, Prize = 30, StartChips = 1500, MaxPlayers = 3, StartUtc = now.AddHours(1), ReBuys = true, AddOns = true, Deal = true, HouseFill = true, ColorCode = "#37c766" });
            Tourneys.Add(new Tourney { Id = 5003, Name = "Sunday Major", GameId = 9, BuyIn = 100, Fee = 10, Prize = 2500, StartChips = 10000, MaxPlayers = 200, StartUtc = now.AddDays(1), IsReEntry = true, ColorCode = "#f3595b" });
        }

        static string N(double d) => ServerHost.Num(d);
        static string Show(string game) => Games.FirstOrDefault(g => g.Id == game).Show ?? "NLH";
        static string GameName(string game) => Games.FirstOrDefault(g => g.Id == game).Name ?? "";

        /// <summary>One lobby/active-table row with the property names the client reads.</summary>
        public JObject Row(RingTable t, string userName = null)
        {
            lock (this)
            {
                int seated = t.Seats.Count;
                return new JObject
                {
                    ["tableid"] = t.Id.ToString(), ["GameID"] = t.GameId, ["TableName"] = t.Name, ["GameName"] = GameName(t.GameId),
                    ["ShowGameType"] = Show(t.GameId), ["MoneyType"] = t.MoneyType, ["Blinds"] = N(t.SB) + "/" + N(t.BB),
                    ["SmallBlind"] = t.SB, ["BigBlind"] = t.BB, ["StakeAmt"] = N(t.SB) + "/" + N(t.BB), ["StakeType"] = t.StakeType,
                    ["Maxplayers"] = t.MaxPlayers.ToString(), ["AvlPlayers"] = seated.ToString(), ["TotalPlayers"] = seated + "/" + t.MaxPlayers,
                    ["WaitingPlrs"] = t.Waiting.Count.ToString(), ["Min_Limit"] = N(t.MinBuy), ["Max_Limit"] = N(t.MaxBuy),
                    ["MinMax"] = N(t.MinBuy) + "/" + N(t.MaxBuy), ["CobraFees"] = N(t.CobraFee), ["PointValue"] = N(t.PointValue),
                    ["ColorCode"] = t.ColorCode, ["IsBadBeatJackpot"] = t.BadBeat, ["GameSpeed"] = t.Speed, ["RPercent"] = N(t.RakePercent),
                    ["MRake"] = N(t.MaxRake), ["IsAnonymous"] = t.Anonymous, ["IsForceFullyRIT"] = t.ForceRIT, ["IsGPSEnable"] = t.Gps,
                    ["IsPassword"] = t.Password.Length > 0, ["Password"] = t.Password,
                    ["IsWatcher"] = userName != null && !t.Seats.ContainsValue(userName) && t.Watchers.Contains(userName),
                    ["AvgPot"] = N(t.AvgPot), ["Images"] = t.GameId == "27" ? "ShowActiveTablesNLH.png" : (Show(t.GameId).StartsWith("PLO") ? "ShowActiveTablesPLO.png" : "ShowActiveTablesNLH.png"),
                };
            }
        }

        #region Filter
        static IEnumerable<string> Tokens(JToken f, string name)
        {
            var v = WebApi.Prop(f, name);
            if (v == null || v.Type == JTokenType.Null) return Enumerable.Empty<string>();
            if (v is JArray a) return a.Select(x => x.ToString().Trim()).Where(x => x.Length > 0);
            return v.ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim());
        }

        static bool Flag(JToken f, string name) => string.Equals(WebApi.Str(f, name), "true", StringComparison.OrdinalIgnoreCase);

        static string SpeedCode(string s)
        {
            s = s.ToUpperInvariant().Replace(" ", "").Replace("_", "").Replace("-", "");
            if (s.StartsWith("S")) return "ST";          // ST, SUPERTURBO
            if (s.StartsWith("T")) return "T";           // T, TURBO
            return "N";                                  // N, NORMAL, REGULAR
        }

        static string LimitCode(string s)
        {
            s = s.ToUpperInvariant();
            if (s.StartsWith("N")) return "NL";
            if (s.StartsWith("P")) return "PL";
            return "FL";                                 // FL, BL (bet limit), LIMIT, FIXED
        }

        /// <summary>MICRO: BB ≤ 1, LOW: ≤ 5, MEDIUM: ≤ 25, HIGH: above.</summary>
        static string StakeBand(double bb) => bb <= 1 ? "MICRO" : bb <= 5 ? "LOW" : bb <= 25 ? "MEDIUM" : "HIGH";
        static string StakeCode(string s)
        {
            s = s.ToUpperInvariant();
            return s.StartsWith("MI") ? "MICRO" : s.StartsWith("L") ? "LOW" : s.StartsWith("ME") || s == "M" ? "MEDIUM" : s.StartsWith("H") ? "HIGH" : s;
        }

        /// <summary>GameTableType entries: game ids ("1","13",...) or the lobby tab codes.</summary>
        static IEnumerable<string> GameIds(string s)
        {
            switch (s.ToUpperInvariant())
            {
                case "AT": case "ALL": return Games.Select(g => g.Id);
                case "CR": case "COBRA": return new[] { "27" };
                case "TX": case "TEXAS": case "NLH": return new[] { "1", "13" };
                case "OH": case "OMAHA": case "PLO": case "PLO4": return new[] { "2", "14" };
                case "HILO": return new[] { "3" };
                case "5CARD": case "PLO5": return new[] { "18", "19" };
                case "6CARD": case "PLO6": return new[] { "23", "24" };
                case "7CARD": case "PLO7": return new[] { "25", "26" };
                default: return new[] { s };
            }
        }

        /// <summary>Applies every TableFilter field; an empty array means no filter on that field.</summary>
        public bool Matches(RingTable t, JToken f)
        {
            var speeds = Tokens(f, "GameSpeed").Select(SpeedCode).ToList();
            if (speeds.Count > 0 && !speeds.Contains(t.Speed)) return false;
            var limits = Tokens(f, "Limit").Select(LimitCode).ToList();
            if (limits.Count > 0 && !limits.Contains(t.StakeType)) return false;
            var players = Tokens(f, "Players").Select(x => new string(x.Where(char.IsDigit).ToArray())).Where(x => x.Length > 0).ToList();
            if (players.Count > 0 && !players.Contains(t.MaxPlayers.ToString())) return false;
            var stakes = Tokens(f, "Stakes").Select(StakeCode).ToList();
            if (stakes.Count > 0 && !stakes.Contains(StakeBand(t.BB))) return false;
            var games = Tokens(f, "GameTableType").SelectMany(GameIds).ToList();
            if (games.Count > 0 && !games.Contains(t.GameId)) return false;
            string money = WebApi.Str(f, "MoneyType").ToUpperInvariant();
            if ((money == "P" || money == "R") && t.MoneyType != money) return false;
            int seated; lock (this) seated = t.Seats.Count;
            if (Flag(f, "HE") && seated == 0) return false;
            if (Flag(f, "HF") && seated >= t.MaxPlayers) return false;
            if (Flag(f, "PT") && t.Password.Length == 0) return false;
            if (Flag(f, "BB") && !t.BadBeat) return false;
            if (Flag(f, "Anonym") && !t.Anonymous) return false;
            return true;
        }
        #endregion

        public JObject RingTables(JToken filter, string userName)
            => new JObject { ["RingGameTables"] = new JArray(Tables.Where(t => Matches(t, filter)).Select(t => Row(t, userName))) };

        /// <summary>Tables where the user sits or watches.</summary>
        public List<RingTable> ActiveFor(string userName)
        {
            lock (this) return Tables.Where(t => userName != null && (t.Seats.ContainsValue(userName) || t.Watchers.Contains(userName))).ToList();
        }

        public JObject TourneyRow(Tourney t, string userName)
        {
            lock (this)
            {
                bool stt = t.GameId == 8 || t.GameId == 10;
                return new JObject
                {
                    ["TourID"] = t.Id, ["Tournamentid"] = t.Id.ToString(), ["TourName"] = t.Name, ["TournamentName"] = t.Name, ["GameID"] = t.GameId.ToString(),
                    ["ShowGameType"] = stt ? "IconSNG" : "MTT", ["Limit"] = t.Limit, ["Status"] = t.Status,
                    ["Players"] = t.Registered.Count + "/" + t.MaxPlayers, ["BuyInPts"] = t.BuyIn == 0 ? "Free" : N(t.BuyIn) + "+" + N(t.Fee),
                    ["WinningAmt"] = N(t.Prize), ["StartAndTime"] = t.StartUtc.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    ["StartingChips"] = N(t.StartChips), ["Maxplayers"] = t.MaxPlayers.ToString(),
                    ["IsSTT"] = stt, ["IsFast"] = t.IsFast, ["IsTourbo"] = t.IsTurbo, ["IsBounty"] = t.IsBounty, ["IsReEntry"] = t.IsReEntry,
                    ["IsLateReg"] = t.IsLateReg, ["IsDoubleUp"] = false, ["ReBuys"] = t.ReBuys, ["AddOns"] = t.AddOns,
                    ["IsPassword"] = t.Password.Length > 0, ["Password"] = t.Password, ["ColorCode"] = t.ColorCode, ["HeaderImageURL"] = "",
                    ["IsRegistered"] = userName != null && t.Registered.Contains(userName),
                };
            }
        }

        /// <summary>GetMyActiveTableData's MTTList: the running tournaments where the user has a seat, as MTTListDetails.</summary>
        public JArray ActiveTourneyRows(string userName)
        {
            lock (this)
                return new JArray(Tourneys.Where(t => userName != null && t.Run != null && !t.Run.Finished && t.Run.Table.Seats.ContainsValue(userName)).Select(t => new JObject
                {
                    ["TournamentID"] = t.Id, ["TournamentName"] = t.Name, ["TableName"] = t.Name, ["tableid"] = t.Run.Table.Id.ToString(), ["MoneyType"] = "R",
                    ["GameID"] = t.GameId.ToString(), ["Limit"] = t.Limit, ["IP"] = "127.0.0.1", ["Port"] = TourneyServer.Port,
                    ["TournamentType"] = t.GameId == 8 || t.GameId == 10 ? "STT" : "MTT", ["GameType"] = GameName(t.GameId.ToString()), ["Maxplayers"] = t.Run.Table.MaxPlayers.ToString(),
                    ["CurrentLevel"] = Blinds(t), ["StartDate"] = t.StartUtc.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    ["LevelTime"] = t.LevelMinutes.ToString(), ["ReBuyChips"] = t.ReBuys ? N(t.StartChips) : "0", ["AddonChips"] = t.AddOns ? N(t.StartChips) : "0",
                }));
        }

        public Tourney TourneyById(string id) => Tourneys.FirstOrDefault(t => t.Id.ToString() == id);

        /// <summary>The chips of each player at a running tournament's table, by name; null before the start and after the end.</summary>
        static Dictionary<string, double> Stacks(Tourney t) => t.Run != null && !t.Run.Finished ? t.Run.Game?.TourneyStacks() : null;

        /// <summary>GetTournamentInfo: the tournament's entry terms and state as TournamentInfo, with its registered players (Sr in order of
        /// registration, each with the starting chips, or while it runs his chips now, 0 once out) and whether the user is one of them, and
        /// while it runs its table (TableList: the tournament's terms with TableID, the players seated, their chips, whether the user sits there);
        /// false when there is no such tournament.</summary>
        public object TourneyInfo(string id, string userName)
        {
            var t = TourneyById(id);
            if (t == null) return false;
            var stacks = Stacks(t);
            lock (this)
            {
                bool stt = t.GameId == 8 || t.GameId == 10;
                var info = new JObject
                {
                    ["Tournamentid"] = t.Id.ToString(), ["TourID"] = t.Id, ["TournamentName"] = t.Name, ["TourName"] = t.Name, ["tableid"] = t.Run?.Table.Id.ToString() ?? "",
                    ["GameID"] = t.GameId.ToString(), ["GameType"] = GameName(t.GameId.ToString()), ["TourType"] = stt ? "STT" : "MTT", ["MoneyType"] = "R",
                    ["StakeType"] = t.Limit, ["Maxplayers"] = t.MaxPlayers.ToString(), ["Status"] = t.Status,
                    ["TourStart"] = t.StartUtc.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), ["CurrentLevel"] = Blinds(t),
                    ["TourneyIP"] = "127.0.0.1", ["TourneyPORT"] = TourneyServer.Port,
                    ["LevelTime"] = t.LevelMinutes.ToString(), ["ReBuyChips"] = t.ReBuys ? N(t.StartChips) : "0", ["AddonChips"] = t.AddOns ? N(t.StartChips) : "0",
                    ["BuyIn"] = t.BuyIn + t.Fee == 0 ? "FREEROLL" : N(t.BuyIn) + "-" + N(t.Fee), ["TourneyChips"] = t.TourneyChips, ["VipPoints"] = t.VipPoints,
                    ["IsFreeRoll"] = t.BuyIn + t.Fee == 0 ? "Y" : "N", ["AcceptTicket"] = t.AcceptTicket ? "Y" : "N",
                    ["GenericTicket"] = t.AcceptTicket ? "Y" : "N", ["SpecificTicket"] = t.AcceptTicket ? "Y" : "N",
                    ["IsAllowRegWithTournyChip"] = t.TourneyChips > 0, ["IsAllowRegWithVIPPoints"] = t.VipPoints > 0,
                    ["Players"] = t.Registered.Count + "/" + t.MaxPlayers, ["IsRegistered"] = userName != null && t.Registered.Contains(userName),
                };
                if (stacks != null)
                {
                    var table = (JObject)info.DeepClone();
                    table["TableID"] = t.Run.Table.Id.ToString(); table["Cnt"] = stacks.Count.ToString(); table["TTChips"] = N(stacks.Values.Sum());
                    table["IsPlayerSeated"] = userName != null && stacks.ContainsKey(userName);
                    info["TableList"] = new JArray(table);
                }
                info["PlayerList"] = new JArray(t.Registered.Select((name, i) => new JObject
                {
                    ["Sr"] = i + 1, ["Players"] = name, ["Chips"] = stacks == null ? t.StartChips : stacks.TryGetValue(name, out double c) ? c : 0, ["IsBounty"] = t.IsBounty,
                }));
                return info;
            }
        }

        /// <summary>Level reached by a running tournament (a new one every LevelMinutes from the start); 0 before the start.</summary>
        static int Level(Tourney t)
        {
            if (t.Run != null) return t.Run.Level;
            if (t.Status != "Running") return 0;
            return 1 + (int)Math.Max(0, (DateTime.UtcNow - t.StartUtc).TotalMinutes / t.LevelMinutes);
        }

        /// <summary>The current level's blinds, "sb/bb" (level 1's before the start).</summary>
        static string Blinds(Tourney t)
        {
            var (sb, bb, _) = TourneyRun.Blinds(Math.Max(1, Level(t)));
            return N(sb) + "/" + N(bb);
        }

        /// <summary>GetTourneyInfoData: the in-game tournament information panel.</summary>
        public JObject TourneyInfoData(string id)
        {
            var t = TourneyById(id);
            if (t == null) return new JObject();
            var inPlay = Stacks(t)?.Values.Where(c => c > 0).ToList();
            lock (this)
            {
                int level = Level(t), players = t.Registered.Count;
                string largest = inPlay?.Count > 0 ? N(inPlay.Max()) : players > 0 ? N(t.StartChips) : "0";
                string average = inPlay?.Count > 0 ? N(Math.Round(inPlay.Average(), 2)) : players > 0 ? N(t.StartChips) : "0";
                return new JObject
                {
                    ["Gametype"] = GameName(t.GameId.ToString()), ["Limit"] = t.Limit, ["MoveTime"] = t.MoveSeconds.ToString(), ["BonusTime"] = t.BonusSeconds.ToString(),
                    ["CurrentLevel"] = level.ToString(), ["NextLevel"] = (level + 1).ToString(), ["CurrentPlacesPaid"] = Math.Max(1, (players + 9) / 10).ToString(),
                    ["TotalPrize"] = Math.Max(t.Prize, t.BuyIn * players), ["LargestStack"] = largest, ["AverageStack"] = average,
                };
            }
        }

        /// <summary>GetTournamentRegStatus: whether the user may register (REGALWD Y/N), the entry cost, and whether no ticket is needed.</summary>
        public JObject RegStatus(string id, string userName)
        {
            var t = TourneyById(id);
            if (t == null) return new JObject { ["REGALWD"] = "N", ["MinLimit"] = "0", ["WithOutTicket"] = "false" };
            lock (this)
            {
                bool allowed = TakesEntries(t) && userName != null && !t.Registered.Contains(userName) && t.Registered.Count < t.MaxPlayers;
                return new JObject
                {
                    ["REGALWD"] = allowed ? "Y" : "N", ["MinLimit"] = N(t.BuyIn + t.Fee), ["WithOutTicket"] = t.BuyIn + t.Fee == 0 ? "true" : "false",
                };
            }
        }

        /// <summary>Registering, or running with late registration.</summary>
        public static bool TakesEntries(Tourney t) => t.Status == "Registering" || (t.Status == "Running" && t.IsLateReg);

        /// <summary>GetTourTicketList: the user's tickets for the tournament.</summary>
        public JArray TicketList(string id, string userName)
        {
            var t = TourneyById(id);
            lock (this)
                return new JArray((t == null ? Enumerable.Empty<string>() : t.Tickets.Where(k => k.Value == userName).Select(k => k.Key)).Select(no => new JObject { ["TicketNo"] = no }));
        }

        #region Home content
        /// <summary>The home page's content per skin: reward pages (the id is the page's version), banners and notifications; links are paths under the web root.</summary>
        public readonly List<HomeItem> RewardPages = new List<HomeItem>
        {
            new HomeItem { Id = 1, SkinId = 1, Title = "Daily Rewards", Page = "app/rewards.asp" },
        };
        public readonly List<HomeItem> Banners = new List<HomeItem>
        {
            new HomeItem { Id = 1, SkinId = 1, Title = "Daily Freeroll", Image = "APP/mobile/banners/freeroll.png", Page = "APP/mobile/topbanner-android.asp" },
            new HomeItem { Id = 2, SkinId = 1, Title = "Cobra Cash", Image = "APP/mobile/banners/cobra.png", Page = "cobra.asp" },
        };
        public readonly List<HomeItem> Notifications = new List<HomeItem>
        {
            new HomeItem { Id = 1, SkinId = 1, Title = "Welcome to BraroDex", Text = "Pick a table in the lobby to start playing.", Page = "app/AppNotification.asp" },
            new HomeItem { Id = 2, SkinId = 1, Title = "Daily Freeroll", Text = "The Daily Freeroll starts in two hours.", Page = "app/AppNotification.asp" },
        };

        /// <summary>GetRewards: the skin's newest reward page, or null when it has none.</summary>
        public JObject Rewards(int skinId, string baseUrl)
        {
            lock (this)
            {
                var r = RewardPages.Where(x => x.SkinId == skinId).OrderByDescending(x => x.Id).FirstOrDefault();
                return r == null ? null : new JObject { ["Title"] = r.Title, ["PageLink"] = baseUrl + r.Page, ["Version"] = r.Id };
            }
        }

        /// <summary>GetBannerList: the skin's banners.</summary>
        public JObject BannerList(int skinId, string baseUrl)
        {
            lock (this)
                return new JObject { ["BannerList"] = new JArray(Banners.Where(x => x.SkinId == skinId).Select(x => new JObject { ["BannerID"] = x.Id, ["Title"] = x.Title, ["ImageURL"] = baseUrl + x.Image, ["PageLink"] = baseUrl + x.Page })) };
        }

        /// <summary>GetNotificationBanner: the skin's notifications.</summary>
        public JObject NotificationList(int skinId, string baseUrl)
        {
            lock (this)
                return new JObject { ["NotificationList"] = new JArray(Notifications.Where(x => x.SkinId == skinId).Select(x => new JObject { ["NotificationID"] = x.Id, ["Title"] = x.Title, ["Message"] = x.Text, ["PageLink"] = baseUrl + x.Page })) };
        }
        #endregion
    }
}
