// Stand-in for the phone: the command loop (keyboard or a piped file) around PhoneHost.
using System;
using System.Globalization;

namespace BraroDex.Phone
{
    public static class Program
    {
        const string Help = "commands: tap <name|\"text\">, type <name> <text>, pick <name> <index|yyyy-mm-dd>, tab <title|index>, rotate <name>, slide <name> <value>, swipe <name> <up|down|left|right>, answer <button>, photo <file>, back, show, wait <ms>, quit";

        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            int rc = RunPhone(args);
            Console.Out.Flush();
            Environment.Exit(rc);   // the app's own socket threads must not keep the process alive
            return rc;
        }

        static int RunPhone(string[] args)
        {
            IDisposable server = null;
            try
            {
                foreach (var arg in args)
                {
                    if (arg == "--with-server")
                    {
                        var host = BraroDex.Server.ServerHost.Start(0);
                        server = host;
                        Environment.SetEnvironmentVariable("BRARODEX_SERVER", "127.0.0.1:" + host.WebPort.ToString(CultureInfo.InvariantCulture));
                        Console.WriteLine("server on 127.0.0.1:" + host.WebPort);
                    }
                    else if (arg == "-h" || arg == "--help")
                    {
                        Console.WriteLine("BraroDex.Phone [--with-server]  (then commands on stdin; " + Help + ")");
                        return 0;
                    }
                    else
                    {
                        Console.Error.WriteLine("unknown option " + arg);
                        return 2;
                    }
                }

                PhoneHost phone;
                try { phone = PhoneHost.Launch(); }
                catch (Exception ex)
                {
                    Console.WriteLine("!! launch failed: " + ex);
                    return 1;
                }
                Console.Write(phone.Screen());
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    Console.WriteLine("> " + line);
                    if (line == "quit" || line == "exit") break;
                    var error = Run(phone, line);
                    if (error != null) Console.WriteLine(error);
                    Console.Write(phone.Screen());
                    if (phone.Closed) break;                                                // the app ended: so does the phone
                }
                return 0;
            }
            finally
            {
                server?.Dispose();
            }
        }

        /// <summary>Run one command line; returns an error text or null.</summary>
        public static string Run(PhoneHost phone, string line)
        {
            var (verb, rest) = Split(line);
            switch (verb)
            {
                case "show": return null;
                case "tap": return rest.Length == 0 ? Help : phone.Tap(rest);
                case "rotate": return rest.Length == 0 ? Help : phone.Rotate(rest);
                case "back": return phone.Back();
                case "slide":
                {
                    var (name, value) = Split(rest);
                    return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? phone.Slide(name, v) : Help;
                }
                case "swipe":
                {
                    var (name, direction) = Split(rest);
                    return direction.Length == 0 ? Help : phone.Swipe(name, direction);
                }
                case "answer":
                    if (rest.Length == 0) return Help;
                    phone.Answer(Unquote(rest));
                    return null;
                case "photo":
                    if (rest.Length == 0) return Help;
                    phone.Photo(Unquote(rest));
                    return null;
                case "tab": return rest.Length == 0 ? Help : phone.Tab(Unquote(rest));
                case "type":
                {
                    var (name, text) = Split(rest);
                    return name.Length == 0 ? Help : phone.Type(name, Unquote(text));
                }
                case "pick":
                {
                    var (name, index) = Split(rest);
                    if (DateTime.TryParseExact(index, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day)) return phone.PickDate(name, day);
                    return int.TryParse(index, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? phone.Pick(name, i) : Help;
                }
                case "wait":
                    if (!int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out var ms)) return Help;
                    phone.Wait(ms);
                    return null;
                default: return "?? unknown command " + verb + "; " + Help;
            }
        }

        /// <summary>First word (or "quoted words") and the rest.</summary>
        static (string, string) Split(string s)
        {
            s = s.Trim();
            if (s.StartsWith("\""))
            {
                int end = s.IndexOf('"', 1);
                if (end > 0) return (s.Substring(0, end + 1), s.Substring(end + 1).Trim());
            }
            int sp = s.IndexOf(' ');
            return sp < 0 ? (s, "") : (s.Substring(0, sp), s.Substring(sp + 1).Trim());
        }

        static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
    }
}
