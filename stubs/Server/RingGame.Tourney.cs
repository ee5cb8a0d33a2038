// Stand-in for BraroDex's game server and web API: a tournament's table, played by the ring-game code with tournament chips - levels, antes, rebuys, the add-on break, busting out, the deal and the prizes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BraroDex.Server
{
    sealed partial class RingGame
    {
        readonly TourneyRun run;
        readonly Dictionary<string, int> rebuysOf = new Dictionary<string, int>();
        readonly HashSet<string> addOnTaken = new HashSet<string>(), autoAddOn = new HashSet<string>();
        readonly Dictionary<string, int> autoRebuy = new Dictionary<string, int>();
        readonly Dictionary<string, bool?> dealAnswers = new Dictionary<string, bool?>();
        readonly Dictionary<string, double> dealOffer = new Dictionary<string, double>();

        double Cost => run.Tourney.BuyIn + run.Tourney.Fee;
        double Ante => TourneyRun.Blinds(run.Level).Ante;

        /// <summary>Runs the action under the table's lock (from the tournament's timers).</summary>
        internal void Locked(Action action)
        {
            lock (gate)
            {
                if (server.Disposed || run?.Server.Disposed == true) return;
                try { action(); } catch (Exception ex) { Log("error: " + ex); }
            }
        }

        internal void TourneySeat(Account a, string name, int no, double chips, bool house)
        {
            var p = new Seat { No = no, Account = a, Name = name, Chips = chips, BuyIn = chips, House = house };
            seats[no] = p;
            lock (host.Lobby) Table.Seats[no] = name;
        }

        /// <summary>The chips of each player seated now, by name (the tournament's details: the players' chips and the stacks).</summary>
        internal Dictionary<string, double> TourneyStacks()
        {
            lock (gate) return seats.Values.ToDictionary(p => p.Name, p => p.Chips);
        }

        internal void TourneyBegin()
        {
            All($"STARTTOURNAMENT\t{run.Tourney.Id}\t{run.Tourney.Name}");
            LevelLines(All);
        }

        void LevelLines(Action<string> send)
        {
            var (sb, bb, ante) = TourneyRun.Blinds(run.Level);
            send($"LEVEL\t{N(sb)}\t{N(bb)}\t{N(ante)}\t{run.Level}");
            send($"LEVELTIME\t{run.LevelSecondsLeft}");
        }

        /// <summary>StartDelay after the start: the first hand.</summary>
        internal void TourneyDeal()
        {
            run.Started = true;
            ScheduleStart();
        }

        bool TourneyMayDeal() => run.Started && !run.Finished && !run.OnBreak && !run.DealPending;

        /// <summary>The next level: its blinds from the next hand. After the last rebuy level (rebuys or add-ons) comes the add-on break, between hands.</summary>
        internal void TourneyLevelUp()
        {
            if (run.Finished) return;
            run.Level++;
            run.LevelStarted = DateTime.UtcNow;
            var (sb, bb, _) = TourneyRun.Blinds(run.Level);
            Table.SB = sb; Table.BB = bb;
            Log($"level {run.Level}: blinds {N(sb)}/{N(bb)}, ante {N(Ante)}");
            LevelLines(All);
            if (run.Level == run.Tourney.RebuyLevels + 1 && (run.Tourney.ReBuys || run.Tourney.AddOns)) run.BreakDue = true;
            if (phase == Phase.Idle && run.BreakDue) StartBreak();
        }

        /// <summary>The seated player sees the tournament as it stands; a rebuy open to him is offered.</summary>
        void TourneyJoined(TableSession s, Seat mine)
        {
            To(s, $"STARTTOURNAMENT\t{run.Tourney.Id}\t{run.Tourney.Name}");
            LevelLines(x => To(s, x));
            To(s, "FINALTBL");
            if (run.OnBreak) To(s, $"BREAKTIME\t{(int)run.Server.BreakLength.TotalSeconds}");
            if (mine == null) return;
            if (phase == Phase.Betting && toAct != null && toAct.Seat == mine && !ritWaiting)     // back at the table on his turn: the full turn time, not the absent player's fold
            {
                var h = toAct;
                Schedule(TurnTimeout, () =>
                {
                    if (phase != Phase.Betting || toAct != h) return;
                    Log($"{h.Seat.Name} at seat {h.No} timed out");
                    Act(h, currentBet - h.Bet <= 0 ? "CHECK" : "FOLD", 0);
                });
            }
            To(s, $"MYRANK\t{Rank(mine)}");
            if (CanRebuy(mine, 1) == null) { To(s, "ACTIVATEREBUY"); To(s, RebuyLine(mine)); }
            if (run.OnBreak && CanAddOn(mine) == null) To(s, AddOnLine());
            if (run.DealPending && dealAnswers.TryGetValue(mine.Name, out var a) && a == null) To(s, DealLine());
        }

        int Rank(Seat p) => 1 + seats.Values.Count(x => x != p && x.Chips > p.Chips);

        /// <summary>Verbs of the tournament table; ring-game seating verbs are refused. True when handled.</summary>
        bool TourneyHandle(TableSession s, Seat me, string verb, string[] f)
        {
            switch (verb)
            {
                case "RESERVE": case "UNRESERVE": case "LOGIN": case "RELOADCREDIT": case "STANDUPWATCHER": case "JOINWAIT": case "UNJOINWAIT":
                    Log($"{s.Ident}: {verb} at a tournament table, ignored");
                    return true;
                case "LOGGEDOUTPLAYER":                                                       // leaves the table; the seat plays on
                    Detach(s);
                    s.Game = null;
                    return true;
                case "REBUYOK": Rebuy(s, me, f.Length > 2 && f[2].Trim() == "2" ? 2 : 1); return true;
                case "ADDONCHIPS": AddOn(s, me); return true;
                case "RELOADCHK":                                                             // automatic rebuy (1 or 2 at a time)
                    if (me != null) autoRebuy[me.Name] = f.Length > 3 && f[3].Trim() == "2" ? 2 : 1;
                    return true;
                case "RELOADCHKFALSE": if (me != null) autoRebuy.Remove(me.Name); return true;
                case "CHKADDON": if (me != null) autoAddOn.Add(me.Name); return true;
                case "CHKADDOFF": if (me != null) autoAddOn.Remove(me.Name); return true;
                case "ICM":                                                                   // "ready to deal": accepts a deal offered
                    if (me != null && f.Length > 1 && f[1].Trim().Equals("true", StringComparison.OrdinalIgnoreCase) && run.DealPending) DealAnswer(me, true);
                    return true;
                case "ICMACCEPT": DealAnswer(me, true); return true;
                case "ICMDECLINED": DealAnswer(me, false); return true;
            }
            return false;
        }

        #region Rebuys and add-on
        /// <summary>Why the player may not rebuy n times now, or null: during the rebuy period, at no more than the starting chips, with the cost in his account.</summary>
        string CanRebuy(Seat p, int n)
        {
            if (p == null || p.House) return "No seat.";
            if (!run.Tourney.ReBuys || !run.RebuyOpen) return "The rebuy period is over.";
            if (p.Chips + p.PendingReload > run.Tourney.StartChips) return "You have more than the starting chips.";
            lock (host.Accounts) if (p.Account.PlayerChip < n * Cost) return "Your balance does not cover the rebuy.";
            return null;
        }

        /// <summary>REBUYPOPUP [1] text [2] seconds [3] cost buy-in+fee [4] chips [5] rebuys so far [6] two at once allowed [7] balance.</summary>
        string RebuyLine(Seat p)
        {
            double balance; lock (host.Accounts) balance = p.Account.PlayerChip;
            int secs = Math.Max(5, run.LevelSecondsLeft);
            return string.Join("\t", "REBUYPOPUP", $"Rebuy {N(run.Tourney.StartChips)} chips for {N(run.Tourney.BuyIn)}+{N(run.Tourney.Fee)}?", secs,
                N(run.Tourney.BuyIn) + "+" + N(run.Tourney.Fee), N(run.Tourney.StartChips), rebuysOf.GetValueOrDefault(p.Name), balance >= 2 * Cost, N(balance));
        }

        void Rebuy(TableSession s, Seat me, int n)
        {
            string why = CanRebuy(me, n);
            if (why != null) { Log($"{me?.Name ?? s?.Ident}: rebuy refused: {why}"); To(s, $"REBUYFAILED\t{why}"); return; }
            lock (host.Accounts) me.Account.PlayerChip = R(me.Account.PlayerChip - n * Cost);
            run.Rebuys += n;
            rebuysOf[me.Name] = rebuysOf.GetValueOrDefault(me.Name) + n;
            double chips = n * run.Tourney.StartChips;
            Log($"{me.Name} rebuys {n}x: {N(chips)} chips for {N(n * Cost)}; prize pool {N(run.PrizePool)}");
            if (InHand(me) != null) me.PendingReload = R(me.PendingReload + chips);
            else { me.Chips = R(me.Chips + chips); All($"CREDIT\t{N(me.Chips)}\t{me.No}"); }
            To(s, $"REBUYCOUNT\t{rebuysOf[me.Name]}\t{n}");
            run.Server.Paid(me.Account);
            ScheduleStart();
        }

        string CanAddOn(Seat p)
        {
            if (p == null || p.House) return "No seat.";
            if (!run.Tourney.AddOns || !run.OnBreak) return "The add-on is taken at the break.";
            if (addOnTaken.Contains(p.Name)) return "You took the add-on.";
            if (p.Chips + p.PendingReload <= 0) return "You have no chips.";
            lock (host.Accounts) if (p.Account.PlayerChip < Cost) return "Your balance does not cover the add-on.";
            return null;
        }

        /// <summary>ADDONCHIPS [1] seconds [2] chips [3] cost.</summary>
        string AddOnLine() => $"ADDONCHIPS\t{(int)run.Server.BreakLength.TotalSeconds}\t{N(run.Tourney.StartChips)}\t{N(Cost)}";

        void AddOn(TableSession s, Seat me)
        {
            string why = CanAddOn(me);
            if (why != null) { Log($"{s?.Ident ?? me?.Name}: add-on refused: {why}"); if (s != null) To(s, $"REBUYFAILED\t{why}"); return; }
            lock (host.Accounts) me.Account.PlayerChip = R(me.Account.PlayerChip - Cost);
            addOnTaken.Add(me.Name);
            run.AddOns++;
            me.Chips = R(me.Chips + run.Tourney.StartChips);
            Log($"{me.Name} takes the add-on: {N(run.Tourney.StartChips)} chips for {N(Cost)}; prize pool {N(run.PrizePool)}");
            All($"CREDIT\t{N(me.Chips)}\t{me.No}");
            To(me.Session, $"MESSAGECST\tAdd-on taken: {N(run.Tourney.StartChips)} chips.");
            run.Server.Paid(me.Account);
        }

        void StartBreak()
        {
            run.BreakDue = false;
            run.OnBreak = true;
            run.BreakStartedAt = DateTime.UtcNow - run.LevelStarted;
            Log($"break of {run.Server.BreakLength.TotalSeconds}s: add-on");
            All($"BREAKTIME\t{(int)run.Server.BreakLength.TotalSeconds}");
            foreach (var p in seats.Values.Where(p => CanAddOn(p) == null).ToList())
            {
                if (autoAddOn.Contains(p.Name)) AddOn(null, p);
                else To(p.Session, AddOnLine());
            }
            Task.Delay(run.Server.BreakLength).ContinueWith(_ => Locked(EndBreak));
        }

        /// <summary>The break ends the rebuy period: a player waiting for a rebuy with no chips is out.</summary>
        void EndBreak()
        {
            run.OnBreak = false;
            run.RebuyOpen = false;
            run.LevelStarted = DateTime.UtcNow - run.BreakStartedAt;            // the level's clock goes on from where the break stopped it
            LevelLines(All);
            All("CLEARBREAK");
            All("REBUYPERIODEXPIRED");
            All("DEACTIVATEREBUY");
            Busts(null);
            NextOrDeal();
        }
        #endregion

        /// <summary>A round of antes from every player in the hand, into the pot (MOVEANTE [1] pot).</summary>
        void PostAntes()
        {
            double ante = Ante;
            if (ante <= 0) return;
            foreach (var h in hand)
            {
                double put = R(Math.Min(ante, h.Seat.Chips));
                if (put <= 0) continue;
                h.Seat.Chips = R(h.Seat.Chips - put);
                h.Total = R(h.Total + put);
                pot = R(pot + put);
                h.AllIn = h.Seat.Chips <= 0;
                rec.Actions.Add(new HandActionRecord { Street = Streets[0], Seat = h.No, User = h.Seat.Name, Verb = "ANTE", Amount = put, BetTo = h.Bet, AllIn = h.AllIn });
                All($"CREDIT\t{N(h.Seat.Chips)}\t{h.No}");
            }
            All($"MOVEANTE\t{N(pot)}");
        }

        /// <summary>After each hand: rebuys bought during it join the stacks; a player with no chips is offered a rebuy while they are open, else is out.</summary>
        void TourneyAfterHand(HandRecord done)
        {
            foreach (var p in seats.Values.Where(p => p.PendingReload > 0).ToList())
            {
                p.Chips = R(p.Chips + p.PendingReload);
                p.PendingReload = 0;
                All($"CREDIT\t{N(p.Chips)}\t{p.No}");
            }
            Busts(done);
            if (run.Finished) return;
            foreach (var p in seats.Values.Where(p => p.Session != null)) To(p.Session, $"MYRANK\t{Rank(p)}");
            if (run.BreakDue) { StartBreak(); return; }
            NextOrDeal();
        }

        void Busts(HandRecord done)
        {
            var broke = seats.Values.Where(p => p.Chips + p.PendingReload <= 0).ToList();
            var waiting = new List<Seat>();
            foreach (var p in broke.ToList())
            {
                if (run.RebuyOpen && !p.House && CanRebuy(p, 1) == null)
                {
                    broke.Remove(p);
                    if (autoRebuy.TryGetValue(p.Name, out int n) && CanRebuy(p, n) == null) { Rebuy(p.Session, p, n); continue; }
                    Log($"{p.Name} has no chips: a rebuy is offered until the rebuy period ends");
                    if (p.Session != null) { To(p.Session, "ACTIVATEREBUY"); To(p.Session, RebuyLine(p)); }
                }
            }
            // those out in the same hand: the one who started it with more chips finishes higher
            double Start(Seat p) => done?.Players.FirstOrDefault(r => r.Seat == p.No)?.StartChips ?? 0;
            foreach (var p in broke.OrderBy(Start))
            {
                int place = seats.Count;
                Out(p, place, run.PrizeFor(place));
                StandUp(p, true);
            }
            if (seats.Count == 1 && !run.Finished) Win(seats.Values.First());
        }

        /// <summary>A player finishes: the prize to his account, MYRANK and TOURNAMENTPAYOUT [1] place [2] prize [3] tournament to him.</summary>
        void Out(Seat p, int place, double prize)
        {
            run.Places.Add((p.Name, place, prize));
            Log($"{p.Name} finishes {place}{(prize > 0 ? ", wins " + N(prize) : "")}");
            if (prize > 0 && !p.House)
            {
                lock (host.Accounts) p.Account.PlayerChip = R(p.Account.PlayerChip + prize);
                run.Server.Paid(p.Account);
            }
            To(p.Session, $"MYRANK\t{place}");
            To(p.Session, $"TOURNAMENTPAYOUT\t{place}\t{N(prize)}\t{run.Tourney.Name}");
            All($"MESSAGE\t{p.Name} finishes {Ordinal(place)}{(prize > 0 ? " and wins " + N(prize) : "")}.");
        }

        static string Ordinal(int n) => n + (n % 100 is 11 or 12 or 13 ? "th" : (n % 10) switch { 1 => "st", 2 => "nd", 3 => "rd", _ => "th" });

        void Win(Seat w)
        {
            Out(w, 1, run.PrizeFor(1));
            Finish(w.Name);
        }

        void Finish(string winner)
        {
            run.Finished = true;
            CancelTimer();
            lock (host.Lobby) { run.Tourney.Status = "Finished"; Table.Seats.Clear(); }
            Log($"the tournament is over: {winner} wins");
            All($"TOURNAMENTFINISHED\t{winner}");
        }

        #region The deal
        /// <summary>Once, after the rebuy period, at the final table of a tournament with a deal and three players or fewer: the deal is offered.</summary>
        void NextOrDeal()
        {
            if (run.Tourney.Deal && !run.DealOffered && !run.RebuyOpen && !run.OnBreak && seats.Count >= 2 && seats.Count <= 3) { OfferDeal(); return; }
            ScheduleStart();
        }

        void OfferDeal()
        {
            run.DealOffered = run.DealPending = true;
            var order = seats.Values.OrderByDescending(p => p.Chips).ToList();
            var prizes = Enumerable.Range(1, order.Count).Select(run.PrizeFor).ToArray();
            var icm = TourneyRun.Icm(order.Select(p => p.Chips).ToArray(), prizes);
            dealOffer.Clear(); dealAnswers.Clear();
            for (int i = 0; i < order.Count; i++)
            {
                dealOffer[order[i].Name] = icm[i];
                dealAnswers[order[i].Name] = order[i].House ? true : order[i].Session == null ? false : null;     // the house agrees; one away declines
            }
            Log("deal offered: " + string.Join(", ", order.Select(p => $"{p.Name} {N(dealOffer[p.Name])}")));
            All("VISIBLEICM");
            foreach (var p in order.Where(p => dealAnswers[p.Name] == null)) To(p.Session, DealLine());
            All(AgreedLine());
            Schedule(run.Server.DealTime, () => DealDecided(false));
            if (dealAnswers.Values.Any(a => a == false)) DealDecided(false);
        }

        /// <summary>FINALDEAL [1] n]name-amount|... (chips order) [2] seconds to answer [3] seconds gone.</summary>
        string DealLine()
            => "FINALDEAL\t" + string.Join("|", dealOffer.Select((k, i) => $"{i + 1}]{k.Key}-{N(k.Value)}")) + $"\t{(int)run.Server.DealTime.TotalSeconds}\t0";

        string AgreedLine() => $"ICMAGREEDCOUNT\t{dealAnswers.Values.Count(a => a == true)}\t{dealAnswers.Count}";

        void DealAnswer(Seat me, bool accept)
        {
            if (me == null || !run.DealPending || !dealAnswers.TryGetValue(me.Name, out var a) || a != null) { Log($"{me?.Name}: deal answer not expected, ignored"); return; }
            dealAnswers[me.Name] = accept;
            Log($"{me.Name} {(accept ? "accepts" : "declines")} the deal");
            All(AgreedLine());
            if (!accept) DealDecided(false);
            else if (dealAnswers.Values.All(x => x == true)) DealDecided(true);
        }

        /// <summary>All agreed: each is paid his ICM share and placed by chips, and the tournament ends. Else it plays on.</summary>
        void DealDecided(bool agreed)
        {
            if (!run.DealPending) return;
            CancelTimer();
            run.DealPending = false;
            run.DealAgreed = agreed;
            if (!agreed)
            {
                Log("the deal is declined: the tournament goes on");
                All("MESSAGECST\tThe deal was declined: the tournament goes on.");
                All("ICMDECLINED");
                ScheduleStart();
                return;
            }
            var order = seats.Values.OrderByDescending(p => p.Chips).ToList();
            for (int i = order.Count - 1; i >= 0; i--) Out(order[i], i + 1, dealOffer[order[i].Name]);
            Finish(order[0].Name);
        }
        #endregion
    }
}
