// Stand-in for BraroDex's game server and web API: the Cobra table socket on 127.0.0.1:9101 (ModCommon.COBRAPORT), frames as CobraSocketManager reads and writes them: UTF8(Encryption.Encrypt(lines) + "#").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;

namespace BraroDex.Server
{
    /// <summary>One client Cobra socket; its JOINTBL binds it to an account and a Cobra table.</summary>
    sealed class CobraSession
    {
        /// <summary>Plain text per frame: its cipher text (hex, padded to 16 bytes) plus "#" stays well under the client's 2048-byte read.</summary>
        const int MaxFrameText = 900;

        public TcpClient Client; public NetworkStream Stream; public string Peer; public long Id;
        public Account Account; public string Ident; public volatile CobraGame Game;
        public volatile bool Closed;
        readonly Encryption encryption = new Encryption();      // used under sendLock only; the reader has its own
        readonly object sendLock = new object();
        readonly List<string> pending = new List<string>();

        /// <summary>Holds a line until Flush; the lines of one game step go out together.</summary>
        public void Queue(string line)
        {
            lock (sendLock) pending.Add(line);
        }

        public void Send(string line)
        {
            Queue(line);
            Flush();
        }

        /// <summary>Writes the held lines as frames of whole lines, each frame in one write.</summary>
        public void Flush()
        {
            lock (sendLock)
            {
                if (pending.Count == 0) return;
                var frame = new StringBuilder();
                foreach (string line in pending)
                {
                    if (line != "DATASTREAM") ServerHost.Log($"[cobra {Peer}] <- {line}");
                    if (frame.Length > 0 && frame.Length + line.Length + 1 > MaxFrameText) { Write(frame.ToString()); frame.Clear(); }
                    frame.Append(line).Append('\n');
                }
                pending.Clear();
                Write(frame.ToString());
            }
        }

        /// <summary>PING's answer: a frame that is "PONG" alone, which CobraSocketManager swallows.</summary>
        public void Pong()
        {
            lock (sendLock)
            {
                Flush();
                Write("PONG");
            }
        }

        void Write(string text)
        {
            if (Closed) return;
            try
            {
                var bytes = Encoding.UTF8.GetBytes(encryption.Encrypt(text) + "#");
                Stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                ServerHost.Log($"[cobra {Peer}] send failed: {ex.Message}");
                Close();
            }
        }

        public void Close()
        {
            Closed = true;
            try { Client.Close(); } catch { }
            lock (sendLock) encryption.Dispose();      // Write checks Closed first
        }
    }

    /// <summary>Listens on the Cobra port; the table is the Cobra lobby row (GameID 27) that JOINTBL names.</summary>
    public sealed class CobraServer : IDisposable
    {
        /// <summary>ModCommon.COBRAPORT.</summary>
        public const int Port = 9101;

        readonly ServerHost host;
        readonly TcpListener listener;
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        readonly List<CobraSession> sessions = new List<CobraSession>();
        readonly Dictionary<int, CobraGame> games = new Dictionary<int, CobraGame>();
        long lastHand, lastSession, lastGame;

        /// <summary>Every Cobra game, filed when it starts and written as it is played, oldest first; lock this list while reading it or its records.</summary>
        public readonly List<CobraGameRecord> Games = new List<CobraGameRecord>();
        /// <summary>Every stay at a Cobra seat, oldest first; lock Games while reading it.</summary>
        public readonly List<CobraStayRecord> Stays = new List<CobraStayRecord>();

        /// <summary>How long a player has for a turn (discard or declare, then pick) and for a re-entry or new-game answer.</summary>
        public TimeSpan TurnTimeout { get; set; } = TimeSpan.FromSeconds(30);
        /// <summary>The pause before a game starts and after a declare (the hands shown) before the next round.</summary>
        public TimeSpan GamePause { get; set; } = TimeSpan.FromSeconds(3);
        /// <summary>How long the house player (seated against a lone human) thinks before each step of its turn.</summary>
        public TimeSpan HouseThink { get; set; } = TimeSpan.FromMilliseconds(500);
        /// <summary>The house player's name at every table; it plays from no account.</summary>
        public string HouseName { get; set; } = "house";
        /// <summary>A player whose game points reach this is out of the game (the client: leaving mid-hand "sets your points to 100").</summary>
        public int EliminationPoints { get; set; } = 100;
        /// <summary>A player may declare when the cards in hand count this many points or fewer.</summary>
        public int DeclareLimit { get; set; } = 10;

        internal CobraServer(ServerHost host)
        {
            this.host = host;
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Task.Run(AcceptLoop);
        }

        internal bool Disposed => cts.IsCancellationRequested;
        internal long NextHandNo() => Interlocked.Increment(ref lastHand);
        internal long NextGameNo() => Interlocked.Increment(ref lastGame);

