// Stand-in for BraroDex's game server and web API: the ring-game table sockets on 127.0.0.1 (ModCommon's ring ports 9801-9817), tab-separated text lines, one command per line.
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
    /// <summary>One client table socket; its JOINTBL binds it to an account and a table.</summary>
    sealed class TableSession
    {
        public TcpClient Client; public NetworkStream Stream; public string Peer; public int Port; public long Id;
        public Account Account; public string Ident; public volatile RingGame Game; public int LastReserved = -1;
        public volatile bool Closed;
        readonly object sendLock = new object();

        public void Send(string line)
        {
            ServerHost.Log($"[table:{Port} {Peer}] <- {line}");
            try
            {
                var bytes = Encoding.UTF8.GetBytes(line + "\n");
                lock (sendLock) Stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                ServerHost.Log($"[table:{Port} {Peer}] send failed: {ex.Message}");
                Close();
            }
        }

        public void Close()
        {
            Closed = true;
            try { Client.Close(); } catch { }
        }
    }

    /// <summary>Listens on every ring-game port; the table is the one JOINTBL names, whatever the port.</summary>
    public sealed class TableServer : IDisposable
    {
        /// <summary>ModCommon.GetServerIPPort's ring-game ports and the GameID each serves (tournaments, 9880, are not served here).</summary>
        public static readonly IReadOnlyDictionary<int, string> RingPorts = new Dictionary<int, string>
        {
            [9801] = "1", [9802] = "2", [9803] = "3", [9804] = "13", [9805] = "14", [9806] = "18",
            [9807] = "19", [9812] = "23", [9817] = "24", [9813] = "25", [9814] = "26",
        };

        readonly ServerHost host;
        readonly List<TcpListener> listeners = new List<TcpListener>();
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        readonly List<TableSession> sessions = new List<TableSession>();
        readonly Dictionary<int, RingGame> games = new Dictionary<int, RingGame>();
        long lastHand, lastSession;

        /// <summary>How long the player to act has before the server checks (or folds) for them.</summary>
        public TimeSpan TurnTimeout { get; set; } = TimeSpan.FromSeconds(30);
        /// <summary>The pause before a hand starts and between the end of a hand and CLEARTABLE.</summary>
        public TimeSpan HandPause { get; set; } = TimeSpan.FromSeconds(2);
        /// <summary>How long the house player (seated against a lone human) thinks before it checks or calls.</summary>
        public TimeSpan HouseThink { get; set; } = TimeSpan.FromMilliseconds(500);
        /// <summary>The house player's name at every table; it plays from no account.</summary>
        public string HouseName { get; set; } = "house";
        /// <summary>Every hand played, filed at its CLEARTABLE, oldest first; lock the list while reading it.</summary>
        public readonly List<HandRecord> Hands = new List<HandRecord>();

        internal TableServer(ServerHost host)
        {
            this.host = host;
            foreach (int port in RingPorts.Keys.Append(TourneyServer.Port).OrderBy(p => p))
            {
                var l = new TcpListener(IPAddress.Loopback, port);
                l.Start();
                listeners.Add(l);
                Task.Run(() => AcceptLoop(l, port));
            }
        }

        internal bool Disposed => cts.IsCancellationRequested;
        internal long NextHandNo() => Interlocked.Increment(ref lastHand);

        async Task AcceptLoop(TcpListener l, int port)
        {
            while (!cts.IsCancellationRequested)
            {
                TcpClient c;
                try { c = await l.AcceptTcpClientAsync(cts.Token); }
                catch { return; }
                c.SendTimeout = 5000;
                var s = new TableSession { Client = c, Stream = c.GetStream(), Peer = c.Client.RemoteEndPoint?.ToString(), Port = port, Id = Interlocked.Increment(ref lastSession) };
                lock (sessions) sessions.Add(s);
                ServerHost.Log($"[table:{port} {s.Peer}] connected");
                _ = Task.Run(() => ReadLoop(s));
            }
        }

        async Task ReadLoop(TableSession s)
        {
            try
            {
                await ServerHost.ReadLines(s.Stream, cts.Token, line => Handle(s, line));
            }
            catch (Exception ex) when (!(ex is OperationCanceledException) && !s.Closed) { ServerHost.Log($"[table:{s.Port} {s.Peer}] error: {ex.Message}"); }
            catch { }
            lock (sessions) sessions.Remove(s);
            try { s.Game?.Disconnected(s); } catch (Exception ex) { ServerHost.Log($"[table:{s.Port} {s.Peer}] error: {ex}"); }
            s.Close();
            ServerHost.Log($"[table:{s.Port} {s.Peer}] closed");
        }

        void Handle(TableSession s, string line)
        {
            ServerHost.Log($"[table:{s.Port} {s.Peer}] -> {line}");
            string[] f = line.Split('\t');
            try
            {
                if (f[0].Trim().ToUpperInvariant() == "JOINTBL") { Join(s, f); return; }
                var g = s.Game;
                if (g == null) { ServerHost.Log($"[table:{s.Port} {s.Peer}] {f[0]} before JOINTBL, ignored"); return; }
                g.Handle(s, f);
            }
            catch (Exception ex) { ServerHost.Log($"[table:{s.Port} {s.Peer}] error on {f[0]}: {ex}"); }
        }

        /// <summary>JOINTBL user, GameID, tableid, MoneyType, StakeType, Maxplayers, IP, UserId.</summary>
        void Join(TableSession s, string[] f)
        {
            var a = f.Length > 3 ? host.Accounts.ByNameOrEmail(f[1].Trim()) : null;
            if (a == null) { ServerHost.Log($"[table:{s.Port} {s.Peer}] JOINTBL for unknown user '{(f.Length > 1 ? f[1] : "")}', ignored"); return; }
            if (s.Port == TourneyServer.Port)                                                     // JOINTBL user, TourneyID, tableid, TourneyIP, IP, UserId
            {
                var tg = host.Tourneys.GameFor(f[2]);
                if (tg == null) { ServerHost.Log($"[table:{s.Port} {s.Peer}] JOINTBL for tournament '{f[2]}', which is not running, ignored"); return; }
                var prev = s.Game;
                if (prev != null && (prev != tg || s.Account != a)) prev.Disconnected(s);
                s.Account = a;
                s.Ident = f[1].Trim();
                s.Game = tg;
                tg.Join(s);
                return;
            }
            RingTable t = null;
            if (int.TryParse(f[3].Trim(), out int id)) lock (host.Lobby) t = host.Lobby.Tables.FirstOrDefault(x => x.Id == id);
            if (t == null || t.GameId == "27") { ServerHost.Log($"[table:{s.Port} {s.Peer}] JOINTBL for '{f[3]}', which is no ring table, ignored"); return; }
            if (RingPorts.TryGetValue(s.Port, out var portGame) && portGame != t.GameId)
                ServerHost.Log($"[table:{s.Port} {s.Peer}] table {t.Id} plays GameID {t.GameId}, port {s.Port} is GameID {portGame}'s: served anyway");
            RingGame game;
            lock (games)
                if (!games.TryGetValue(t.Id, out game)) games[t.Id] = game = new RingGame(this, host, t);
            var old = s.Game;
            if (old != null && (old != game || s.Account != a)) old.Disconnected(s);
            s.Account = a;
            s.Ident = f[1].Trim();
            s.Game = game;
            game.Join(s);
        }

        /// <summary>Sends a line on each of the account's sockets joined to a table; how many.</summary>
        internal int SendTo(Account a, string line)
        {
            List<TableSession> to;
            lock (sessions) to = sessions.Where(s => s.Account == a && s.Game != null).ToList();
            foreach (var s in to) s.Send(line);
            return to.Count;
        }

        public void Dispose()
        {
            cts.Cancel();
            foreach (var l in listeners) try { l.Stop(); } catch { }
            lock (sessions) foreach (var s in sessions) s.Close();
        }
    }
}
