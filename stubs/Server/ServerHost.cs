// Stand-in for BraroDex's game server and web API: the host that starts the web API and the main ("DB") socket on 127.0.0.1.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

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

        WebApi web;
        DbSocketServer db;

        ServerHost() { }

        /// <summary>Starts both servers; a port of 0 picks a free one.</summary>
        public static ServerHost Start(int webPort = 0, int dbPort = 9600)
        {
            var h = new ServerHost();
            try
            {
                h.db = new DbSocketServer(h, dbPort);
                h.DbPort = h.db.Port;
                h.web = new WebApi(h, webPort);
                h.WebPort = h.web.Port;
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
        }

        /// <summary>A port nobody listens on right now.</summary>
        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        internal static string Num(double d) => d.ToString("0.##", CultureInfo.InvariantCulture);

        public static void Log(string line)
        {
            lock (logLock) Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + line);
        }
    }
}
