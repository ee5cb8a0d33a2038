// Stand-in for BraroDex's game server and web API: the host that starts the web API, the main ("DB") socket, the ring-game table sockets and the Cobra table socket on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BraroDex.Server
{
    public sealed class ServerHost : IDisposable
    {
        static readonly object logLock = new object();

        public int WebPort { get; private set; }
        public int DbPort { get; private set; }
        /// <summary>http://127.0.0.1:WebPort/ - the web root (pages, banner and reward links).</summary>
        public string BaseUrl => "http://127.0.0.1:" + WebPort + "/";
        /// <summary>The URL the client's WebServiceCall should use as ModCommon.WebAPi.</summary>
        public string WebApiUrl => BaseUrl + "API/webapi.aspx/";
        public Accounts Accounts { get; } = new Accounts();
        public Lobby Lobby { get; } = new Lobby();
        /// <summary>The ring-game table sockets (fixed ports 9801-9817), their turn timer and the hands played.</summary>
        public TableServer TableServer { get; private set; }
        /// <summary>The Cobra table socket (fixed port 9101), its timings and rule limits.</summary>
        public CobraServer CobraServer { get; private set; }
        /// <summary>The tournaments' start and their table (port 9880): its timings.</summary>
        public TourneyServer Tourneys { get; private set; }
        /// <summary>The reports of abuse (OtherUserComplaint), oldest first; lock the list while reading it.</summary>
        public readonly List<Complaint> Complaints = new List<Complaint>();
        /// <summary>The clubs' notes on players, by (club id, player's user id), that GetClubPlayerNote answers; nothing in the client writes them. Lock while using it.</summary>
        public readonly Dictionary<(int Club, int Player), ClubNote> ClubNotes = new Dictionary<(int Club, int Player), ClubNote>();
        /// <summary>The players' feedback (SendFeedback), oldest first, with the replies GetFeedbackList shows them; lock the list while using it.</summary>
        public readonly List<Feedback> Feedback = new List<Feedback>();
        /// <summary>The cashier: saved banks, KYC documents, deposits, withdrawals and VIP points per account.</summary>
        public Cashier Cashier { get; private set; }
        /// <summary>The newest version of the app, that GetVersion answers: an app older than it shows the update notice.</summary>
        public string AppVersion { get; set; } = "1.0.0";
        /// <summary>Maintenance: switched on, it is announced (MAINTANANCE) on the main socket of every player logged in, and of each who logs in while it lasts.</summary>
        public bool Maintenance { get => maintenance; set { maintenance = value; if (value) db.SendAll("MAINTANANCE"); } }
        bool maintenance;

        /// <summary>An administrator's kick: the player's main socket is told (KICKED) and the player is logged out.</summary>
        public void Kick(string userName) => db.LogOut(Accounts.ByNameOrEmail(userName), null, "KICKED");

        WebApi web;
        DbSocketServer db;

        ServerHost() { }

        /// <summary>Starts the servers; a port of 0 picks a free one (the table ports are fixed).</summary>
        public static ServerHost Start(int webPort = 0, int dbPort = 9600)
        {
            var h = new ServerHost();
            h.Cashier = new Cashier(h);
            try
            {
                h.db = new DbSocketServer(h, dbPort);
                h.DbPort = h.db.Port;
                h.web = new WebApi(h, webPort);
                h.WebPort = h.web.Port;
                h.TableServer = new TableServer(h);
                h.CobraServer = new CobraServer(h);
                h.Tourneys = new TourneyServer(h);
                return h;
            }
            catch
            {
                h.Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            try { web?.Dispose(); } catch { }
            try { db?.Dispose(); } catch { }
            try { TableServer?.Dispose(); } catch { }
            try { CobraServer?.Dispose(); } catch { }
            try { Tourneys?.Dispose(); } catch { }
        }

        /// <summary>A balance moved outside the tables: the player's main sockets get his CREDITINFO.</summary>
        internal void CreditChanged(Account a) => db?.SendCredit(a);

        /// <summary>Replies to the player's latest feedback; false when he sent none.</summary>
        public bool ReplyFeedback(string user, string text)
        {
            lock (Feedback)
            {
                var f = Feedback.FindLast(x => string.Equals(x.User, user, StringComparison.OrdinalIgnoreCase));
                if (f == null) return false;
                f.Replies.Add(text);
            }
            Log($"reply to {user}'s feedback: {text}");
            return true;
        }

        /// <summary>A line to the player's main sockets.</summary>
        internal void TellMain(Account a, string line) => db?.SendTo(a, line);

        /// <summary>A port nobody listens on right now.</summary>
        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        /// <summary>Reads a client's text lines until it closes; each non-blank line (without its \r) goes to handle.</summary>
        internal static async Task ReadLines(Stream stream, CancellationToken token, Action<string> handle)
        {
            var buf = new byte[4096];
            var pending = new StringBuilder();
            while (!token.IsCancellationRequested)
            {
                int n = await stream.ReadAsync(buf, 0, buf.Length, token);
                if (n <= 0) return;
                pending.Append(Encoding.UTF8.GetString(buf, 0, n));
                string text = pending.ToString();
                int nl;
                while ((nl = text.IndexOf('\n')) >= 0)
                {
                    string line = text.Substring(0, nl).TrimEnd('\r');
                    text = text.Substring(nl + 1);
                    if (line.Trim().Length > 0) handle(line);
                }
                pending.Clear().Append(text);
            }
        }

        internal static string Num(double d) => d.ToString("0.##", CultureInfo.InvariantCulture);

        public static void Log(string line)
        {
            lock (logLock) Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + line);
        }
    }
}