        async Task AcceptLoop()
        {
            while (!cts.IsCancellationRequested)
            {
                TcpClient c;
                try { c = await listener.AcceptTcpClientAsync(cts.Token); }
                catch { return; }
                c.SendTimeout = 5000;
                c.NoDelay = true;
                var s = new CobraSession { Client = c, Stream = c.GetStream(), Peer = c.Client.RemoteEndPoint?.ToString(), Id = Interlocked.Increment(ref lastSession) };
                lock (sessions) sessions.Add(s);
                ServerHost.Log($"[cobra {s.Peer}] connected");
                _ = Task.Run(() => ReadLoop(s));
            }
        }

        /// <summary>Reads '#'-ended frames; each is decrypted and split into its lines.</summary>
        async Task ReadLoop(CobraSession s)
        {
            var decryption = new Encryption();
            var buf = new byte[4096];
            var text = new StringBuilder();
            try
            {
                while (!cts.IsCancellationRequested)
                {
                    int n = await s.Stream.ReadAsync(buf, 0, buf.Length, cts.Token);
                    if (n <= 0) break;
                    text.Append(Encoding.UTF8.GetString(buf, 0, n));
                    string all = text.ToString();
                    int hash;
                    while ((hash = all.IndexOf('#')) >= 0)
                    {
                        string frame = all.Substring(0, hash).Replace("\0", "").Trim();
                        all = all.Substring(hash + 1);
                        if (frame.Length == 0) continue;
                        string plain;
                        try { plain = decryption.Decrypt(frame); }
                        catch (Exception ex) { ServerHost.Log($"[cobra {s.Peer}] undecryptable frame dropped: {ex.Message}"); continue; }
                        foreach (string raw in plain.Split('\n'))
                        {
                            string line = raw.TrimEnd('\r');
                            if (line.Trim().Length > 0) Handle(s, line);
                        }
                    }
                    text.Clear().Append(all);
                }
            }
            catch (Exception ex) when (!(ex is OperationCanceledException) && !s.Closed) { ServerHost.Log($"[cobra {s.Peer}] error: {ex.Message}"); }
            catch { }
            lock (sessions) sessions.Remove(s);
            try { s.Game?.Disconnected(s); } catch (Exception ex) { ServerHost.Log($"[cobra {s.Peer}] error: {ex}"); }
            s.Close();
            decryption.Dispose();
            ServerHost.Log($"[cobra {s.Peer}] closed");
        }

        void Handle(CobraSession s, string line)
        {
            string[] f = line.Split('\t');
            string verb = f[0].Trim().ToUpperInvariant();
            try
            {
                switch (verb)
                {
                    case "DATASTREAM": s.Send("DATASTREAM"); return;      // the client's heartbeat: it wants a DATASTREAM line back within 15 s
                    case "PING": s.Pong(); return;
                }
                ServerHost.Log($"[cobra {s.Peer}] -> {line}");
                if (verb == "JOINTBL") { Join(s, f); return; }
                var g = s.Game;
                if (g == null) { ServerHost.Log($"[cobra {s.Peer}] {f[0]} before JOINTBL, ignored"); return; }
                g.Handle(s, verb, f);
            }
            catch (Exception ex) { ServerHost.Log($"[cobra {s.Peer}] error on {f[0]}: {ex}"); }
        }

        /// <summary>JOINTBL user, GameID, tableid, MoneyType, StakeType, Maxplayers, IP, UserId.</summary>
        void Join(CobraSession s, string[] f)
        {
            var a = f.Length > 3 ? host.Accounts.ByNameOrEmail(f[1].Trim()) : null;
            if (a == null) { ServerHost.Log($"[cobra {s.Peer}] JOINTBL for unknown user '{(f.Length > 1 ? f[1] : "")}', ignored"); return; }
            RingTable t = null;
            if (int.TryParse(f[3].Trim(), out int id)) lock (host.Lobby) t = host.Lobby.Tables.FirstOrDefault(x => x.Id == id);
            if (t == null || t.GameId != "27") { ServerHost.Log($"[cobra {s.Peer}] JOINTBL for '{f[3]}', which is no Cobra table, ignored"); return; }
            CobraGame game;
            lock (games)
                if (!games.TryGetValue(t.Id, out game)) games[t.Id] = game = new CobraGame(this, host, t);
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
            List<CobraSession> to;
            lock (sessions) to = sessions.Where(s => s.Account == a && s.Game != null).ToList();
            foreach (var s in to) s.Send(line);
            return to.Count;
        }

        public void Dispose()
        {
            cts.Cancel();
            try { listener.Stop(); } catch { }
            lock (sessions) foreach (var s in sessions) s.Close();
        }
    }
}
