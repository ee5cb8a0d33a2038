// Stand-in for BraroDex's game server and web API: the command line entry (BraroDex.Server [--web-port N] [--db-port N]) and its console (reply <player> <text>).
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
                new Thread(() => { string line; while ((line = Console.ReadLine()) != null) Command(host, line); }) { IsBackground = true }.Start();
                stop.Wait();
                Console.WriteLine("stopping");
            }
            return 0;
        }

        /// <summary>A console line: "reply &lt;player&gt; &lt;text&gt;" answers the player's latest feedback.</summary>
        static void Command(ServerHost host, string line)
        {
            var f = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (f.Length == 3 && f[0] == "reply") Console.WriteLine(host.ReplyFeedback(f[1], f[2]) ? "replied" : "no feedback from " + f[1]);
            else if (f.Length > 0) Console.WriteLine("commands: reply <player> <text>");
        }
    }
}
