// Stand-in for BraroDex's game server and web API: one ring table's game - seats, buy-ins, hands of Hold'em and Omaha with their betting, pots and showdown, and the hand records.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace BraroDex.Server
{
    #region Hand records
    /// <summary>SessionId: the id of the table socket the seat played from (the client's SessionID, sent in OK), 0 for the house player.</summary>
    public sealed class HandSeatRecord { public int Seat, UserId; public long SessionId; public string User; public double StartChips, EndChips; public List<int> Cards = new List<int>(); }
    /// <summary>Street PREFLOP/FLOP/TURN/RIVER; Verb SB, BB, STRADDLE, FOLD, CHECK, CALL, BET, RAISE or RETURN (uncalled chips back); Amount = chips put in (given back for RETURN); BetTo = the player's bet on the street after it.</summary>
    public sealed class HandActionRecord { public string Street, User, Verb; public int Seat; public double Amount, BetTo; public bool AllIn; public DateTime At = DateTime.Now; }
    /// <summary>Pot 0 is the main pot; HandName is empty when everyone else folded; Run is 2 for the second board of a hand run twice.</summary>
    public sealed class HandWinRecord { public int Pot, Seat, Run = 1; public string User, HandName = ""; public double Amount; public List<int> Cards = new List<int>(); }
    public sealed class HandRecord
    {
        public long HandNo;
        public int TableId, MaxPlayers, Button, SmallBlindSeat, BigBlindSeat;
        public string TableName, GameId, MoneyType, StakeType;
        public bool Anonymous;
        public double SmallBlind, BigBlind, Rake;
        public DateTime Started = DateTime.Now, Ended;
        public readonly List<HandSeatRecord> Players = new List<HandSeatRecord>();
        public readonly List<int> Board = new List<int>();
        /// <summary>The second board of a hand run twice (its first cards shared with Board), else empty.</summary>
        public readonly List<int> Board2 = new List<int>();
        public readonly List<HandActionRecord> Actions = new List<HandActionRecord>();
        public readonly List<HandWinRecord> Winners = new List<HandWinRecord>();
        /// <summary>The table lines of the hand as a watcher saw them: the PLAYERS line of every seat at its start, then every line sent to the whole table
        /// up to CLEARTABLE (without it), with PLAYERCARDS showing no card. The hand visualizer replays them.</summary>
        public readonly List<string> Lines = new List<string>();

        /// <summary>Lines as the player at the seat saw them: his own cards in PLAYERCARDS.</summary>
        public IEnumerable<string> LinesSeenBy(int seat)
            => Lines.Select(l => !l.StartsWith("PLAYERCARDS\t") ? l
                : "PLAYERCARDS\t" + string.Concat(Players.Select(p => p.Seat + "&" + string.Join("&", p.Cards.Select(c => p.Seat == seat ? c : -1)) + "\t")));
    }
    #endregion

    /// <summary>
    /// One ring table. Every member runs under the table's lock; lines go out in the order the game makes them.
    /// A lone human plays against the house player (TableServer.HouseName), who checks or calls and stands up when a second human sits down.
    /// Omaha Hi-Lo (GameID 3) is played for the high hand only. In the run-it-twice games (13, 14, 19, 24, 26) an all-in before the river
    /// asks the humans still in the hand (the house accepts); if all accept, the rest of the board is dealt twice and each pot split in halves.
    /// </summary>
    sealed partial class RingGame
    {
        sealed class Seat
        {
            public int No; public Account Account; public string Name; public TableSession Session;
            public double Chips, BuyIn, PendingReload;
            public bool SittingOut, LeaveAfterHand, WatchAfter, House, Invited;
        }

        sealed class Player
        {
            public Seat Seat; public int No; public List<int> Cards = new List<int>();
            public double Start, Bet, Total;
            public bool Folded, AllIn, Acted, Shown;
            public int RaiseRound;
        }

        sealed class Prefs { public bool AutoPost = true, AutoMuck, Straddle, AutoReload; }
        sealed class Pot { public double Amount; public List<Player> Eligible; }
        sealed class Options { public string Buttons, Values; public double Call, Min, Max; public bool Raise; }
        enum Phase { Idle, Starting, Blinds, Betting, Ending }

        static readonly string[] Streets = { "PREFLOP", "FLOP", "TURN", "RIVER" };

        readonly TableServer server;
        readonly ServerHost host;
        public readonly RingTable Table;
        readonly object gate = new object();
        readonly List<TableSession> sessions = new List<TableSession>();
        readonly SortedDictionary<int, Seat> seats = new SortedDictionary<int, Seat>();
        readonly SortedDictionary<int, string> reserved = new SortedDictionary<int, string>();     // seat -> account user name
        readonly Dictionary<Account, Prefs> prefs = new Dictionary<Account, Prefs>();
        Phase phase;
        int timerGen, button, planButton, planSb, planBb;
        readonly HashSet<int> blindAsk = new HashSet<int>();
        Account houseAccount;

        // the hand being played
        HandRecord rec;
        readonly List<Player> hand = new List<Player>();   // seats after the button first, the button last
        readonly List<int> board = new List<int>(), board2 = new List<int>();
        readonly Dictionary<Player, bool?> ritAnswers = new Dictionary<Player, bool?>();     // the humans asked to run it twice -> their answer
        bool ritAsked, ritWaiting, twice;
        int[] deck;
        int deckPos, street, fullRaises, betCount, runOut;     // runOut: streets dealt with nobody left to bet (the client deals each over about BoardShown)
        static readonly TimeSpan BoardShown = TimeSpan.FromSeconds(1.5);
        double pot, currentBet, lastRaise;
        bool flopSeen;
        Player toAct;

        public RingGame(TableServer server, ServerHost host, RingTable table)
        {
            this.server = server;
            this.host = host;
            Table = table;
        }

        /// <summary>A tournament's table: the run's players, levels and rules (RingGame.Tourney.cs).</summary>
        public RingGame(TableServer server, ServerHost host, RingTable table, TourneyRun run) : this(server, host, table) => this.run = run;

        TimeSpan TurnTimeout => run?.Server.TurnTimeout ?? server.TurnTimeout;
        TimeSpan HandPause => run?.Server.HandPause ?? server.HandPause;
        TimeSpan HouseThink => run?.Server.HouseThink ?? server.HouseThink;
        bool Fixed => Table.StakeType == "FL" || Table.StakeType == "BL";
        bool PotLimit => Table.StakeType == "PL";
        double FixedSize => street < 2 ? Table.BB : 2 * Table.BB;
        bool RunTwiceGame => Table.GameId is "13" or "14" or "19" or "24" or "26";
        int HoleCount => Table.GameId switch { "2" or "3" or "14" or "10" or "11" => 4, "18" or "19" => 5, "23" or "24" => 6, "25" or "26" => 7, _ => 2 };
        static string N(double d) => ServerHost.Num(d);
        static double R(double d) => Math.Round(d, 2);
        void Log(string text) => ServerHost.Log($"[table {Table.Id}] {text}");
        Prefs Pref(Account a) { if (!prefs.TryGetValue(a, out var p)) prefs[a] = p = new Prefs(); return p; }
        Player InHand(Seat s) => s == null ? null : hand.FirstOrDefault(h => h.Seat == s);
        List<Seat> Eligible() => run != null ? seats.Values.Where(p => p.Chips > 0).ToList() : seats.Values.Where(p => !p.SittingOut && p.Chips > 0 && (p.Session != null || p.House)).ToList();

        #region Sending and timer
        void To(TableSession s, string line)
        {
            if (s == null) return;
            s.Send(line);
        }

        void All(string line)
        {
            foreach (var s in sessions.ToList()) s.Send(line);
            rec?.Lines.Add(line);
        }

        /// <summary>Runs the action after the delay unless another Schedule or CancelTimer came first.</summary>
        void Schedule(TimeSpan delay, Action action)
        {
            int g = ++timerGen;
            Task.Delay(delay).ContinueWith(_ =>
            {
                lock (gate)
                {
                    if (g != timerGen || server.Disposed) return;
                    try { action(); }
                    catch (Exception ex) { Log("error: " + ex); }
                }
            });
        }

        void CancelTimer() => timerGen++;
        #endregion

        #region Accounts
        double Balance(Account a) { lock (host.Accounts) return Table.MoneyType == "R" ? a.PlayerChip : a.PlayerPlayChip; }

        void AddToAccount(Account a, double amount)
        {
            lock (host.Accounts)
            {
                if (Table.MoneyType == "R") a.PlayerChip = R(a.PlayerChip + amount);
                else a.PlayerPlayChip = R(a.PlayerPlayChip + amount);
            }
        }
        #endregion

        #region Lines
        string PlayersLine(Seat p, TableSession viewer)
        {
            var h = InHand(p);
            int n = h?.Cards.Count ?? 2;
            string cards = h != null && viewer != null && p.Session == viewer ? string.Join(" ", h.Cards) : string.Join(" ", Enumerable.Repeat("-1", n));
            bool playing = h != null && !h.Folded;
            return string.Join("\t", "PLAYERS", Table.Id, Table.GameId, p.No, p.Name, p.No == button, N(p.Chips), cards, p.SittingOut,
                N(h?.Bet ?? 0), playing, "0", "", "", "", "", p.Account.UserId, p.Account.Avatar, playing ? n : 0);
        }

        string TblCards() => "TBLCARDS\t" + string.Join("\t", Enumerable.Range(0, 5).Select(i => i < board.Count ? board[i] : -1));

        double Bets => R(hand.Sum(h => h.Bet));
        double PotTotal => R(pot + Bets);

        /// <summary>POTAMT: [1] everything in the middle and in front, [2] collected pot, [3] bets in front, [4] side pots, [5] 1 when no bets are in front.</summary>
        string PotLine() => string.Join("\t", "POTAMT", N(PotTotal), N(pot), N(Bets), SidePots, Bets > 0 ? 0 : 1);

        /// <summary>Side pots so far: one per all-in amount below the largest stake of a player still in.</summary>
        int SidePots
        {
            get
            {
                var live = hand.Where(h => !h.Folded).ToList();
                return live.Count == 0 ? 0 : live.Where(h => h.AllIn).Select(h => h.Total).Distinct().Count(v => v < live.Max(h => h.Total));
            }
        }

        string CardsLine(TableSession viewer)
            => "PLAYERCARDS\t" + string.Concat(hand.Select(h => h.No + "&" + string.Join("&", h.Cards.Select(c => viewer != null && h.Seat.Session == viewer ? c : -1)) + "\t"));

        string MoveLine(Player h, Options o)
        {
            long chips = (long)Math.Floor(h.Seat.Chips) + 5000;      // the client passes [14]/[15] minus 5000 to its buttons as the player's chips
            return string.Join("\t", "MOVE", h.No, o.Buttons, h.Seat.Name, 0, (long)TurnTimeout.TotalMilliseconds, N(PotTotal), N(o.Call),
                N(currentBet), N(h.Bet), N(h.Seat.Chips), rec.HandNo, street, N(o.Min), chips, chips, o.Values);
        }
        #endregion

        #region Sessions
        /// <summary>JOINTBL: the session (its Account and Ident set) joins; it gets the table as it stands.</summary>
        public void Join(TableSession s)
        {
            lock (gate)
            {
                if (!sessions.Contains(s)) sessions.Add(s);
                var mine = seats.Values.FirstOrDefault(p => p.Account == s.Account);
                if (mine != null)
                {
                    if (mine.Session != null && mine.Session != s)
                    {
                        var old = mine.Session;
                        To(old, "ALREADY_LOGIN");
                        sessions.Remove(old);
                        old.Game = null;
                        old.Close();
                    }
                    mine.Session = s;
                    mine.Name = s.Ident;
                    mine.LeaveAfterHand = false;
                }
                else lock (host.Lobby) if (!Table.Watchers.Contains(s.Account.UserName)) Table.Watchers.Add(s.Account.UserName);
                Log($"{s.Ident} joins {(mine != null ? "at seat " + mine.No : "as a watcher")}");
                foreach (var p in seats.Values) To(s, PlayersLine(p, s));
                if (button > 0) To(s, $"DEALERBTN\t{button}");
                To(s, TblCards());
                To(s, hand.Count > 0 ? PotLine() : "POTAMT\t0\t0\t0\t0\t1");
                To(s, "RESERVEDSEATS\t" + string.Join(",", reserved.Keys));
                To(s, $"GAMERAKE\t{N(Table.RakePercent)}\t{N(Table.MaxRake)}");
                To(s, $"OK\t{s.Ident}\t{mine?.No ?? -1}\t{s.Id}");
                if (run != null) TourneyJoined(s, mine);
                if (mine == null && IsFull) To(s, "TABLEFULL");
                if (phase == Phase.Betting)
                {
                    foreach (var h in hand.Where(h => h.Bet > 0)) To(s, $"VIEWCHIPS\t{h.No}\t{N(h.Bet)}");
                    if (toAct != null && toAct.Seat == mine) To(s, MoveLine(toAct, Offer(toAct)));
                    if (ritWaiting && InHand(mine) is Player ph && ritAnswers.TryGetValue(ph, out var answer) && answer == null) To(s, AllowLine(ph));
                }
            }
        }

        /// <summary>The socket closed (or the session moved to another table): a seat in the hand is kept until the hand ends.</summary>
        public void Disconnected(TableSession s)
        {
            lock (gate) Detach(s);
        }

        void Detach(TableSession s)
        {
            if (!sessions.Remove(s)) return;
            string user = s.Account.UserName;
            if (!sessions.Any(x => x.Account == s.Account))
            {
                bool waited;
                lock (host.Lobby) { Table.Watchers.Remove(user); waited = Table.Waiting.Remove(user); }
                if (waited) WaitRanks();
                foreach (int no in reserved.Where(r => r.Value == user).Select(r => r.Key).ToList())
                {
                    reserved.Remove(no);
                    All($"SEATUNRESERVED\t{no}");
                }
            }
            var mine = seats.Values.FirstOrDefault(p => p.Session == s);
            if (mine == null) return;
            mine.Session = null;
            if (run != null) { Log($"{mine.Name} left the tournament table: the seat plays on (checks or folds)"); return; }
            if (InHand(mine) != null)
            {
                mine.LeaveAfterHand = true;
                Log($"{mine.Name} left seat {mine.No} during the hand: the seat stays until the hand ends");
            }
            else
            {
                StandUp(mine, false);
                ScheduleStart();
            }
        }

        /// <summary>Every table verb after JOINTBL.</summary>
        public void Handle(TableSession s, string[] f)
        {
            lock (gate)
            {
                if (!sessions.Contains(s)) { Log($"{s.Ident}: {f[0]} from a session that left the table, ignored"); return; }
                var me = seats.Values.FirstOrDefault(p => p.Session == s);
                string verb = f[0].Trim().ToUpperInvariant();
                if (run != null && TourneyHandle(s, me, verb, f)) return;
                switch (verb)
                {
                    case "RESERVE": Reserve(s, me, Int(f, 2)); break;
                    case "UNRESERVE": Unreserve(s, Int(f, 2)); break;
                    case "LOGIN": Login(s, me, Int(f, 2), Dbl(f, 5)); break;
                    case "FOLD": case "CHECK": case "CALL": case "CALLANY": case "C/F": case "BET": case "RAISE": Move(s.Ident, me, verb, Dbl(f, 3)); break;
                    case "POSTSMALLBLIND": case "POSTBIGBLIND": BlindPosted(me, verb == "POSTSMALLBLIND"); break;
                    case "SHOWCARDS": case "MUCKCARDS": ShowOrMuck(me, verb == "SHOWCARDS"); break;
                    case "RUNITTWICEACCEPT": case "RUNITTWICEREJECT": RunTwiceAnswer(me, verb == "RUNITTWICEACCEPT"); break;
                    case "SITOUT": SitOut(me, true); break;
                    case "BACK": SitOut(me, false); break;
                    case "STANDUPWATCHER":
                        if (me != null) Leave(me, true); else Log($"{s.Ident}: STANDUPWATCHER without a seat, ignored");
                        break;
                    case "LOGGEDOUTPLAYER":
                        if (me != null) Leave(me, false);
                        Detach(s);
                        s.Game = null;
                        break;
                    case "JOINWAIT": case "UNJOINWAIT": JoinWait(s, me, verb == "JOINWAIT"); break;
                    case "RELOADCREDIT":
                        Reload(s, me, Dbl(f, 2));
                        if (f.Length > 4 && f[4].Trim().ToUpperInvariant() == "BACK") SitOut(me, false);      // the tab-joined form
                        break;
                    case "AUTOMUCK": Pref(s.Account).AutoMuck = Bool(f, 2); break;
                    case "AUTOPOSTBLINDON": case "AUTOPOSTBLINDOFF": Pref(s.Account).AutoPost = verb == "AUTOPOSTBLINDON"; break;
                    case "STRADDLE": Pref(s.Account).Straddle = Bool(f, 1); break;
                    case "RELOADCHK": case "RELOADCHKFALSE": Pref(s.Account).AutoReload = verb == "RELOADCHK"; break;
                    case "CHAT": { string line = TableTalk.Chat(f, s.Account, s.Ident, me?.No ?? -1, Log); if (line != null) All(line); break; }
                    case "EMOJI": { string line = TableTalk.Emoji(f, s.Ident, me?.No ?? -1, Log); if (line != null) All(line); break; }
                    case "WATCHERINFO": To(s, TableTalk.Watchers(sessions.Where(x => !seats.Values.Any(p => p.Account == x.Account)).Select(x => x.Ident))); break;
                    case "KICK": Kick(s, f.Length > 1 ? f[1].Trim() : ""); break;
                    case "MYAVATAR":                                                            // the player changed his avatar: the table shows the new one
                        if (me != null) All($"MYAVATAR\t{me.No}\t{s.Account.Avatar}"); else Log($"{s.Ident}: MYAVATAR without a seat, ignored");
                        break;
                    default: Log($"{s.Ident}: verb {f[0]} not handled by the table, ignored"); break;
                }
            }
        }

        static int Int(string[] f, int i) => f.Length > i && int.TryParse(f[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : -1;
        static double Dbl(string[] f, int i) => f.Length > i && double.TryParse(f[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0;
        static bool Bool(string[] f, int i) => f.Length > i && f[i].Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
        #endregion

        #region Seats
        bool SeatOpenFor(TableSession s, int no)
            => no >= 1 && no <= Table.MaxPlayers && !seats.ContainsKey(no) && (!reserved.TryGetValue(no, out var by) || by == s.Account.UserName);

        void Reserve(TableSession s, Seat me, int no)
        {
            if (me != null) { Log($"{s.Ident} already sits at seat {me.No}: RESERVE ignored"); return; }
            if (!SeatOpenFor(s, no)) { To(s, $"FREESEAT\t{no}"); return; }
            double balance = Balance(s.Account);
            if (balance < Table.MinBuy)
            {
                To(s, $"INSUFFICIENTBALANCE\t{s.Ident}\tYour balance of {N(balance)} is below the minimum buy-in of {N(Table.MinBuy)} at this table.");
                return;
            }
            foreach (int old in reserved.Where(r => r.Value == s.Account.UserName && r.Key != no).Select(r => r.Key).ToList())
            {
                reserved.Remove(old);
                All($"SEATUNRESERVED\t{old}");
            }
            reserved[no] = s.Account.UserName;
            s.LastReserved = no;
            All($"SEATRESERVED\t{no}\t{s.Ident}");
            To(s, $"MAINCREDIT\t{no}\t{N(Table.MinBuy)}\t{N(Table.MaxBuy)}\t{N(balance)}");
            To(s, $"SENDCREDITFORM\t{no}");
        }

        void Unreserve(TableSession s, int no)
        {
            if (no < 1) no = s.LastReserved;      // the credit form opened by SENDCREDITFORM knows no seat and sends -1
            if (reserved.TryGetValue(no, out var by) && by == s.Account.UserName)
            {
                reserved.Remove(no);
                All($"SEATUNRESERVED\t{no}");
            }
            else Log($"{s.Ident}: UNRESERVE of seat {no}, which it has not reserved, ignored");
        }

        /// <summary>LOGIN: the buy-in. The chips leave the account; the player sits and plays from the next hand.</summary>
        void Login(TableSession s, Seat me, int no, double amount)
        {
            if (me != null) { Log($"{s.Ident} already sits at seat {me.No}: LOGIN ignored"); return; }
            if (no < 1) no = s.LastReserved;
            if (!SeatOpenFor(s, no)) { To(s, $"FREESEAT\t{no}"); return; }
            amount = R(amount);
            string why = null;
            lock (host.Accounts)
            {
                double balance = Balance(s.Account);
                if (amount < Table.MinBuy || amount > Table.MaxBuy) why = $"The buy-in must be between {N(Table.MinBuy)} and {N(Table.MaxBuy)}.";
                else if (amount > balance) why = $"Your balance of {N(balance)} does not cover a buy-in of {N(amount)}.";
                else AddToAccount(s.Account, -amount);
            }
            bool mineReserved = reserved.TryGetValue(no, out var by) && by == s.Account.UserName;
            if (mineReserved) reserved.Remove(no);
            if (why != null)
            {
                if (mineReserved) All($"SEATUNRESERVED\t{no}");
                To(s, $"INSUFFICIENTCREDIT\t{s.Ident}\t{why}");
                return;
            }
            var p = new Seat { No = no, Account = s.Account, Name = s.Ident, Session = s, Chips = amount, BuyIn = amount };
            seats[no] = p;
            bool waited;
            lock (host.Lobby)
            {
                Table.Seats[no] = s.Account.UserName;
                Table.Watchers.Remove(s.Account.UserName);
                waited = Table.Waiting.Remove(s.Account.UserName);
            }
            if (waited) { To(s, "CLEARJOINWAITLIST"); WaitRanks(); }
            Log($"{s.Ident} sits at seat {no} with {N(amount)}");
            To(s, $"OK\t{s.Ident}\t{no}\t{s.Id}");
            All(PlayersLine(p, null));
            All($"CREDIT\t{N(p.Chips)}\t{no}");
            if (IsFull) All("TABLEFULL");
            ScheduleStart();
            if (run == null && (phase == Phase.Idle || phase == Phase.Starting)) { p.Invited = true; To(s, "INVITEALL"); }     // no hand yet (after the house player's seat): he may invite others
        }

        /// <summary>Every seat taken (the house player's too): watchers are offered the waiting list.</summary>
        bool IsFull => seats.Count >= Table.MaxPlayers;

        void SitOut(Seat me, bool sitOut)
        {
            if (me == null) { Log((sitOut ? "SITOUT" : "BACK") + " without a seat, ignored"); return; }
            if (!sitOut && me.Chips + me.PendingReload <= 0)
            {
                Log($"{me.Name} has no chips: BACK refused");
                To(me.Session, $"SENDCREDITFORM\t{me.No}");
                return;
            }
            me.SittingOut = sitOut;
            All((sitOut ? "IS_SITOUT\t" : "IS_BACK\t") + me.No);
            ScheduleStart();
        }

        /// <summary>RELOADCREDIT: adds up to the table maximum from the account; during a hand the chips join the stack when the hand ends.</summary>
        void Reload(TableSession s, Seat me, double amount)
        {
            if (me == null) { Log($"{s.Ident}: RELOADCREDIT without a seat, ignored"); return; }
            double room = R(Table.MaxBuy - me.Chips - me.PendingReload), add;
            lock (host.Accounts)
            {
                add = R(Math.Min(amount, Math.Min(room, Balance(s.Account))));
                if (add > 0) AddToAccount(s.Account, -add);
            }
            if (add <= 0)
            {
                To(s, $"INSUFFICIENTBALANCE\t{s.Ident}\t{(room <= 0 ? "You already have the table maximum of " + N(Table.MaxBuy) + "." : "Your balance does not cover the reload.")}");
                return;
            }
            if (InHand(me) != null)
            {
                me.PendingReload = R(me.PendingReload + add);
                Log($"{me.Name} reloads {N(add)} after the hand");
                return;
            }
            me.Chips = R(me.Chips + add);
            Log($"{me.Name} reloads {N(add)}");
            All($"CREDIT\t{N(me.Chips)}\t{me.No}");
        }

        /// <summary>STANDUPWATCHER / LOGGEDOUTPLAYER: folds a live hand, then the chips go back to the account. An all-in player leaves when the hand ends.</summary>
        void Leave(Seat p, bool toWatcher)
        {
            var h = InHand(p);
            if (h != null && phase == Phase.Betting && !h.Folded)
            {
                if (h.AllIn)
                {
                    p.LeaveAfterHand = true;
                    p.WatchAfter = toWatcher;
                    Log($"{p.Name} is all-in: leaves seat {p.No} when the hand ends");
                    return;
                }
                if (toAct == h) Act(h, "FOLD", 0);
                else
                {
                    Fold(h);
                    var live = hand.Where(x => !x.Folded).ToList();
                    if (live.Count == 1) Uncontested(live[0]);
                }
            }
            if (phase == Phase.Blinds && blindAsk.Contains(p.No))
            {
                CancelTimer();
                blindAsk.Clear();
                phase = Phase.Idle;
            }
            StandUp(p, toWatcher);
            ScheduleStart();
        }

        void StandUp(Seat p, bool toWatcher)
        {
            if (!seats.Remove(p.No)) return;
            var played = InHand(p) != null ? rec?.Players.FirstOrDefault(r => r.Seat == p.No) : null;
            if (played != null) played.EndChips = p.Chips;
            double back = R(p.Chips + p.PendingReload);
            p.Chips = p.PendingReload = 0;
            if (back > 0 && !p.House && run == null) { AddToAccount(p.Account, back); host.CreditChanged(p.Account); }     // the main socket's CREDITINFO: the header shows it
            lock (host.Lobby)
            {
                Table.Seats.Remove(p.No);
                if (toWatcher && p.Session != null && !Table.Watchers.Contains(p.Account.UserName)) Table.Watchers.Add(p.Account.UserName);
            }
            Log($"{p.Name} stands up from seat {p.No}: {N(back)} {(p.House ? "leaves the table" : "back to the account")}");
            All($"LOGOUT\t{p.Name}\t{Table.Id}\t{N(back)}\t{p.No}");
            if (seats.Count == Table.MaxPlayers - 1) All("NOTTABLEFULL");
            string first;
            lock (host.Lobby) first = Table.Waiting.FirstOrDefault();
            var waiter = first == null ? null : sessions.FirstOrDefault(x => x.Account.UserName == first);
            if (waiter != null) To(waiter, $"SEATAVAILABLE\t{waiter.Ident}\t{p.No}");
        }

        /// <summary>KICK user-or-seat from an administrator: the player stands up as with STANDUPWATCHER (LOGOUT to the table) and the chat log says why.</summary>
        void Kick(TableSession s, string who)
        {
            var p = seats.Values.FirstOrDefault(x => TableTalk.Names(who, x.Name, x.Account.UserName, x.No));
            if (!s.Account.IsAdmin || p == null) { Log($"{s.Ident}: KICK '{who}' {(s.Account.IsAdmin ? "names nobody seated" : "from a player who is no administrator")}, ignored"); return; }
            Log($"{s.Ident} (administrator) kicks {p.Name} from seat {p.No}");
            Leave(p, true);
            All(TableTalk.Kicked(p.Name));
        }

        void JoinWait(TableSession s, Seat me, bool join)
        {
            if (join && me != null) { Log($"{s.Ident} sits at seat {me.No}: JOINWAIT ignored"); return; }
            lock (host.Lobby)
            {
                if (!join) Table.Waiting.Remove(s.Account.UserName);
                else if (!Table.Waiting.Contains(s.Account.UserName)) Table.Waiting.Add(s.Account.UserName);
            }
            if (!join) To(s, "CLEARJOINWAITLIST");
            WaitRanks();
        }

        /// <summary>WAITRANK [1] place on the waiting list (1 = next), [2] players waiting; to everyone waiting.</summary>
        void WaitRanks()
        {
            List<string> waiting;
            lock (host.Lobby) waiting = Table.Waiting.ToList();
            foreach (var s in sessions.ToList())
            {
                int i = waiting.FindIndex(w => string.Equals(w, s.Account.UserName, StringComparison.OrdinalIgnoreCase));
                if (i >= 0) To(s, $"WAITRANK\t{i + 1}\t{waiting.Count}");
            }
        }
        #endregion

        #region Starting a hand
        void ScheduleStart()
        {
            if (phase == Phase.Starting && !Eligible().Any(p => !p.House)) { CancelTimer(); phase = Phase.Idle; }    // every player left before the hand began: it is called off
            HouseCheck();
            if (phase != Phase.Idle || Eligible().Count < 2 || (run != null && !TourneyMayDeal())) return;
            phase = Phase.Starting;
            Schedule(HandPause, BeginHand);
        }

        /// <summary>Between hands: exactly one seated human (not sitting out) gets the house player, with the table's maximum buy-in from no account; otherwise it stands up.</summary>
        void HouseCheck()
        {
            if (phase != Phase.Idle || run != null) return;
            int humans = seats.Values.Count(p => !p.House && !p.SittingOut && p.Session != null);
            var house = seats.Values.FirstOrDefault(p => p.House);
            if (house != null && humans != 1) StandUp(house, false);
            if (house != null || humans != 1) return;
            int no = Enumerable.Range(1, Table.MaxPlayers).FirstOrDefault(n => !seats.ContainsKey(n) && !reserved.ContainsKey(n));
            if (no == 0) return;
            houseAccount ??= new Account { UserName = server.HouseName, NickName = server.HouseName };      // in no account list: its chips come from nowhere and go nowhere
            var p = new Seat { No = no, Account = houseAccount, Name = houseAccount.UserName, Chips = Table.MaxBuy, BuyIn = Table.MaxBuy, House = true };
            seats[no] = p;
            lock (host.Lobby) Table.Seats[no] = p.Name;
            Log($"the house player sits at seat {no} with {N(p.Chips)}");
            All(PlayersLine(p, null));
            All($"CREDIT\t{N(p.Chips)}\t{no}");
            if (IsFull) All("TABLEFULL");
        }

        static Seat After(List<Seat> list, int no) => list.FirstOrDefault(p => p.No > no) ?? list[0];

        /// <summary>Moves the button and picks the blinds; players who post their blinds by hand (AUTOPOSTBLINDOFF) are asked first.</summary>
        void BeginHand()
        {
            phase = Phase.Idle;
            HouseCheck();
            var el = Eligible();
            if (el.Count < 2) return;
            var btn = After(el, button);
            var sb = el.Count == 2 ? btn : After(el, btn.No);
            var bb = After(el, sb.No);
            planButton = btn.No; planSb = sb.No; planBb = bb.No;
            blindAsk.Clear();
            foreach (var (p, small) in new[] { (sb, true), (bb, false) })
            {
                if (p.House || run != null || Pref(p.Account).AutoPost) continue;
                blindAsk.Add(p.No);
                To(p.Session, $"{(small ? "POSTSMALLBLIND" : "POSTBIGBLIND")}\t{p.Name}\t{N(small ? Table.SB : Table.BB)}\t{Table.Id}\t{p.No}");
            }
            if (blindAsk.Count == 0) { StartHand(); return; }
            phase = Phase.Blinds;
            Schedule(TurnTimeout, () =>
            {
                foreach (int no in blindAsk)
                    if (seats.TryGetValue(no, out var p))
                    {
                        Log($"{p.Name} did not post the blind: sitting out");
                        p.SittingOut = true;
                        All($"IS_SITOUT\t{no}");
                    }
                blindAsk.Clear();
                phase = Phase.Idle;
                ScheduleStart();
            });
        }

        void BlindPosted(Seat me, bool small)
        {
            if (me == null || phase != Phase.Blinds || !blindAsk.Contains(me.No) || (small ? planSb : planBb) != me.No)
            {
                Log($"{me?.Name}: {(small ? "POSTSMALLBLIND" : "POSTBIGBLIND")} not asked for, ignored");
                return;
            }
            blindAsk.Remove(me.No);
            if (blindAsk.Count > 0) return;
            CancelTimer();
            phase = Phase.Idle;
            StartHand();
        }

        void StartHand()
        {
            var el = Eligible();
            if (el.Count < 2 || !new[] { planButton, planSb, planBb }.All(no => el.Any(p => p.No == no))) { ScheduleStart(); return; }
            button = planButton;
            if (run != null) All($"LEVELTIME\t{run.LevelSecondsLeft}");                   // the level clock, at each hand
            foreach (var p in el.Where(p => p.Invited)) { p.Invited = false; To(p.Session, "DISABLEINVITE"); }
            hand.Clear();
            hand.AddRange(el.Where(p => p.No > button).Concat(el.Where(p => p.No <= button)).Select(p => new Player { Seat = p, No = p.No, Start = p.Chips }));
            board.Clear();
            board2.Clear();
            ritAnswers.Clear();
            ritAsked = ritWaiting = twice = false;
            pot = 0; street = 0; runOut = 0; flopSeen = false; toAct = null;
            deck = Enumerable.Range(0, 52).ToArray();
            RandomNumberGenerator.Shuffle(deck.AsSpan());
            deckPos = 0;
            long no = server.NextHandNo();
            rec = new HandRecord
            {
                HandNo = no, TableId = Table.Id, TableName = Table.Name, GameId = Table.GameId, MoneyType = Table.MoneyType, StakeType = Table.StakeType,
                SmallBlind = Table.SB, BigBlind = Table.BB, Button = button, SmallBlindSeat = planSb, BigBlindSeat = planBb,
                MaxPlayers = Table.MaxPlayers, Anonymous = Table.Anonymous,
            };
            rec.Lines.AddRange(seats.Values.Select(p => PlayersLine(p, null)));
            phase = Phase.Betting;
            Log($"hand {no}: button {button}, blinds {planSb}/{planBb}, players {string.Join(", ", hand.Select(h => h.Seat.Name + "@" + h.No))}");
            All($"THISHAND\t{no}");
            All("SHUFFLECARDS");
            All($"DEALERBTN\t{button}");
            All(string.Join("\t", "STARTGAME", no, Table.Id, button, N(Table.SB), N(Table.BB), hand.Count, planSb, planBb));
            currentBet = 0; lastRaise = Table.BB; fullRaises = 0;
            var bb = hand.First(h => h.No == planBb);
            Post(hand.First(h => h.No == planSb), Table.SB, "SB");
            Post(bb, Table.BB, "BB");
            if (run != null) PostAntes();
            currentBet = Table.BB; betCount = 1;
            var last = bb;
            var utg = hand[(hand.IndexOf(bb) + 1) % hand.Count];
            if (hand.Count >= 3 && !Fixed && Pref(utg.Seat.Account).Straddle && utg.Seat.Chips > 2 * Table.BB)
            {
                Post(utg, 2 * Table.BB, "STRADDLE");
                currentBet = lastRaise = 2 * Table.BB;
                last = utg;
            }
            All(PotLine());
            for (int c = 0; c < HoleCount; c++)
                foreach (var h in hand) h.Cards.Add(deck[deckPos++]);
            foreach (var h in hand)
                rec.Players.Add(new HandSeatRecord { Seat = h.No, User = h.Seat.Name, UserId = h.Seat.Account.UserId, SessionId = h.Seat.Session?.Id ?? 0, StartChips = h.Start, Cards = h.Cards.ToList() });
            foreach (var s in sessions.ToList()) To(s, CardsLine(s));
            foreach (var h in hand.Where(h => h.Seat.Session != null))      // each player's own seat line with his cards: the client keeps the hand for its history
                To(h.Seat.Session, PlayersLine(h.Seat, h.Seat.Session));
            rec.Lines.Add(CardsLine(null));
            var first = NextToAct(hand.IndexOf(last) + 1);
            if (first == null) EndStreet(); else Prompt(first);
        }

        /// <summary>A blind or straddle, all-in when the stack is short.</summary>
        void Post(Player h, double amount, string label)
        {
            double put = R(Math.Min(amount, h.Seat.Chips));
            h.Seat.Chips = R(h.Seat.Chips - put);
            h.Bet = R(h.Bet + put);
            h.Total = R(h.Total + put);
            h.AllIn = h.Seat.Chips <= 0;
            rec.Actions.Add(new HandActionRecord { Street = Streets[0], Seat = h.No, User = h.Seat.Name, Verb = label, Amount = put, BetTo = h.Bet, AllIn = h.AllIn });
            All($"PLAYERSTATUS\t{h.No}\t{label}");
            All($"VIEWCHIPS\t{h.No}\t{N(h.Bet)}");
            All($"CREDIT\t{N(h.Seat.Chips)}\t{h.No}");
        }
        #endregion

        #region Betting
        bool NeedsAction(Player h)
        {
            if (h.Folded || h.AllIn) return false;
            if (hand.Count(x => !x.Folded && !x.AllIn) == 1 && h.Bet >= currentBet) return false;     // nobody left to bet against
            return !h.Acted || h.Bet < currentBet;
        }

        Player NextToAct(int start)
        {
            for (int i = 0; i < hand.Count; i++)
            {
                var h = hand[(start + i) % hand.Count];
                if (NeedsAction(h)) return h;
            }
            return null;
        }

        /// <summary>What the player may do now: MOVE [2] buttons and [16] values (raise and bet amounts are "to" totals of the street).</summary>
        Options Offer(Player h)
        {
            double chips = h.Seat.Chips, all = R(h.Bet + chips), need = R(currentBet - h.Bet);
            var o = new Options { Call = R(Math.Min(Math.Max(need, 0), chips)) };
            o.Raise = hand.Any(x => x != h && !x.Folded && !x.AllIn) && all > currentBet
                && (!h.Acted || h.RaiseRound < fullRaises) && !(Fixed && betCount >= 4);
            if (Fixed) o.Min = o.Max = currentBet + FixedSize;
            else
            {
                o.Min = currentBet == 0 ? Table.BB : currentBet + lastRaise;
                o.Max = PotLimit ? currentBet + PotTotal + need : all;
            }
            o.Min = R(Math.Min(o.Min, all));
            o.Max = R(Math.Max(o.Min, Math.Min(o.Max, all)));
            if (need <= 0)
            {
                o.Buttons = o.Raise ? (currentBet == 0 ? "F,K,B" : "F,K,R") : "F,K";
                o.Values = o.Raise ? N(o.Min) + "," + N(o.Max) : "";
            }
            else
            {
                o.Buttons = o.Raise ? "F,L,R" : "F,L";
                o.Values = o.Raise ? $"{N(o.Call)},{N(o.Min)},{N(o.Max)}" : N(o.Call);
            }
            return o;
        }

        void Prompt(Player h)
        {
            toAct = h;
            All(MoveLine(h, Offer(h)));
            long ms = (long)TurnTimeout.TotalMilliseconds;
            foreach (var s in sessions.ToList())
                if (s != h.Seat.Session) To(s, $"PLAYERACTION\t{h.No}\t{h.Seat.Name}\t{ms}");
            foreach (var x in hand)
                if (x != h && !x.Folded && !x.AllIn && x.Seat.Session != null)
                {
                    var xo = Offer(x);
                    To(x.Seat.Session, $"PREPLAYBTNS\t{x.No}\t{xo.Buttons}\t{N(xo.Call)}");
                }
            if (run != null && h.Seat.Session == null && !h.Seat.House)     // a tournament player away from the table checks or folds at once
            {
                Schedule(HouseThink, () => Act(h, currentBet - h.Bet <= 0 ? "CHECK" : "FOLD", 0));
                return;
            }
            if (h.Seat.House)
            {
                Schedule(HouseThink, () => Move(h.Seat.Name, h.Seat, currentBet - h.Bet <= 0 ? "CHECK" : "CALL", 0));      // a call beyond its stack is all-in
                return;
            }
            Schedule(TurnTimeout, () =>
            {
                if (phase != Phase.Betting || toAct != h) return;
                Log($"{h.Seat.Name} at seat {h.No} timed out");
                Act(h, currentBet - h.Bet <= 0 ? "CHECK" : "FOLD", 0);
            });
        }

        /// <summary>FOLD, CHECK, CALL, BET, RAISE... from a seat's socket or from the house player: played if it is the seat's turn.</summary>
        void Move(string who, Seat me, string verb, double amount)
        {
            var h = InHand(me);
            if (phase != Phase.Betting || h == null || toAct != h) Log($"{who}: {verb} out of turn, ignored");
            else Act(h, verb, amount);
        }

        /// <summary>The acting player's verb; an illegal one is logged and ignored (the turn and its timer go on).</summary>
        void Act(Player h, string verb, double amount)
        {
            var o = Offer(h);
            double need = R(currentBet - h.Bet), all = R(h.Bet + h.Seat.Chips);
            switch (verb)
            {
                case "CALL": case "CALLANY": verb = need <= 0 ? "CHECK" : "CALL"; break;
                case "C/F": verb = need <= 0 ? "CHECK" : "FOLD"; break;
                case "CHECK":
                    if (need > 0) { Log($"{h.Seat.Name}: CHECK facing {N(need)}, ignored"); return; }
                    break;
                case "BET": case "RAISE":
                    double to = R(Math.Min(amount, all));
                    if (all <= currentBet && amount >= all) { verb = "CALL"; break; }      // all-in for no more than a call
                    if (!o.Raise || to <= currentBet || (to < o.Min && to < all) || to > o.Max)
                    {
                        Log($"{h.Seat.Name}: {verb} to {N(amount)} is not allowed (buttons {o.Buttons} {o.Values}), ignored");
                        return;
                    }
                    amount = to;
                    verb = currentBet == 0 ? "BET" : "RAISE";
                    break;
            }
            CancelTimer();
            double put = 0;
            switch (verb)
            {
                case "FOLD": Fold(h); Advance(h); return;
                case "CALL": put = Math.Min(need, h.Seat.Chips); break;
                case "BET": case "RAISE":
                    put = R(amount - h.Bet);
                    if (amount - currentBet >= (Fixed ? FixedSize : lastRaise))     // a full raise reopens the betting
                    {
                        if (!Fixed) lastRaise = R(amount - currentBet);
                        fullRaises++;
                        betCount++;
                    }
                    currentBet = amount;
                    break;
            }
            h.Seat.Chips = R(h.Seat.Chips - put);
            h.Bet = R(h.Bet + put);
            h.Total = R(h.Total + put);
            if (h.Seat.Chips <= 0) h.AllIn = true;
            h.Acted = true;
            h.RaiseRound = fullRaises;
            rec.Actions.Add(new HandActionRecord { Street = Streets[street], Seat = h.No, User = h.Seat.Name, Verb = verb, Amount = R(put), BetTo = h.Bet, AllIn = h.AllIn });
            All($"PLAYERSTATUS\t{h.No}\t{verb}");
            All($"VIEWCHIPS\t{h.No}\t{N(h.Bet)}");
            All($"CREDIT\t{N(h.Seat.Chips)}\t{h.No}");
            All(PotLine());
            Advance(h);
        }

        void Fold(Player h)
        {
            h.Folded = true;
            h.Acted = true;
            rec.Actions.Add(new HandActionRecord { Street = Streets[street], Seat = h.No, User = h.Seat.Name, Verb = "FOLD", BetTo = h.Bet });
            All($"PLAYERSTATUS\t{h.No}\tFOLD");
            All($"REFOLD\t{h.Seat.Name}\t{h.No}");
            All($"VIEWCHIPS\t{h.No}\t{N(h.Bet)}");
            All($"CREDIT\t{N(h.Seat.Chips)}\t{h.No}");
            All(PotLine());
        }

        void Advance(Player from)
        {
            var live = hand.Where(x => !x.Folded).ToList();
            if (live.Count == 1) { Uncontested(live[0]); return; }
            var next = NextToAct(hand.IndexOf(from) + 1);
            if (next != null) Prompt(next); else EndStreet();
        }

        /// <summary>Collects the bets and deals the next street; with nobody left to bet, the board runs out to the showdown.</summary>
        void EndStreet()
        {
            toAct = null;
            Collect();
            if (street == 3) { Showdown(); return; }
            if (AskRunTwice()) return;
            NextStreet();
        }

        void NextStreet()
        {
            street++;
            if (street == 1)
            {
                flopSeen = true;
                Deal(3);
                All($"ROUND1\t{board[0]}\t{board[1]}\t{board[2]}");
            }
            else
            {
                Deal(1);
                All($"ROUND{street}\t{board[street + 1]}");
            }
            All(TblCards());
            currentBet = 0; lastRaise = Table.BB; fullRaises = 0; betCount = 0;
            foreach (var h in hand) h.Acted = false;
            var first = NextToAct(0);
            if (first == null) { runOut++; EndStreet(); } else Prompt(first);
        }

        /// <summary>RUNITTWICEALLOW [1] seat [2] user [3] ms to answer (RUNITTWICEACCEPT / RUNITTWICEREJECT).</summary>
        string AllowLine(Player h) => $"RUNITTWICEALLOW\t{h.No}\t{h.Seat.Name}\t{(long)TurnTimeout.TotalMilliseconds}";

        /// <summary>Once a hand at a run-it-twice table: with two or more players in, nobody left to bet (all all-in, or all but one) and the river not dealt,
        /// asks every human still in the hand; the house player accepts, a player who is gone rejects.</summary>
        bool AskRunTwice()
        {
            var live = hand.Where(h => !h.Folded).ToList();
            if (!RunTwiceGame || ritAsked || live.Count < 2 || live.Count(h => !h.AllIn) > 1) return false;
            ritAsked = ritWaiting = true;
            foreach (var h in live.Where(h => !h.Seat.House)) ritAnswers[h] = h.Seat.Session == null ? false : null;
            Log($"asking {string.Join(", ", ritAnswers.Keys.Select(h => h.Seat.Name))} to run it twice");
            foreach (var h in ritAnswers.Where(a => a.Value == null).Select(a => a.Key)) To(h.Seat.Session, AllowLine(h));
            Schedule(TurnTimeout, RunTwiceDecided);      // no answer is a reject
            if (ritAnswers.Values.All(a => a != null)) RunTwiceDecided();
            return true;
        }

        void RunTwiceAnswer(Seat me, bool accept)
        {
            var h = InHand(me);
            if (!ritWaiting || phase != Phase.Betting || h == null || !ritAnswers.TryGetValue(h, out var a) || a != null) { Log($"{me?.Name}: {(accept ? "RUNITTWICEACCEPT" : "RUNITTWICEREJECT")} not expected, ignored"); return; }
            ritAnswers[h] = accept;
            Log($"{me.Name} {(accept ? "accepts" : "rejects")} running it twice");
            if (ritAnswers.Values.All(x => x != null)) RunTwiceDecided();
        }

        /// <summary>RUNITTWICECLOSE [1] True when the rest of the board runs twice (everybody asked accepted), False when once; then the run-out goes on.</summary>
        void RunTwiceDecided()
        {
            CancelTimer();
            ritWaiting = false;
            twice = ritAnswers.Values.All(a => a == true);
            if (twice) board2.AddRange(board);      // the cards out so far are on both boards
            Log(twice ? "running it twice" : "running it once");
            All($"RUNITTWICECLOSE\t{twice}");
            NextStreet();
        }

        void Deal(int n)
        {
            for (int i = 0; i < n; i++)
            {
                board.Add(deck[deckPos++]);
                rec.Board.Add(board[^1]);
            }
        }

        /// <summary>Gives back the part of the highest bet nobody called, then moves the bets into the pot.</summary>
        void Collect()
        {
            var top = hand.OrderByDescending(h => h.Bet).ToList();
            double back = top.Count > 0 ? R(top[0].Bet - (top.Count > 1 ? top[1].Bet : 0)) : 0;
            if (back > 0)
            {
                var h = top[0];
                h.Bet = R(h.Bet - back);
                h.Total = R(h.Total - back);
                h.Seat.Chips = R(h.Seat.Chips + back);
                h.AllIn = h.Seat.Chips <= 0;
                rec.Actions.Add(new HandActionRecord { Street = Streets[street], Seat = h.No, User = h.Seat.Name, Verb = "RETURN", Amount = back, BetTo = h.Bet });
                All($"VIEWCHIPS\t{h.No}\t{N(h.Bet)}");
                All($"CREDIT\t{N(h.Seat.Chips)}\t{h.No}");
            }
            foreach (var h in hand.Where(h => h.Bet > 0))
            {
                pot = R(pot + h.Bet);
                h.Bet = 0;
                All($"VIEWCHIPS\t{h.No}\t0");
            }
            var pots = Pots();
            All($"POTCHIP\t{N(pots.Count > 0 ? pots[0].Amount : pot)}");
            if (pots.Count > 1)
                for (int i = 0; i < pots.Count; i++) All($"SIDEPOT\t{i}\t{N(pots[i].Amount)}");
            All(PotLine());
        }

        /// <summary>Main pot first, then the side pots, each with the players still in who can win it.</summary>
        List<Pot> Pots()
        {
            var res = new List<Pot>();
            double prev = 0;
            foreach (double level in hand.Where(h => !h.Folded).Select(h => h.Total).Distinct().OrderBy(v => v))
            {
                double amount = R(hand.Sum(h => Math.Min(h.Total, level) - Math.Min(h.Total, prev)));
                var eligible = hand.Where(h => !h.Folded && h.Total >= level).ToList();
                if (res.Count > 0 && res[^1].Eligible.Count == eligible.Count) res[^1].Amount = R(res[^1].Amount + amount);
                else if (amount > 0) res.Add(new Pot { Amount = amount, Eligible = eligible });
                prev = level;
            }
            double rest = R(hand.Sum(h => h.Total) - res.Sum(p => p.Amount));
            if (rest > 0 && res.Count > 0) res[^1].Amount = R(res[^1].Amount + rest);
            return res;
        }
        #endregion

        #region End of the hand
        /// <summary>No flop, no drop: RakePercent of the pot up to MaxRake, taken from the main pot first.</summary>
        void TakeRake(List<Pot> pots)
        {
            if (!flopSeen || Table.RakePercent <= 0) return;
            double rake = Math.Floor(pots.Sum(p => p.Amount) * Table.RakePercent) / 100;
            if (Table.MaxRake > 0) rake = Math.Min(rake, Table.MaxRake);
            rake = R(rake);
            if (rake <= 0) return;
            rec.Rake = rake;
            double left = rake;
            foreach (var p in pots)
            {
                double take = Math.Min(left, p.Amount);
                p.Amount = R(p.Amount - take);
                left = R(left - take);
            }
            All($"RAKE\t{N(rake)}");
        }

        /// <summary>Shows the live hands and awards the pots; a hand run twice first deals the second board and splits every pot in halves, one per board.</summary>
        void Showdown()
        {
            var live = hand.Where(h => !h.Folded).ToList();
            if (twice)
            {
                while (board2.Count < 5) board2.Add(deck[deckPos++]);
                rec.Board2.AddRange(board2);
                All($"RUNNINGTWICEROUND1\t{board2[0]}\t{board2[1]}\t{board2[2]}");
                All($"RUNNINGTWICEROUND2\t{board2[3]}");
                All($"RUNNINGTWICEROUND3\t{board2[4]}");
            }
            foreach (var h in live)
            {
                h.Shown = true;
                All($"ALLPLAYERCARDS\t{h.No}\t{string.Join("\t", h.Cards)}");
            }
            var pots = Pots();
            TakeRake(pots);
            var winners = new List<Player>();
            var second = pots.Select(p => twice ? Cents(p.Amount / 2) : 0).ToList();      // the odd chip stays on the first board
            Award(pots, pots.Select((p, i) => R(p.Amount - second[i])).ToList(), board, 1, winners);
            if (twice) Award(pots, second, board2, 2, winners);
            foreach (var w in winners) All($"CREDIT\t{N(w.Seat.Chips)}\t{w.No}");
            Finish();
        }

        static double Cents(double d) => Math.Floor(d * 100 + 1e-6) / 100;

        /// <summary>Each pot's amount to its best hands on one board: run 1 the board (WINNER lines), run 2 the second board, one line a pot:
        /// WINNERRIT [1] Pot&lt;n&gt;:&lt;seat,seat&gt;; [2] text#hand [3] pot [4] the pot's half.</summary>
        void Award(List<Pot> pots, List<double> amounts, List<int> cards, int run, List<Player> winners)
        {
            var best = hand.Where(h => !h.Folded).ToDictionary(h => h, h => HandEvaluator.Best(h.Cards, cards, HoleCount > 2));
            for (int i = 0; i < pots.Count; i++)
            {
                var p = pots[i];
                long top = p.Eligible.Max(h => best[h].Score);
                var won = p.Eligible.Where(h => best[h].Score == top).ToList();     // hand order: the first after the button gets the odd chip
                double share = Cents(amounts[i] / won.Count), odd = R(amounts[i] - share * won.Count);
                string label = $"Pot{i}:{string.Join(",", won.Select(w => w.No))};";
                string name = HandEvaluator.Name(top);
                if (pots.Count > 1) All($"MOVESIDEPOT\t{i}\t{won[0].No}");
                for (int k = 0; k < won.Count; k++)
                {
                    var w = won[k];
                    double amount = R(share + (k == 0 ? odd : 0));
                    w.Seat.Chips = R(w.Seat.Chips + amount);
                    if (won.Count > 1) All($"SPLIPLAYERCHIP\t{N(amount)}\t{w.No}");
                    All($"CRDCOMBINATION\t{name}\t{string.Join(" ", best[w].Cards)}\t{w.No}");
                    Winner(w, amount, i, name, best[w].Cards, won.Count > 1 ? $"Pot{i}:{w.No};" : "", run);     // a share of a split pot: its text for his seat
                    if (!winners.Contains(w)) winners.Add(w);
                }
                if (run == 2)
                    All($"WINNERRIT\t{label}\t{string.Join(", ", won.Select(w => w.Seat.Name))} {(won.Count > 1 ? "split" : "wins")} {N(amounts[i])} with {name} on the second board#{name}\t{i}\t{N(amounts[i])}");
            }
        }

        void Uncontested(Player w)
        {
            CancelTimer();
            toAct = null;
            Collect();
            var pots = Pots();
            TakeRake(pots);
            double amount = R(pots.Sum(p => p.Amount));
            w.Seat.Chips = R(w.Seat.Chips + amount);
            Winner(w, amount, 0, null, null, "");
            All($"CREDIT\t{N(w.Seat.Chips)}\t{w.No}");
            if (!Pref(w.Seat.Account).AutoMuck && w.Seat.Session != null) To(w.Seat.Session, $"SHOWMUCK\t{w.Seat.Name}\t{w.Seat.Name}\t{w.No}");
            Finish();
        }

        /// <summary>WINNER [1] user [2] amount [3] seat [4] text#hand [5] pot [6] hand name [7] five cards [8] stack [9] hand no [10] table [11] - [12] for a share of a split pot Pot&lt;n&gt;:&lt;seat&gt;; (the seat the text is shown at, as SPLIT).
        /// The second board of a hand run twice has WINNERRIT lines instead (sent by Award), and is recorded with Run 2.</summary>
        void Winner(Player w, double amount, int potNo, string handName, int[] cards, string split, int run = 1)
        {
            string text = $"{w.Seat.Name} wins {N(amount)}" + (handName != null ? " with " + handName : "") + (twice ? (run == 1 ? " on the first board" : " on the second board") : "");
            string shown = cards == null ? "" : string.Join(" ", cards);
            Log(text + (cards != null ? $" ({shown})" : ""));
            if (run == 1) All(string.Join("\t", "WINNER", w.Seat.Name, N(amount), w.No, text + "#" + handName, potNo, handName ?? "", shown, N(w.Seat.Chips), rec.HandNo, Table.Id, "", split));
            rec.Winners.Add(new HandWinRecord { Pot = potNo, Seat = w.No, Run = run, User = w.Seat.Name, HandName = handName ?? "", Amount = amount, Cards = cards?.ToList() ?? new List<int>() });
        }

        void ShowOrMuck(Seat me, bool show)
        {
            var h = InHand(me);
            if (h == null || phase != Phase.Ending || h.Shown) { Log($"{me?.Name}: {(show ? "SHOWCARDS" : "MUCKCARDS")} not expected, ignored"); return; }
            h.Shown = true;
            if (show) All($"ALLPLAYERCARDS\t{h.No}\t{string.Join("\t", h.Cards)}");
        }

        void Finish()
        {
            phase = Phase.Ending;
            toAct = null;
            rec.Ended = DateTime.Now;
            foreach (var h in hand)
                if (seats.TryGetValue(h.No, out var p) && p == h.Seat) rec.Players.First(r => r.Seat == h.No).EndChips = p.Chips;
            Schedule(HandPause + BoardShown * runOut, ClearAndNext);      // the pause counted from the board shown on the client
        }

        /// <summary>The hand is filed; CLEARTABLE; leavers stand up, reloads join the stacks, a busted player sits out; then the next hand.</summary>
        void ClearAndNext()
        {
            var done = rec;
            rec = null;
            lock (server.Hands) server.Hands.Add(done);
            All("CLEARTABLE");
            hand.Clear();
            board.Clear();
            pot = currentBet = 0;
            toAct = null;
            phase = Phase.Idle;
            if (run != null) { TourneyAfterHand(done); return; }
            foreach (var p in seats.Values.ToList())
            {
                if (p.LeaveAfterHand || (p.Session == null && !p.House)) { StandUp(p, p.WatchAfter && p.Session != null); continue; }
                if (p.House && p.Chips <= 0)
                {
                    p.Chips = Table.MaxBuy;
                    Log($"the house player is topped up to {N(p.Chips)}");
                    All($"CREDIT\t{N(p.Chips)}\t{p.No}");
                }
                if (p.PendingReload > 0)
                {
                    p.Chips = R(p.Chips + p.PendingReload);
                    p.PendingReload = 0;
                    All($"CREDIT\t{N(p.Chips)}\t{p.No}");
                }
                if (p.Chips < Table.BB && Pref(p.Account).AutoReload)
                {
                    double add;
                    lock (host.Accounts)
                    {
                        add = R(Math.Min(Math.Min(p.BuyIn, Table.MaxBuy) - p.Chips, Balance(p.Account)));
                        if (add > 0) AddToAccount(p.Account, -add);
                    }
                    if (add > 0)
                    {
                        p.Chips = R(p.Chips + add);
                        Log($"{p.Name} reloads {N(add)} automatically");
                        All($"CREDIT\t{N(p.Chips)}\t{p.No}");
                        To(p.Session, "RELOADINFO");
                    }
                }
                if (p.Chips <= 0 && !p.SittingOut)
                {
                    p.SittingOut = true;
                    All($"IS_SITOUT\t{p.No}");
                    To(p.Session, $"SENDCREDITFORM\t{p.No}");
                }
            }
            ScheduleStart();
        }
        #endregion
    }
}
