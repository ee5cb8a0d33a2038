// Stand-in for BraroDex's game server and web API: the command line entry (BraroDex.Server [--web-port N] [--db-port N]) and its console.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace BraroDex.Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int webPort = 0, dbPort = 9600;
            for (int i = 0; i < args.Length; i++)
            {
                if ((args[i] == "--web-port" || args[i] == "--db-port") && i + 1 < args.Length && int.TryParse(args[i + 1], out int n))
                {
                    if (args[i] == "--web-port") webPort = n; else dbPort = n;
                    i++;
                }
                else
                {
                    Console.Error.WriteLine("usage: BraroDex.Server [--web-port N] [--db-port N]   (0 = any free port)");
                    return 2;
                }
            }
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
            using (var host = ServerHost.Start(webPort, dbPort))
            {
                Console.WriteLine("web port: " + host.WebPort);
                Console.WriteLine("db port: " + host.DbPort);
                Console.WriteLine("web api: " + host.WebApiUrl);
                Console.WriteLine("ready");
                new Thread(() => { string line; while ((line = Console.ReadLine()) != null) if (line.Trim().Length > 0) Console.WriteLine(Command(host, line)); }) { IsBackground = true }.Start();
                stop.Wait();
                Console.WriteLine("stopping");
            }
            return 0;
        }

        /// <summary>A console command: version X (the newest app version), maintenance on|off, kick user, reply user text (to the player's latest feedback).</summary>
        static string Command(ServerHost host, string line)
        {
            var w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var f = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (w.Length == 2 ? w[0] : "")
            {
                case "version": host.AppVersion = w[1].Trim(); return "newest version " + host.AppVersion;
                case "maintenance": host.Maintenance = w[1].Trim() == "on"; return "maintenance " + (host.Maintenance ? "on" : "off");
                case "kick": host.Kick(w[1].Trim()); return "kicked " + w[1].Trim();
                case "reply" when f.Length == 3: return host.ReplyFeedback(f[1], f[2]) ? "replied" : "no feedback from " + f[1];
                default: return "commands: version <x.y.z>, maintenance on|off, kick <user>, reply <player> <text>";
            }
        }
    }
}
