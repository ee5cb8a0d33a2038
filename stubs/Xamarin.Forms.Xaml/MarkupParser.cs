// Stand-in for Xamarin.Forms.Xaml: splits a markup-extension string "{prefix:Name pos, Key=Value, Key={Nested ...}}" into its parts.
using System;
using System.Collections.Generic;
using System.Text;

namespace Xamarin.Forms.Xaml
{
    internal sealed class MarkupNode
    {
        public string Name;                                   // "x:Static", "Binding", "i18n:Translate"
        public List<string> Positional = new List<string>();
        public List<KeyValuePair<string, string>> Named = new List<KeyValuePair<string, string>>();
    }

    internal static class MarkupParser
    {
        public static bool IsMarkup(string s) => s != null && s.Length > 1 && s[0] == '{' && s[1] != '}';

        public static MarkupNode Parse(string s)
        {
            s = s.Trim();
            if (s.Length < 2 || s[0] != '{' || s[s.Length - 1] != '}') throw new FormatException("markup extension '" + s + "' is not closed by '}'");
            int i = 1;
            while (i < s.Length - 1 && char.IsWhiteSpace(s[i])) i++;
            int start = i;
            while (i < s.Length - 1 && !char.IsWhiteSpace(s[i]) && s[i] != ',') i++;
            var node = new MarkupNode { Name = s.Substring(start, i - start) };
            if (node.Name.Length == 0) throw new FormatException("markup extension '" + s + "' has no name");
            string body = s.Substring(i, s.Length - 1 - i);
            foreach (var arg in SplitArgs(body))
            {
                int eq = TopLevelEquals(arg);
                if (eq > 0) node.Named.Add(new KeyValuePair<string, string>(arg.Substring(0, eq).Trim(), Unquote(arg.Substring(eq + 1).Trim())));
                else node.Positional.Add(Unquote(arg.Trim()));
            }
            return node;
        }

        // Splits on commas outside quotes and braces; honours backslash escapes.
        static IEnumerable<string> SplitArgs(string body)
        {
            var sb = new StringBuilder();
            int depth = 0; char quote = '\0';
            for (int i = 0; i < body.Length; i++)
            {
                char c = body[i];
                if (c == '\\' && i + 1 < body.Length) { sb.Append(c).Append(body[++i]); continue; }
                if (quote != '\0') { if (c == quote) quote = '\0'; sb.Append(c); continue; }
                if ((c == '\'' || c == '"') && sb.ToString().Trim().Length == 0 || (c == '\'' || c == '"') && sb.ToString().TrimEnd().EndsWith("=")) { quote = c; sb.Append(c); continue; }
                if (c == '{') depth++;
                else if (c == '}') depth--;
                if (c == ',' && depth == 0)
                {
                    if (sb.ToString().Trim().Length > 0) yield return sb.ToString();
                    sb.Clear(); continue;
                }
                sb.Append(c);
            }
            if (quote != '\0' || depth != 0) throw new FormatException("unbalanced quotes or braces in markup '" + body + "'");
            if (sb.ToString().Trim().Length > 0) yield return sb.ToString();
        }

        static int TopLevelEquals(string arg)
        {
            int depth = 0; char quote = '\0';
            for (int i = 0; i < arg.Length; i++)
            {
                char c = arg[i];
                if (quote != '\0') { if (c == quote) quote = '\0'; continue; }
                if (c == '\'' || c == '"') { quote = c; continue; }
                if (c == '{') depth++; else if (c == '}') depth--;
                else if (c == '=' && depth == 0) return i;
            }
            return -1;
        }

        static string Unquote(string v)
        {
            bool quoted = v.Length >= 2 && (v[0] == '\'' || v[0] == '"') && v[v.Length - 1] == v[0];
            if (quoted) v = v.Substring(1, v.Length - 2);
            if (v.IndexOf('\\') >= 0)
            {
                var sb = new StringBuilder();
                for (int i = 0; i < v.Length; i++)
                {
                    if (v[i] == '\\' && i + 1 < v.Length) i++;
                    sb.Append(v[i]);
                }
                v = sb.ToString();
            }
            return quoted && v.StartsWith("{") ? "{}" + v : v; // a quoted value is literal text, never a nested extension
        }
    }
}
