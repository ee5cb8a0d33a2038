// Stand-in for BraroDex's game server and web API: the tournament table server (TOURNAMENTPORT 9880) - starting tournaments, their levels, prizes and the deal.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BraroDex.Server
{
    /// <summary>
    /// Starts tournaments and keeps the running ones. A tournament starts at its start time (with two players or more), or, a sit-and-go
    /// (GameID 8 or 10), when its seats are filled; a sit-and-go marked HouseFill has its empty seats taken by house players (from no
    /// account) HouseFillDelay after a player registers. Each registered player is told on the main socket (OPENTOURNAMENTTABLE) and
    /// plays at the tournament's table on port 9880, which the ring-game code runs (RingGame.Tourney.cs). The timings are settable.
    /// </summary>
    public sealed class TourneyServer : IDisposable
    {
        public const int Port = 9880;
        readonly ServerHost host;
        readonly Dictionary<int, TourneyRun> runs = new Dictionary<int, TourneyRun>();
        readonly CancellationTokenSource cts = new CancellationTokenSource();

        /// <summary>How long a level lasts; null: the tournament's LevelMinutes.</summary>
        public TimeSpan? LevelLength { get; set; }
        public TimeSpan TurnTimeout { get; set; } = TimeSpan.FromSeconds(15);
        public TimeSpan HandPause { get; set; } = TimeSpan.FromSeconds(2);
        public TimeSpan HouseThink { get; set; } = TimeSpan.FromMilliseconds(500);
        /// <summary>From the start to the first hand: time for the players to come to the table.</summary>
        public TimeSpan StartDelay { get; set; } = TimeSpan.FromSeconds(10);
        /// <summary>From a registration to the house players taking a HouseFill sit-and-go's empty seats.</summary>
        public TimeSpan HouseFillDelay { get; set; } = TimeSpan.FromSeconds(10);
        /// <summary>The break at the end of the rebuy period, when the add-on is offered.</summary>
        public TimeSpan BreakLength { get; set; } = TimeSpan.FromSeconds(60);
        /// <summary>How long the players have to answer the deal.</summary>
        public TimeSpan DealTime { get; set; } = TimeSpan.FromSeconds(30);
        /// <summary>The house players' names are this with a number.</summary>
        public string HousePrefix { get; set; } = "house";

        internal TourneyServer(ServerHost host)
        {
            this.host = host;
            Task.Run(async () =>
            {
                while (!cts.IsCancellationRequested)
                {
                    try { await Task.Delay(1000, cts.Token); } catch { return; }
                    List<Tourney> due;
                    lock (host.Lobby) due = host.Lobby.Tourneys.Where(t => t.Status == "Registering" && t.StartUtc <= DateTime.UtcNow && t.Registered.Count >= 2).ToList();
                    foreach (var t in due) Start(t);
                }
            });
        }

        internal bool Disposed => cts.IsCancellationRequested;

        public TourneyRun RunOf(int tourneyId) { lock (runs) return runs.TryGetValue(tourneyId, out var r) ? r : null; }

        /// <summary>A player registered: a full sit-and-go starts; a HouseFill one is filled by house players after HouseFillDelay.</summary>
        internal void Registered(Tourney t)
        {
            bool stt = t.GameId == 8 || t.GameId == 10;
            if (!stt) return;
            int count; lock (host.Lobby) count = t.Registered.Count;
            if (count >= t.MaxPlayers) { Start(t); return; }
            if (!t.HouseFill) return;
            Task.Delay(HouseFillDelay).ContinueWith(_ =>
            {
                if (Disposed) return;
                lock (host.Lobby)
                {
                    if (t.Status != "Registering" || t.Registered.Count == 0 || t.Registered.All(n => t.Paid.TryGetValue(n, out var p) && p == "HOUSE")) return;
                    for (int i = 1; t.Registered.Count < t.MaxPlayers; i++)
                    {
                        string name = HousePrefix + i;
                        if (t.Registered.Contains(name)) continue;
                        t.Registered.Add(name);
                        t.Paid[name] = "HOUSE";
                    }
                }
                ServerHost.Log($"[tourney {t.Id}] house players fill {t.Name}");
                Start(t);
            });
        }

        /// <summary>Seats the registered players at the tournament's table (one table: the final table), tells them on the main socket, and deals after StartDelay.</summary>
        internal void Start(Tourney t)
        {
            TourneyRun run;
            List<string> players;
            lock (host.Lobby)
            {
                if (t.Status != "Registering") return;
                t.Status = "Running";
                t.StartUtc = DateTime.UtcNow;
                players = t.Registered.ToList();
                var (sb, bb, _) = TourneyRun.Blinds(1);
                var table = new RingTable
                {
                    Id = t.Id * 10 + 1, GameId = t.GameId.ToString(), Name = t.Name, MoneyType = "R", StakeType = t.Limit, SB = sb, BB = bb,
                    MaxPlayers = Math.Max(2, Math.Min(Math.Max(players.Count, t.MaxPlayers), 9)), RakePercent = 0, MaxRake = 0, MinBuy = 0, MaxBuy = t.StartChips,
                };
                run = new TourneyRun(this, t, table, players.Count);
                t.Run = run;
            }
            lock (runs) runs[t.Id] = run;
            run.Game = new RingGame(host.TableServer, host, run.Table, run);
            ServerHost.Log($"[tourney {t.Id}] {t.Name} starts with {string.Join(", ", players)}; prize pool {ServerHost.Num(run.PrizePool)}");
            run.Game.Locked(() =>
            {
                for (int i = 0; i < players.Count; i++)
                {
                    bool house = t.Paid.TryGetValue(players[i], out var paid) && paid == "HOUSE";
                    var a = house ? null : host.Accounts.ByNameOrEmail(players[i]);
                    a ??= new Account { UserName = players[i], NickName = players[i] };        // a house player: in no account list
                    run.Game.TourneySeat(a, players[i], i + 1, t.StartChips, house);
                }
                run.Game.TourneyBegin();
            });
            // OPENTOURNAMENTTABLE [1] id [2] name [3] id~name~GameID~TourneyIP~TourneyPORT~Limit~Maxplayers~sb/bb~tableid (the record MainLobby reads: [5] limit, [8] table id)
            string record = string.Join("~", t.Id, t.Name, t.GameId, "127.0.0.1", Port, t.Limit, run.Table.MaxPlayers, ServerHost.Num(run.Table.SB) + "/" + ServerHost.Num(run.Table.BB), run.Table.Id);
            foreach (var name in players)
            {
                var a = host.Accounts.ByNameOrEmail(name);
                if (a != null && !(t.Paid.TryGetValue(name, out var p) && p == "HOUSE")) host.TellMain(a, $"OPENTOURNAMENTTABLE\t{t.Id}\t{t.Name}\t{record}");
            }
            Task.Run(async () =>                                                                  // the levels
            {
                while (!run.Finished && !Disposed)
                {
                    try { await Task.Delay(TimeSpan.FromMilliseconds(200), cts.Token); } catch { return; }
                    if (run.Finished) return;
                    if (run.OnBreak || DateTime.UtcNow < run.LevelStarted + run.LevelLength - TimeSpan.FromMilliseconds(50)) continue;     // the clock stops at the break
                    run.Game.Locked(run.Game.TourneyLevelUp);
                }
            });
            Task.Delay(StartDelay).ContinueWith(_ => run.Game.Locked(run.Game.TourneyDeal));
        }

        /// <summary>The tournament form of JOINTBL: user, TourneyID, tableid, TourneyIP, IP, UserId.</summary>
        internal RingGame GameFor(string tourneyId) => int.TryParse(tourneyId?.Trim(), out int id) ? RunOf(id)?.Game : null;

        internal void Paid(Account a) => host.CreditChanged(a);

        public void Dispose() => cts.Cancel();
    }

    /// <summary>One running tournament: its table, level, prize pool and places.</summary>
    public sealed class TourneyRun
    {
        public readonly TourneyServer Server;
        public readonly Tourney Tourney;
        public readonly RingTable Table;
        internal RingGame Game;
        public int Level = 1, Entries, Rebuys, AddOns;
        public DateTime LevelStarted = DateTime.UtcNow;
        /// <summary>How far into its level the break came.</summary>
        public TimeSpan BreakStartedAt;
        public volatile bool Started, Finished, OnBreak, BreakDue, DealPending, DealOffered, DealAgreed;
        public bool RebuyOpen;
        /// <summary>Each player out or paid: name, place, prize; in the order they finished.</summary>
        public readonly List<(string Name, int Place, double Prize)> Places = new List<(string, int, double)>();

        internal TourneyRun(TourneyServer server, Tourney t, RingTable table, int entries)
        {
            Server = server; Tourney = t; Table = table; Entries = entries;
            RebuyOpen = t.ReBuys;
        }

        public TimeSpan LevelLength => Server.LevelLength ?? TimeSpan.FromMinutes(Tourney.LevelMinutes);
        public int LevelSecondsLeft => Math.Max(0, (int)Math.Ceiling((LevelStarted + LevelLength - DateTime.UtcNow).TotalSeconds));

        /// <summary>The prize pool: the buy-ins of the entries, rebuys and add-ons, at least the guaranteed prize.</summary>
        public double PrizePool => Math.Round(Math.Max(Tourney.Prize, Tourney.BuyIn * (Entries + Rebuys + AddOns)), 2);

        /// <summary>Shares of the pool by place: up to 6 entries two places paid (65/35), up to 10 three (50/30/20), more five.</summary>
        public double[] Shares => Entries <= 6 ? new[] { 0.65, 0.35 } : Entries <= 10 ? new[] { 0.5, 0.3, 0.2 } : new[] { 0.4, 0.25, 0.15, 0.1, 0.1 };

        public double PrizeFor(int place) => place >= 1 && place <= Shares.Length ? Math.Round(PrizePool * Shares[place - 1], 2) : 0;

        /// <summary>Level n's small and big blinds and ante (antes from level 4).</summary>
        public static (double Sb, double Bb, double Ante) Blinds(int level)
        {
            double[] bbs = { 20, 30, 50, 100, 150, 200, 300, 400, 600, 800, 1000, 1500, 2000, 3000, 4000, 6000, 8000, 10000, 15000, 20000 };
            double bb = level <= bbs.Length ? bbs[Math.Max(1, level) - 1] : bbs[^1] * Math.Pow(2, level - bbs.Length);
            return (bb / 2, bb, level >= 4 ? bb / 10 : 0);
        }

        /// <summary>Malmuth-Harville: each stack's expected share of the prizes, the prizes paid in order of finishing places.</summary>
        public static double[] Icm(double[] stacks, double[] prizes)
        {
            var res = new double[stacks.Length];
            var used = new bool[stacks.Length];
            void Rec(int place, double prob)
            {
                if (place >= prizes.Length) return;
                double total = stacks.Where((_, i) => !used[i]).Sum();
                if (total <= 0) return;
                for (int i = 0; i < stacks.Length; i++)
                {
                    if (used[i] || stacks[i] <= 0) continue;
                    double p = prob * stacks[i] / total;
                    res[i] += p * prizes[place];
                    used[i] = true;
                    Rec(place + 1, p);
                    used[i] = false;
                }
            }
            Rec(0, 1);
            return res.Select(x => Math.Round(x, 2)).ToArray();
        }
    }
}
