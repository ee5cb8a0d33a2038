// Stand-in for BraroDex's game server and web API: one Cobra table's game - seats paid with the table's fee, rounds of seven cards (discard a card, a set or a run, then pick from the open or the closed deck), declares, game points, re-entry and the final winner, and the records of its games.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace BraroDex.Server
{
    #region Game records
    /// <summary>A player's hand in a round: the cards shown at the declare, their points, what the round scored and the total after it (cards empty and points 0 until the declare).</summary>
    public sealed class CobraHandRecord { public int Seat, UserId, HandPoints, Score, Total; public string User; public List<int> Cards = new List<int>(); }
    /// <summary>A round (THISHAND): Declarer, Cobra (0 when nobody caught the declarer) and Winner are seats; Ended is null while it is played, and stays null when a leaver cut it short.</summary>
    public sealed class CobraRoundRecord { public long HandNo; public int Dealer, Declarer, Cobra, Winner; public DateTime Started; public DateTime? Ended; public readonly List<CobraHandRecord> Hands = new List<CobraHandRecord>(); }
    /// <summary>A player in a game: the fees paid into its prize (the seat, each re-entry) and, once out or over, Points and Result WINNER, OUT or LEFT.</summary>
    public sealed class CobraEntryRecord { public int Seat, UserId, Points; public string User, Result = ""; public double Fees; }
    /// <summary>A game (UNIQUECODE): Ended, Winner and Prize set when it is over (Winner null if nobody was left).</summary>
    public sealed class CobraGameRecord
    {
        public long GameNo;
        public int TableId;
        public string TableName, MoneyType, Winner;
        public double Fee, Prize;
        public DateTime Started;
        public DateTime? Ended;
        public readonly List<CobraEntryRecord> Players = new List<CobraEntryRecord>();
        public readonly List<CobraRoundRecord> Rounds = new List<CobraRoundRecord>();
    }
    /// <summary>A human's stay at a Cobra seat, from the seat taken to standing up (Left null while seated): the games it played, the fees they took and the prizes won.</summary>
    public sealed class CobraStayRecord { public int TableId, Seat, UserId; public string TableName, User, MoneyType; public DateTime Sat; public DateTime? Left; public double Fees, Won; public readonly List<long> Games = new List<long>(); }
    #endregion

    /// <summary>
    /// One Cobra table. Every member runs under the table's lock; the lines of one step go out together (CobraSession.Flush).
    /// Taking a seat (RESERVE, or LOGIN) takes the table's CobraFee from the account; the fees of a game make its prize, which the last player
    /// in takes. A round: seven cards each, one card face up as the open deck. On a turn the player declares (cards worth DeclareLimit points or
    /// fewer) or discards one card, a set (two or more of a rank) or a run (three or more in a row of one suit, ace low or high), then picks one
    /// card of the open deck (the previous player's discard) or the closed deck; the discard becomes the open deck. Card points as the client
    /// counts them (CobraTableDesign.CalculateCobraHand): ace 1, two to ten their face, picture cards 10. At a declare every hand is shown:
    /// the declarer scores 0 if every other hand is higher; else the lowest other hand (the "cobra") scores 0 and the declarer its points plus
    /// CaughtPenalty; everyone else scores the points in hand. A player at EliminationPoints or more is out and is offered re-entry (the fee
    /// again) at the highest score still in. A lone human plays against the house player (CobraServer.HouseName).
    /// </summary>
    sealed class CobraGame
    {
        /// <summary>What a declarer caught by a hand as low as its own scores on top of its points.</summary>
        public const int CaughtPenalty = 25;
        const int HandSize = 7;

        sealed class Seat
        {
            public int No; public Account Account; public string Name; public CobraSession Session; public bool House, Invited;
            public bool Paid;           // the fee is taken and in no game's prize yet (given back if the player leaves first)
            public bool InGame;         // plays the running game (not out by points)
            public bool Offered;        // offered re-entry this round end
            public bool? ReEntry;       // its answer
            public bool? Again;         // the answer to NEWGAMESTART
            public int Points;
            public List<int> Cards = new List<int>();
            public readonly HashSet<int> Checked = new HashSet<int>();
            public CobraEntryRecord Entry;      // in the running game's record
            public CobraStayRecord Stay;        // a human's
        }

        enum Phase { Idle, Starting, Turn, Shown, ReEntry, Over }

        /// <summary>The seat numbers the client lays out for each table size (its PlayerPositionArray).</summary>
        static readonly Dictionary<int, int[]> Layouts = new Dictionary<int, int[]>
        {
            [2] = new[] { 1, 6 }, [4] = new[] { 1, 3, 6, 9 }, [6] = new[] { 1, 2, 5, 6, 7, 10 }, [8] = new[] { 1, 2, 4, 5, 6, 7, 8, 10 },
            [9] = new[] { 1, 2, 3, 4, 5, 7, 8, 9, 10 }, [10] = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
        };

        readonly CobraServer server;
        readonly ServerHost host;
        public readonly RingTable Table;
        readonly object gate = new object();
        readonly List<CobraSession> sessions = new List<CobraSession>();
        readonly HashSet<CobraSession> dirty = new HashSet<CobraSession>();
        readonly SortedDictionary<int, Seat> seats = new SortedDictionary<int, Seat>();
        Phase phase;
        int timerGen, dealer;
        long gameNo, handNo;
        double pool;
        Account houseAccount;
        CobraGameRecord record;
        CobraRoundRecord thisRound;

        // the round being played
        List<int> deck = new List<int>(), open = new List<int>(), dead = new List<int>(), discard;
        Seat toAct;
        bool picking;
        DateTime turnEnds;

        public CobraGame(CobraServer server, ServerHost host, RingTable table)
        {
            this.server = server;
            this.host = host;
            Table = table;
        }

        int[] SeatNos => Layouts.TryGetValue(Table.MaxPlayers, out var l) ? l : Enumerable.Range(1, Table.MaxPlayers).ToArray();
        bool Running => phase == Phase.Turn || phase == Phase.Shown || phase == Phase.ReEntry;
        List<Seat> InGame => seats.Values.Where(p => p.InGame).ToList();
        static string N(double d) => ServerHost.Num(d);
        void Log(string text) => ServerHost.Log($"[cobra table {Table.Id}] {text}");

        #region Cards
        static int Rank(int c) => c % 13;                  // 0 = two .. 12 = ace (the client's suit-major 0..51)
        static int Suit(int c) => c / 13;
        static int Low(int c) => (Rank(c) + 1) % 13;       // ace low: 0 = ace, 1 = two .. 12 = king
        static int Value(int c) => Rank(c) == 12 ? 1 : Rank(c) >= 9 ? 10 : Rank(c) + 2;
        static int Points(IEnumerable<int> cards) => cards.Sum(Value);
        static IEnumerable<int> Sorted(IEnumerable<int> cards) => cards.OrderBy(Low).ThenBy(Suit);
        static IEnumerable<int> Pad(IEnumerable<int> cards) => cards.Concat(Enumerable.Repeat(-1, HandSize)).Take(HandSize);

        /// <summary>One card, two or more of a rank, or three or more in a row of one suit (ace low or high, no wrap).</summary>
        static bool ValidGroup(List<int> g)
        {
            if (g.Count == 1 || (g.Count > 1 && g.Select(Rank).Distinct().Count() == 1)) return true;
            if (g.Count < 3 || g.Select(Suit).Distinct().Count() != 1) return false;
            return InRow(g.Select(Low)) || InRow(g.Select(Rank));
        }

        static bool InRow(IEnumerable<int> ranks)
        {
            var r = ranks.OrderBy(x => x).ToList();
            return r.Select((x, i) => x - i).Distinct().Count() == 1;
        }

        /// <summary>The house's discard: the single card, set or longest run worth the most points.</summary>
        static List<int> BestGroup(List<int> cards)
        {
            var groups = cards.Select(c => new List<int> { c }).ToList();
            groups.AddRange(cards.GroupBy(Rank).Where(g => g.Count() > 1).Select(g => g.ToList()));
            foreach (var suit in cards.GroupBy(Suit))
                foreach (Func<int, int> key in new Func<int, int>[] { Low, Rank })
                {
                    var run = new List<int>();
                    foreach (int c in suit.OrderBy(key))
                    {
                        if (run.Count > 0 && key(c) != key(run[^1]) + 1)
                        {
                            if (run.Count >= 3) groups.Add(run);
                            run = new List<int>();
                        }
                        run.Add(c);
                    }
                    if (run.Count >= 3) groups.Add(run);
                }
            return groups.OrderByDescending(g => Points(g)).ThenByDescending(g => g.Count).First();
        }

        static List<int> Shuffled()
        {
            var d = Enumerable.Range(0, 52).ToArray();
            RandomNumberGenerator.Shuffle(d.AsSpan());
            return d.ToList();
        }

        /// <summary>The top of the closed deck; an empty deck is made again from the dead discards. -1 when there is nothing left.</summary>
        int Draw()
        {
            if (deck.Count == 0)
            {
                deck = dead.OrderBy(_ => RandomNumberGenerator.GetInt32(int.MaxValue)).ToList();
                dead.Clear();
                if (deck.Count > 0) Log($"the closed deck is made again from {deck.Count} dead cards");
            }
            if (deck.Count == 0) return -1;
            int c = deck[^1];
            deck.RemoveAt(deck.Count - 1);
            return c;
        }
        #endregion

        #region Sending and timer
        void To(CobraSession s, string line)
        {
            if (s == null) return;
            s.Queue(line);
            dirty.Add(s);
        }

        void All(string line)
        {
            foreach (var s in sessions) To(s, line);
        }

        void FlushAll()
        {
            foreach (var s in dirty) s.Flush();
            dirty.Clear();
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
                    FlushAll();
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
                if (Table.MoneyType == "R") a.PlayerChip = Math.Round(a.PlayerChip + amount, 2);
                else a.PlayerPlayChip = Math.Round(a.PlayerPlayChip + amount, 2);
            }
        }

        /// <summary>Takes the fee from the account; null when paid, else why not.</summary>
        string Pay(Account a)
        {
            lock (host.Accounts)
            {
                double balance = Balance(a);
                if (balance < Table.CobraFee) return $"Your balance of {N(balance)} does not cover the fee of {N(Table.CobraFee)} at this table.";
                AddToAccount(a, -Table.CobraFee);
                return null;
            }
        }

        /// <summary>The seat's fee goes into the game's prize, on its entry in the game's record and on its stay.</summary>
        void IntoPool(Seat p)
        {
            pool += Table.CobraFee;
            lock (server.Games)
            {
                if (p.Entry == null) record.Players.Add(p.Entry = new CobraEntryRecord { Seat = p.No, UserId = p.Account.UserId, User = p.Name });
                p.Entry.Fees += Table.CobraFee;
                p.Entry.Points = p.Points;
                p.Entry.Result = "";
                if (p.Stay == null) return;
                p.Stay.Fees += Table.CobraFee;
                if (!p.Stay.Games.Contains(record.GameNo)) p.Stay.Games.Add(record.GameNo);
            }
        }
        #endregion

        #region Lines
        /// <summary>PLAYERS [1] table [2] game [3] seat [4] name [5] dealer [6] game points (shown as the seat's credit) [7] the cards, the viewer's own
        /// only (the client rebuilds its hand from them), -1 else, seven [8] sitting out [10] in the game [11] VIP level [16] user id [17] avatar [18] cards in hand.</summary>
        string PlayersLine(Seat p, CobraSession viewer)
        {
            bool mine = viewer != null && p.Session == viewer;
            return string.Join("\t", "PLAYERS", Table.Id, Table.GameId, p.No, p.Name, dealer > 0 && p.No == dealer, p.Points,
                string.Join(" ", Pad(p.Cards.Select(c => mine ? c : -1))), false, 0, p.InGame, "0", "", "", "", "", p.Account.UserId, p.Account.Avatar, p.Cards.Count);
        }

        void AllPlayers(Seat p)
        {
            foreach (var s in sessions) To(s, PlayersLine(p, s));
        }

        /// <summary>TBLCARDS [1]..[7] the open deck (DISCARDEDCARD1..7), -1 for none.</summary>
        string TblCards() => "TBLCARDS\t" + string.Join("\t", Pad(open));

        /// <summary>MOVE [1] seat to act [2] buttons E,D (declare, discard) [3] name [4] time bank seconds [5] milliseconds left.</summary>
        string MoveLine(Seat p) => $"MOVE\t{p.No}\tE,D\t{p.Name}\t0\t{MsLeft()}";

        long MsLeft() => Math.Max(0, (long)(turnEnds - DateTime.UtcNow).TotalMilliseconds);

        int StartPoints() { var g = InGame; return g.Count == 0 ? 0 : g.Max(p => p.Points); }

        /// <summary>REENTRY [1] user [2] starting points (the highest still in) [3] fee [4] min points (the lowest still in).</summary>
        string ReEntryLine(Seat p) { var g = InGame; return $"REENTRY\t{p.Name}\t{StartPoints()}\t{N(Table.CobraFee)}\t{(g.Count == 0 ? 0 : g.Min(x => x.Points))}"; }

        string NewGameLine() => $"NEWGAMESTART\tStart a new game? The fee is {N(Table.CobraFee)}.\t{(int)server.TurnTimeout.TotalSeconds}";
        #endregion

        #region Sessions
        /// <summary>JOINTBL: the session (its Account and Ident set) joins; it gets the table as it stands.</summary>
        public void Join(CobraSession s)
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
                        old.Flush();
                        old.Close();
                    }
                    mine.Session = s;
                    mine.Name = s.Ident;
                }
                else lock (host.Lobby) if (!Table.Watchers.Contains(s.Account.UserName)) Table.Watchers.Add(s.Account.UserName);
                Log($"{s.Ident} joins {(mine != null ? "at seat " + mine.No : "as a watcher")}");
                foreach (var p in seats.Values) To(s, PlayersLine(p, s));
                if (dealer > 0) To(s, $"DEALERBTN\t{dealer}");
                To(s, $"OK\t{s.Ident}\t{mine?.No ?? -1}\t{s.Id}");
                if (Running || phase == Phase.Over) { To(s, $"UNIQUECODE\t{gameNo}"); To(s, $"THISHAND\t{handNo}"); }     // the ids the history pages' sids carry
                if (phase == Phase.Turn)
                {
                    To(s, TblCards());
                    foreach (var p in InGame) To(s, $"CARDSCOUNT\t{p.No}\t{p.Cards.Count}");
                    if (toAct == mine && !picking) To(s, MoveLine(mine));
                    else if (toAct != null) To(s, $"PLAYERACTION\t{toAct.No}\t{toAct.Name}\t{MsLeft()}");
                    if (toAct == mine && picking) To(s, $"VALIDGROUP\t{mine.No}\t{string.Join(",", discard)}");     // nothing left to remove: it shows "pick a card"
                }
                if (mine != null && phase == Phase.ReEntry && mine.Offered && mine.ReEntry == null) To(s, ReEntryLine(mine));
                if (mine != null && phase == Phase.Over && mine.Again == null) To(s, NewGameLine());
                FlushAll();
            }
        }

        /// <summary>The socket closed (or moved to another table): a player in the running game keeps the seat, its turns time out; others leave.</summary>
        public void Disconnected(CobraSession s)
        {
            lock (gate)
            {
                Detach(s);
                FlushAll();
            }
        }

        void Detach(CobraSession s)
        {
            if (!sessions.Remove(s)) return;
            if (!sessions.Any(x => x.Account == s.Account)) lock (host.Lobby) Table.Watchers.Remove(s.Account.UserName);
            var mine = seats.Values.FirstOrDefault(p => p.Session == s);
            if (mine == null) return;
            mine.Session = null;
            if (mine.InGame && Running) Log($"{mine.Name} left seat {mine.No} during the game: the seat stays, its turns time out");
            else Leave(mine);
        }

        /// <summary>Every table verb after JOINTBL.</summary>
        public void Handle(CobraSession s, string verb, string[] f)
        {
            lock (gate)
            {
                if (!sessions.Contains(s)) { Log($"{s.Ident}: {verb} from a session that left the table, ignored"); return; }
                var me = seats.Values.FirstOrDefault(p => p.Session == s);
                switch (verb)
                {
                    case "RESERVE": case "LOGIN": Sit(s, me, Int(f, 2)); break;       // RESERVE/LOGIN user, seat, ...: the client sends no LOGIN after RESERVE
                    case "CHECKEDCARD": case "UNCHECKEDCARD":
                        int card = Int(f, 1);
                        if (me == null) break;
                        if (verb == "CHECKEDCARD" && me.Cards.Contains(card)) me.Checked.Add(card); else me.Checked.Remove(card);
                        break;
                    case "DISCARD": Discard(me, f.Length > 2 ? f[2].Split(',').Select(x => int.TryParse(x.Trim(), out int c) ? c : -1).ToList() : new List<int>()); break;
                    case "OPENDECK": case "CLOSEDDECK": Pick(me, verb == "OPENDECK", Int(f, 2)); break;
                    case "DECLARE": Declare(me); break;
                    case "ACCEPT": case "REJECT": ReEntryAnswer(me, verb == "ACCEPT"); break;
                    case "RESTARTGAME": PlayAgain(s, me); break;
                    case "EXITGAME":
                        if (me != null) Leave(me); else Log($"{s.Ident}: EXITGAME without a seat, ignored");
                        break;
                    case "LOGGEDOUTPLAYER":
                        if (me != null) Leave(me);
                        Detach(s);
                        s.Game = null;
                        break;
                    case "CHAT": { string line = TableTalk.Chat(f, s.Account, s.Ident, me?.No ?? -1, Log); if (line != null) All(line); break; }
                    case "EMOJI": { string line = TableTalk.Emoji(f, s.Ident, me?.No ?? -1, Log); if (line != null) All(line); break; }
                    case "WATCHERINFO": To(s, TableTalk.Watchers(sessions.Where(x => !seats.Values.Any(p => p.Account == x.Account)).Select(x => x.Ident))); break;
                    case "KICK": Kick(s, f.Length > 1 ? f[1].Trim() : ""); break;
                    case "MYAVATAR":                                                            // the player changed his avatar: the table shows the new one
                        if (me != null) All($"MYAVATAR\t{me.No}\t{s.Account.Avatar}"); else Log($"{s.Ident}: MYAVATAR without a seat, ignored");
                        break;
                    default: Log($"{s.Ident}: verb {verb} not handled by the Cobra table, ignored"); break;
                }
                FlushAll();
            }
        }

        static int Int(string[] f, int i) => f.Length > i && int.TryParse(f[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : -1;
        #endregion

        #region Seats
        /// <summary>RESERVE / LOGIN: the fee leaves the account and the player sits; during a game it joins at the next round.</summary>
        void Sit(CobraSession s, Seat me, int no)
        {
            if (me != null) { Log($"{s.Ident} already sits at seat {me.No}: seat request ignored"); return; }
            if (!SeatNos.Contains(no) || seats.ContainsKey(no)) { To(s, $"FREESEAT\t{no}"); return; }
            string why = Pay(s.Account);
            if (why != null) { To(s, $"INSUFFICIENTBALANCE\t{s.Ident}\t{why}"); return; }
            var p = new Seat { No = no, Account = s.Account, Name = s.Ident, Session = s, Paid = true, Again = true };
            p.Stay = new CobraStayRecord { TableId = Table.Id, TableName = Table.Name, MoneyType = Table.MoneyType, Seat = no, UserId = s.Account.UserId, User = s.Ident, Sat = DateTime.Now };
            lock (server.Games) server.Stays.Add(p.Stay);
            seats[no] = p;
            lock (host.Lobby)
            {
                Table.Seats[no] = s.Account.UserName;
                Table.Watchers.Remove(s.Account.UserName);
            }
            Log($"{s.Ident} sits at seat {no} and pays the fee of {N(Table.CobraFee)}");
            To(s, $"OK\t{s.Ident}\t{no}\t{s.Id}");
            AllPlayers(p);
            if (Running) To(s, $"REENTRYMSG\tYou join the game at the next round with {StartPoints()} points.");
            bool waits = !Running;
            ScheduleStart();
            if (waits) { p.Invited = true; To(s, "INVITEALL"); }                           // no game yet (after the house player's seat): he may invite others
        }

        /// <summary>The seat is freed; a fee not yet in a game goes back to the account.</summary>
        void StandUp(Seat p)
        {
            if (!seats.Remove(p.No)) return;
            if (p.Paid && !p.House) AddToAccount(p.Account, Table.CobraFee);
            lock (host.Lobby)
            {
                Table.Seats.Remove(p.No);
                if (p.Session != null && !p.House && !Table.Watchers.Contains(p.Account.UserName)) Table.Watchers.Add(p.Account.UserName);
            }
            Log($"{p.Name} stands up from seat {p.No}{(p.Paid && !p.House ? ": the fee goes back to the account" : "")}");
            p.Paid = false;
            if (p.Stay != null) lock (server.Games) p.Stay.Left = DateTime.Now;
            All($"LOGOUT\t{p.Name}\t{Table.Id}\t0\t{p.No}");
        }

        /// <summary>EXITGAME, LOGGEDOUTPLAYER, or a socket lost outside the game: a player in the running game is out (its points set to
        /// EliminationPoints, its fee lost); the seat is freed and the game goes on without it.</summary>
        void Leave(Seat p)
        {
            if (p.InGame && Running)
            {
                p.Points = Math.Max(p.Points, server.EliminationPoints);
                p.InGame = false;
                lock (server.Games) { p.Entry.Points = p.Points; p.Entry.Result = "LEFT"; }
                Log($"{p.Name} leaves the running game: out with {p.Points} points");
            }
            p.InGame = false;
            p.Offered = false;
            dead.AddRange(p.Cards);
            p.Cards.Clear();
            bool acting = toAct == p;
            if (acting && picking) dead.AddRange(discard);
            StandUp(p);
            if (phase == Phase.Turn)
            {
                if (InGame.Count < 2) GameOver();
                else if (acting) Prompt(NextAfter(p.No));
            }
            CheckReEntry();
            CheckAgain();
            ScheduleStart();
        }

        /// <summary>KICK user-or-seat from an administrator: the player leaves as with EXITGAME (out of a running game, LOGOUT to the table) and the chat log says why.</summary>
        void Kick(CobraSession s, string who)
        {
            var p = seats.Values.FirstOrDefault(x => TableTalk.Names(who, x.Name, x.Account.UserName, x.No));
            if (!s.Account.IsAdmin || p == null) { Log($"{s.Ident}: KICK '{who}' {(s.Account.IsAdmin ? "names nobody seated" : "from a player who is no administrator")}, ignored"); return; }
            Log($"{s.Ident} (administrator) kicks {p.Name} from seat {p.No}");
            Leave(p);
            All(TableTalk.Kicked(p.Name));
        }

        /// <summary>Between games only: exactly one seated human gets the house player (its fee from nowhere); otherwise it stands up.</summary>
        void HouseCheck()
        {
            if (phase != Phase.Idle) return;
            int humans = seats.Values.Count(p => !p.House && p.Session != null);
            var house = seats.Values.FirstOrDefault(p => p.House);
            if (house != null && humans != 1) StandUp(house);
            if (house != null || humans != 1) return;
            int no = SeatNos.FirstOrDefault(n => !seats.ContainsKey(n));
            if (no == 0) return;
            houseAccount ??= new Account { UserName = server.HouseName, NickName = server.HouseName };      // in no account list
            var h = new Seat { No = no, Account = houseAccount, Name = houseAccount.UserName, House = true, Paid = true };
            seats[no] = h;
            lock (host.Lobby) Table.Seats[no] = h.Name;
            Log($"the house player sits at seat {no}");
            AllPlayers(h);
        }
        #endregion

        #region A game
        List<Seat> Ready() => seats.Values.Where(p => p.Paid && (p.Session != null || p.House)).ToList();

        void ScheduleStart()
        {
            HouseCheck();
            if (phase != Phase.Idle || Ready().Count < 2) return;
            phase = Phase.Starting;
            Schedule(server.GamePause, StartGame);
        }

        /// <summary>The fees of the players ready make the prize; each draws a card (FIRSTCARD), the highest deals the first round.</summary>
        void StartGame()
        {
            phase = Phase.Idle;
            HouseCheck();
            var players = Ready();
            if (players.Count < 2) return;
            pool = 0;
            foreach (var p in seats.Values)
            {
                p.InGame = p.Offered = false;
                p.ReEntry = p.Again = null;
                p.Points = 0;
                p.Cards.Clear();
                p.Entry = null;
            }
            gameNo = server.NextGameNo();
            record = new CobraGameRecord { GameNo = gameNo, TableId = Table.Id, TableName = Table.Name, MoneyType = Table.MoneyType, Fee = Table.CobraFee, Started = DateTime.Now };
            lock (server.Games) server.Games.Add(record);
            foreach (var p in players.Where(p => p.Invited)) { p.Invited = false; To(p.Session, "DISABLEINVITE"); }
            foreach (var p in players)
            {
                p.InGame = true;
                p.Paid = false;
                IntoPool(p);
            }
            Log($"game {gameNo}: {string.Join(", ", players.Select(p => p.Name + "@" + p.No))}, prize {N(pool)}");
            All("CLEARINSTANCE");
            All($"UNIQUECODE\t{gameNo}");
            foreach (var p in players) All($"CREDIT\t0\t{p.No}");
            var draw = Shuffled().Take(players.Count).ToList();
            All("FIRSTCARD\t" + string.Join("\t", players.Select((p, i) => p.No + "&" + draw[i])));
            dealer = players[draw.Select((c, i) => (c, i)).OrderByDescending(x => Rank(x.c)).ThenByDescending(x => Suit(x.c)).First().i].No;
            StartRound();
        }

        /// <summary>The next seat after no (in seat order, round the table) that plays the game.</summary>
        Seat NextAfter(int no)
        {
            var g = InGame;
            return g.FirstOrDefault(p => p.No > no) ?? g.FirstOrDefault();
        }

        void StartRound()
        {
            phase = Phase.Turn;
            handNo = server.NextHandNo();
            var players = InGame;
            deck = Shuffled();
            dead.Clear();
            int size = Math.Min(HandSize, 51 / players.Count);      // seven each while the deck lasts (up to seven players)
            foreach (var p in players)
            {
                p.Cards = Sorted(Enumerable.Range(0, size).Select(_ => Draw())).ToList();
                p.Checked.Clear();
            }
            open = new List<int> { Draw() };
            thisRound = new CobraRoundRecord { HandNo = handNo, Dealer = dealer, Started = DateTime.Now };
            thisRound.Hands.AddRange(players.Select(p => new CobraHandRecord { Seat = p.No, UserId = p.Account.UserId, User = p.Name }));
            lock (server.Games) record.Rounds.Add(thisRound);
            Log($"round {handNo}: dealer {dealer}, points {string.Join(", ", players.Select(p => p.Name + " " + p.Points))}");
            All($"THISHAND\t{handNo}");
            All("SHUFFLECARDS");
            All("BACKCARDS\tbackcard3.png");                                          // the closed deck's back, as the client's deck card starts
            All($"DEALERBTN\t{dealer}");
            foreach (var p in players) To(p.Session, $"SORTEDCARDS\t{string.Join(",", p.Cards)}");
            foreach (var p in players) All($"CARDSCOUNT\t{p.No}\t{p.Cards.Count}");
            All(TblCards());
            Prompt(NextAfter(dealer));
        }

        /// <summary>MOVE to everyone; the turn (discard or declare, then pick) has TurnTimeout, after which the server plays it.</summary>
        void Prompt(Seat p)
        {
            toAct = p;
            picking = false;
            discard = null;
            turnEnds = DateTime.UtcNow + server.TurnTimeout;
            All(MoveLine(p));
            if (p.House) Schedule(server.HouseThink, () => HouseTurn(p));
            else Schedule(server.TurnTimeout, () => TimedOut(p));
        }

        /// <summary>The house declares when it can, else discards its costliest card, set or run, then picks from the closed deck.</summary>
        void HouseTurn(Seat p)
        {
            if (phase != Phase.Turn || toAct != p) return;
            if (Points(p.Cards) <= server.DeclareLimit) { Show(p); return; }
            TakeDiscard(p, BestGroup(p.Cards));
            Schedule(server.HouseThink, () => { if (phase == Phase.Turn && toAct == p && picking) TakePick(p, false, -1); });
        }

        /// <summary>Time is up: the checked cards if they make a group, else the costliest card, are discarded (AUTODISCARD a card a line); the pick is from the closed deck.</summary>
        void TimedOut(Seat p)
        {
            if (phase != Phase.Turn || toAct != p) return;
            Log($"{p.Name} at seat {p.No} timed out");
            if (!picking)
            {
                var chk = p.Checked.Where(p.Cards.Contains).ToList();
                var g = chk.Count > 0 && ValidGroup(chk) ? chk : new List<int> { p.Cards.OrderByDescending(Value).First() };
                foreach (int c in g) All($"AUTODISCARD\t{p.No}\t{c}");
                TakeDiscard(p, g);
            }
            TakePick(p, false, -1);
        }

        /// <summary>DISCARD seat, cards: VALIDGROUP seat, cards (the client takes them out of the hand) or INVALIDGROUP seat.</summary>
        void Discard(Seat me, List<int> cards)
        {
            if (me == null || phase != Phase.Turn || toAct != me || picking) { Log($"{me?.Name}: DISCARD out of turn, ignored"); return; }
            if (cards.Count == 0 || cards.Distinct().Count() != cards.Count || !cards.All(me.Cards.Contains) || !ValidGroup(cards))
            {
                Log($"{me.Name}: {string.Join(",", cards)} is no group to discard");
                To(me.Session, $"INVALIDGROUP\t{me.No}");
                return;
            }
            To(me.Session, $"VALIDGROUP\t{me.No}\t{string.Join(",", cards)}");
            TakeDiscard(me, cards);
        }

        void TakeDiscard(Seat p, List<int> cards)
        {
            foreach (int c in cards) p.Cards.Remove(c);
            p.Checked.Clear();
            discard = cards;
            picking = true;
            Log($"{p.Name} discards {string.Join(",", cards)}");
            All($"CARDSCOUNT\t{p.No}\t{p.Cards.Count}");
        }

        /// <summary>OPENDECK seat, card / CLOSEDDECK seat: after the discard, one card of the open deck or the top of the closed deck.</summary>
        void Pick(Seat me, bool fromOpen, int card)
        {
            if (me == null || phase != Phase.Turn || toAct != me || !picking) { Log($"{me?.Name}: pick out of turn or before the discard, ignored"); return; }
            if (fromOpen && !open.Contains(card)) { Log($"{me.Name}: {card} is not in the open deck, ignored"); return; }
            TakePick(me, fromOpen, card);
        }

        /// <summary>OPENDECK seat card to all, or CLOSEDDECK seat card to the player (-1 to the rest); the discard becomes the open deck (TBLCARDS); the next player's turn.</summary>
        void TakePick(Seat p, bool fromOpen, int card)
        {
            if (!fromOpen && (card = Draw()) < 0) { fromOpen = true; card = open[0]; }     // nothing left to draw
            if (fromOpen) open.Remove(card);
            p.Cards.Add(card);
            p.Checked.Clear();
            dead.AddRange(open);
            open = discard;
            discard = null;
            picking = false;
            Log($"{p.Name} picks {card} from the {(fromOpen ? "open" : "closed")} deck");
            if (fromOpen) All($"OPENDECK\t{p.No}\t{card}");
            else foreach (var s in sessions) To(s, $"CLOSEDDECK\t{p.No}\t{(s == p.Session ? card : -1)}");
            All(TblCards());
            All($"CARDSCOUNT\t{p.No}\t{p.Cards.Count}");
            All($"PLAYERSTATUS\t{p.No}\tPICK");
            Prompt(NextAfter(p.No));
        }

        /// <summary>DECLARE seat: only at the start of the player's own turn, with DeclareLimit points or fewer in hand.</summary>
        void Declare(Seat me)
        {
            if (me == null || phase != Phase.Turn || toAct != me || picking) { Log($"{me?.Name}: DECLARE out of turn, ignored"); return; }
            int pts = Points(me.Cards);
            if (pts > server.DeclareLimit)
            {
                Log($"{me.Name}: DECLARE with {pts} points refused");
                To(me.Session, $"MESSAGECST\tYou can declare with {server.DeclareLimit} points or fewer; your cards count {pts}.");
                To(me.Session, MoveLine(me));
                return;
            }
            Show(me);
        }

        /// <summary>Every hand is shown (ALLPLAYERCARDS), the declarer's points (DECLAREDPOINTS) and the others' (COBRAPOINTS seat name points),
        /// COBRA for the hand that catches the declarer, the round's points (PLAYERSPOINTS seat&amp;round&amp;total, CREDIT total) and its winner.</summary>
        void Show(Seat d)
        {
            CancelTimer();
            toAct = null;
            phase = Phase.Shown;
            var players = InGame;
            var others = players.Where(p => p.No > d.No).Concat(players.Where(p => p.No < d.No)).ToList();      // in turn order after the declarer
            var hand = players.ToDictionary(p => p, p => Points(p.Cards));
            foreach (var p in players) All($"ALLPLAYERCARDS\t{p.No}\t{string.Join("\t", Pad(p.Cards))}");
            All($"DECLAREBY\t{d.No}\tDECLARE");
            All($"DECLAREDPOINTS\t{d.No}\t{d.Name}\t{hand[d]}");
            foreach (var p in others) All($"COBRAPOINTS\t{p.No}\t{p.Name}\t{hand[p]}");
            var cobra = others.Where(p => hand[p] <= hand[d]).OrderBy(p => hand[p]).FirstOrDefault();
            if (cobra != null) All($"COBRA\t{cobra.No}");
            var winner = cobra ?? d;
            var round = players.ToDictionary(p => p, p => p == winner ? 0 : hand[p] + (p == d ? CaughtPenalty : 0));
            foreach (var p in players) p.Points += round[p];
            lock (server.Games)
            {
                foreach (var p in players)
                {
                    var h = thisRound.Hands.First(x => x.Seat == p.No);
                    h.Cards.AddRange(p.Cards);
                    (h.HandPoints, h.Score, h.Total) = (hand[p], round[p], p.Points);
                    p.Entry.Points = p.Points;
                }
                (thisRound.Declarer, thisRound.Cobra, thisRound.Winner, thisRound.Ended) = (d.No, cobra?.No ?? 0, winner.No, DateTime.Now);
            }
            Log($"{d.Name} declares with {hand[d]}: {(cobra != null ? "caught by " + cobra.Name : "lowest")}; {string.Join(", ", players.Select(p => $"{p.Name} holds {hand[p]}, scores {round[p]}, total {p.Points}"))}");
            All("PLAYERSPOINTS\t" + string.Join("\t", players.Select(p => $"{p.No}&{round[p]}&{p.Points}")));
            foreach (var p in players) All($"CREDIT\t{p.Points}\t{p.No}");
            All($"DECLAREBY\t{winner.No}\tWINNER");
            All(string.Join("\t", "WINNER", winner.Name, 0, winner.No, $"{winner.Name} wins the round#", 0, "", "", winner.Points, handNo, Table.Id, "", ""));
            Schedule(server.GamePause, AfterRound);
        }

        /// <summary>The table is cleared; players at EliminationPoints are out and the humans among them are offered re-entry.</summary>
        void AfterRound()
        {
            All("CLEARINSTANCE");
            foreach (var p in seats.Values) { p.Cards.Clear(); p.Checked.Clear(); }
            var outNow = seats.Values.Where(p => p.InGame && p.Points >= server.EliminationPoints).ToList();
            foreach (var p in outNow)
            {
                p.InGame = false;
                lock (server.Games) p.Entry.Result = "OUT";
                Log($"{p.Name} is out with {p.Points} points");
            }
            if (InGame.Count > 0)
                foreach (var p in outNow.Where(p => !p.House && p.Session != null))
                {
                    p.Offered = true;
                    p.ReEntry = null;
                    To(p.Session, ReEntryLine(p));
                }
            if (seats.Values.Any(p => p.Offered))
            {
                phase = Phase.ReEntry;
                Schedule(server.TurnTimeout, ReEntryDone);
                return;
            }
            if (InGame.Count == 0)
            {
                var last = outNow.OrderBy(p => p.Points).FirstOrDefault();      // everyone out at once: the lowest score wins
                if (last != null) last.InGame = true;
            }
            ReEntryDone();
        }

        /// <summary>ACCEPT seat: the fee again, back in at the highest score still in. REJECT: stays out (and seated) until the game ends.</summary>
        void ReEntryAnswer(Seat me, bool accept)
        {
            if (me == null || phase != Phase.ReEntry || !me.Offered || me.ReEntry != null) { Log($"{me?.Name}: {(accept ? "ACCEPT" : "REJECT")} not expected, ignored"); return; }
            if (accept && Pay(me.Account) is string why)
            {
                To(me.Session, $"INSUFFICIENTBALANCE\t{me.Name}\t{why}");
                accept = false;
            }
            me.ReEntry = accept;
            if (accept)
            {
                me.Points = StartPoints();
                me.InGame = true;
                IntoPool(me);
                All($"CREDIT\t{me.Points}\t{me.No}");
            }
            Log($"{me.Name} {(accept ? "re-enters with " + me.Points + " points" : "does not re-enter")}");
            CheckReEntry();
        }

        void CheckReEntry()
        {
            if (phase != Phase.ReEntry || seats.Values.Any(p => p.Offered && p.ReEntry == null)) return;
            CancelTimer();
            ReEntryDone();
        }

        /// <summary>With two or more players still in, the next round (players seated during the game join it); else the game is over.</summary>
        void ReEntryDone()
        {
            foreach (var p in seats.Values) p.Offered = false;
            if (InGame.Count < 2) { GameOver(); return; }
            int start = StartPoints();
            foreach (var p in Ready().Where(p => !p.InGame))
            {
                p.InGame = true;
                p.Paid = false;
                p.Points = start;
                IntoPool(p);
                Log($"{p.Name} joins the game with {start} points");
                All($"CREDIT\t{p.Points}\t{p.No}");
            }
            dealer = NextAfter(dealer).No;
            StartRound();
        }

        /// <summary>FINALWINNER [1] message: the last player in takes the prize; then NEWGAMESTART asks the others to play again (RESTARTGAME) or leave (EXITGAME).</summary>
        void GameOver()
        {
            CancelTimer();
            toAct = null;
            if (phase == Phase.Turn) All("CLEARINSTANCE");        // the round was cut short by a leaver; a round end has cleared the table already
            phase = Phase.Over;
            var w = InGame.OrderBy(p => p.Points).FirstOrDefault();
            if (w != null)
            {
                if (!w.House) AddToAccount(w.Account, pool);
                Log($"{w.Name} wins the game and {N(pool)}");
                All($"FINALWINNER\t{w.Name} wins the game and {N(pool)}.");
            }
            lock (server.Games)
            {
                foreach (var p in seats.Values.Where(p => p.Entry != null && (p == w || p.Entry.Result == "")))
                    (p.Entry.Points, p.Entry.Result) = (p.Points, p == w ? "WINNER" : "OUT");
                (record.Winner, record.Prize, record.Ended) = (w?.Name, w != null ? pool : 0, DateTime.Now);
                if (w?.Stay != null) w.Stay.Won += pool;
            }
            pool = 0;
            foreach (var p in seats.Values.ToList())
            {
                p.InGame = false;
                p.Cards.Clear();
                if (p.House) p.Paid = true;
                p.Again = p.Paid ? true : p.Session == null ? false : null;
                if (p.Again == false) StandUp(p);
                else if (p.Again == null) To(p.Session, NewGameLine());
            }
            if (seats.Values.Any(p => p.Again == null)) Schedule(server.TurnTimeout, AgainDone);
            else AgainDone();
        }

        /// <summary>RESTARTGAME seat: the fee for the next game.</summary>
        void PlayAgain(CobraSession s, Seat me)
        {
            if (me == null || me.Paid || Running) { Log($"{s.Ident}: RESTARTGAME not expected, ignored"); return; }
            string why = Pay(me.Account);
            if (why != null)
            {
                To(s, $"INSUFFICIENTBALANCE\t{me.Name}\t{why}");
                Leave(me);
                return;
            }
            me.Paid = true;
            me.Again = true;
            Log($"{me.Name} plays again and pays the fee of {N(Table.CobraFee)}");
            CheckAgain();
            ScheduleStart();
        }

        void CheckAgain()
        {
            if (phase != Phase.Over || seats.Values.Any(p => p.Again == null)) return;
            CancelTimer();
            AgainDone();
        }

        /// <summary>Who did not answer stands up; the next game starts when two are ready.</summary>
        void AgainDone()
        {
            foreach (var p in seats.Values.Where(p => p.Again == null).ToList()) StandUp(p);
            phase = Phase.Idle;
            ScheduleStart();
        }
        #endregion
    }
}
