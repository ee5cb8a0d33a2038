// Stand-in for the phone: launches the head's MainLauncher activity, shows the page on top as text and plays the user's taps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BraroDex.Phone
{
    /// <summary>The host's part: start the app, read the top page, tap, type, pick, switch tab, go back.</summary>
    public class PhoneHost : IDisposable
    {
        /// <summary>The activity the phone launched.</summary>
        public Activity Activity { get; private set; }

        static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(5);
        readonly List<string> alerts = new List<string>();   // alerts raised since the last screen
        Uri openedUri;                                       // the last URI opened since the last screen
        readonly Action<Uri> onUriOpened;
        readonly Action<AlertRequest> onAlert;
        readonly Queue<string> answers = new Queue<string>();  // buttons to answer the next alerts and action sheets with

        PhoneHost()
        {
            onUriOpened = uri => { lock (alerts) openedUri = uri; };
            onAlert = a =>
            {
                var text = a.IsActionSheet
                    ? "!! actions: " + a.Title + " / " + string.Join(" | ", a.Buttons)
                    : "!! alert: " + a.Title + " / " + a.Message;
                lock (alerts) alerts.Add(text);
                lock (answers) if (answers.Count > 0) a.Answer(answers.Dequeue());
            };
            Device.UriOpened += onUriOpened;
            Page.AlertShown += onAlert;
        }

        /// <summary>Stop watching the app (the app itself keeps running on the process's UI thread).</summary>
        public void Dispose()
        {
            Device.UriOpened -= onUriOpened;
            Page.AlertShown -= onAlert;
        }

        #region Launch

        /// <summary>Launch the MainLauncher activity of the head assembly (BraroDex.Android).</summary>
        public static PhoneHost Launch() => Launch(Assembly.Load("BraroDex.Android"));

        /// <summary>Launch the MainLauncher activity found in the given assembly.</summary>
        public static PhoneHost Launch(Assembly head)
        {
            var type = head.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("no Activity with MainLauncher = true in " + head.GetName().Name);
            HttpWatch.Start();
            var host = new PhoneHost();
            host.OnUi(() =>
            {
                if (Application.Current != null)
                {
                    // a relaunch: the previous app's subscriptions and popups go, as with a new process
                    MessagingCenter.ClearSubscriptions();
                    if (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAllAsync(false);
                }
                host.Activity = (Activity)Activator.CreateInstance(type, nonPublic: true);
                host.Activity.PerformCreate(null);
            });
            host.Settle();
            return host;
        }

        #endregion

        #region UI thread

        /// <summary>Run on the UI thread and return its result.</summary>
        public T OnUi<T>(Func<T> func) => Dispatcher.Main.Invoke(func);

        public void OnUi(Action action) => Dispatcher.Main.Invoke(action);

        /// <summary>How long the screen must stay unchanged (UI thread idle, no web request open) for a command to be done.</summary>
        public TimeSpan QuietTime { get; set; } = TimeSpan.FromMilliseconds(200);

        /// <summary>Wait until the UI thread is idle, no web request is open and the screen has stopped changing
        /// (web calls and socket replies complete off the UI thread). At most max (2 s), or 10 s while a web request is open.</summary>
        public void Settle(TimeSpan? max = null)
        {
            var start = DateTime.UtcNow;
            var cap = max ?? TimeSpan.FromSeconds(2);
            Dispatcher.Main.WaitIdle(IdleTimeout);
            LoadHybridPages();
            string last = Render(false);
            var quietSince = DateTime.UtcNow;
            while (true)
            {
                var now = DateTime.UtcNow;
                bool busy = HttpWatch.InFlight > 0;
                if (busy) quietSince = now;
                if (now - quietSince >= QuietTime) return;
                if (now - start >= (busy ? TimeSpan.FromSeconds(10) : cap)) return;
                Thread.Sleep(25);
                Dispatcher.Main.WaitIdle(IdleTimeout);
                LoadHybridPages();
                string screen = Render(false);
                if (screen != last) { last = screen; quietSince = DateTime.UtcNow; }
            }
        }

        /// <summary>Poll the screen until the predicate holds; true if it did before the timeout.</summary>
        public bool WaitFor(Func<string, bool> onScreen, TimeSpan timeout)
        {
            var until = DateTime.UtcNow + timeout;
            while (true)
            {
                Dispatcher.Main.WaitIdle(IdleTimeout);
                LoadHybridPages();
                if (onScreen(Render(false))) return true;
                if (DateTime.UtcNow >= until) return false;
                Thread.Sleep(50);
            }
        }

        #endregion

        /// <summary>Counts the HttpClient requests in flight in this process (System.Net.Http's diagnostic events).</summary>
        static class HttpWatch
        {
            static int inFlight;
            public static int InFlight => Volatile.Read(ref inFlight);

            static HttpWatch() { }
            public static void Start() { }

            static readonly IDisposable subscription = System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(new Observer<System.Diagnostics.DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref inFlight);
                        else if (e.Key == "System.Net.Http.Response") Interlocked.Decrement(ref inFlight);
                    }), name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response" || name == "System.Net.Http.HttpRequestOut");
            }));

            sealed class Observer<T> : IObserver<T>
            {
                readonly Action<T> next;
                public Observer(Action<T> next) { this.next = next; }
                public void OnNext(T value) => next(value);
                public void OnError(Exception error) { }
                public void OnCompleted() { }
            }
        }

        #region Hybrid web views

        static readonly System.Net.Http.HttpClient browser = new System.Net.Http.HttpClient();
        readonly HashSet<object> loadedPages = new HashSet<object>(ReferenceEqualityComparer.Instance);

        /// <summary>The platform's part of a HybridWebView on the top page: load its payment page (PayGatewayDetails.PaymentURL) once and hand each
        /// invokeCSharpAction('...') its script makes to the view's InvokeAction, in order.</summary>
        void LoadHybridPages() => OnUi(() =>
        {
            var top = FindTop(out _);
            if (top == null) return;
            foreach (var view in Visible(top).OfType<NativeControls.HybridWebView>())
            {
                string url = view.objPayGatewayDetails?.PaymentURL;
                if (string.IsNullOrEmpty(url) || !loadedPages.Add(view)) continue;
                browser.GetStringAsync(url).ContinueWith(page =>
                {
                    if (page.Status != System.Threading.Tasks.TaskStatus.RanToCompletion) return;
                    foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(page.Result, @"invokeCSharpAction\('((?:[^'\\]|\\.)*)'\)"))
                    {
                        string data = System.Text.RegularExpressions.Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1");
                        Dispatcher.Main.Post(() => view.InvokeAction(data));
                    }
                });
            }
        });

        #endregion

        #region Pages

        /// <summary>The page on top: a popup, else a modal page, else the main page; descending into navigation and tab pages.</summary>
        public Page TopPage => OnUi(() => FindTop(out _));

        static Page Descend(Page page, List<Page> path)
        {
            while (page != null)
            {
                path?.Add(page);
                if (page is NavigationPage nav && nav.CurrentPage != null) page = nav.CurrentPage;
                else if (page is TabbedPage tabs && tabs.CurrentPage != null) page = tabs.CurrentPage;
                else return page;
            }
            return null;
        }

        Page FindTop(out List<Page> path) => FindTop(out path, out _);

        Page FindTop(out List<Page> path, out string where)
        {
            path = new List<Page>();
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0) { where = "popup"; return Descend(popups[popups.Count - 1], path); }
            var main = Application.Current?.MainPage;
            var modals = main?.Navigation.ModalStack;
            if (modals != null && modals.Count > 0) { where = "modal"; return Descend(modals[modals.Count - 1], path); }
            where = null;
            return Descend(main, path);
        }

        #endregion

        #region Screen

        /// <summary>The page on top as text, then alerts raised since the last screen and a newly opened URI.</summary>
        public string Screen() => Render(true);

        /// <summary>True once the app has ended: its activity finished (as closing the app on Android does).</summary>
        public bool Closed => Activity?.IsFinishing == true;

        string Render(bool consume) => OnUi(() =>
        {
            var sb = new StringBuilder();
            var top = FindTop(out var path, out var where);
            if (Closed) sb.Append("== (app closed)\n");
            else if (top == null) sb.Append("== (no page)\n");
            else
            {
                sb.Append("== ").Append(top.GetType().Name).Append(' ').Append(Quote(top.Title ?? ""));
                if (where != null) sb.Append(" (").Append(where).Append(')');
                sb.Append('\n');
                foreach (var tabs in path.OfType<TabbedPage>())
                    sb.Append("tabs: ").Append(string.Join(" | ", tabs.Children.Select(c => (c == tabs.CurrentPage ? "*" + c.Title + "*" : c.Title)
                        + (string.IsNullOrEmpty(Plugin.Badge.Abstractions.TabBadge.GetBadgeText(c)) ? "" : " (" + Plugin.Badge.Abstractions.TabBadge.GetBadgeText(c) + ")")))).Append('\n');
                var names = NameMap(top);
                Write(sb, top, 0, names, true);
            }
            lock (alerts)
            {
                foreach (var alert in alerts) sb.Append(alert.Replace("\n", "\\n")).Append('\n');
                if (openedUri != null) sb.Append("!! opened: ").Append(openedUri).Append('\n');
                if (consume) { alerts.Clear(); openedUri = null; }
            }
            return sb.ToString();
        });

        /// <summary>Element -> x:Name, for elements whose StyleId is not set: the named fields of the page and of custom views.</summary>
        static Dictionary<Element, string> NameMap(Page page)
        {
            var map = new Dictionary<Element, string>(ReferenceEqualityComparer.Instance);
            void Scan(object owner)
            {
                foreach (var f in ElementFields(owner.GetType()))
                    if (f.GetValue(owner) is Element e && !map.ContainsKey(e)) map[e] = f.Name;
            }
            Scan(page);
            foreach (var e in Descendants(page)) if (e.GetType().Assembly != typeof(Element).Assembly && !(e is Page)) Scan(e);
            return map;
        }

        static readonly System.Collections.Concurrent.ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new System.Collections.Concurrent.ConcurrentDictionary<Type, FieldInfo[]>();

        /// <summary>The Element-typed fields a project class declares (the x:Name fields), outside Xamarin.Forms itself.</summary>
        static FieldInfo[] ElementFields(Type type) => fieldCache.GetOrAdd(type, t =>
        {
            var list = new List<FieldInfo>();
            for (; t != null && t.Assembly != typeof(Element).Assembly; t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => typeof(Element).IsAssignableFrom(f.FieldType) && !f.Name.Contains('<')));
            return list.ToArray();
        });

        static IEnumerable<Element> Descendants(Element root)
        {
            foreach (var child in Children(root))
            {
                yield return child;
                foreach (var d in Descendants(child)) yield return d;
            }
        }

        static IEnumerable<Element> Children(Element e) => e.LogicalChildren.OfType<Element>().Where(c => !(c is Page));

        static string NameOf(Element e, Dictionary<Element, string> names) =>
            !string.IsNullOrEmpty(e.StyleId) ? e.StyleId : names != null && names.TryGetValue(e, out var n) ? n : null;

        static bool HasTap(Element e) =>
            e is Button || e is CheckBox || e is TouchEffect.TouchView || TapRecognizer(e) != null || SpanTap(e) != null;

        static TapGestureRecognizer TapRecognizer(Element e) =>
            (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

        /// <summary>A tap recognizer on one of a label's spans (a link inside the text).</summary>
        static TapGestureRecognizer SpanTap(Element e) =>
            (e as Label)?.FormattedText?.Spans.SelectMany(sp => sp.GestureRecognizers.OfType<TapGestureRecognizer>()).FirstOrDefault();

        static bool IsPureLayout(Element e, Dictionary<Element, string> names) =>
            (e is Layout || e is ContentView || e is ScrollView || e is Frame)
            && e.GetType().Assembly == typeof(Element).Assembly
            && NameOf(e, names) == null
            && (e as View)?.GestureRecognizers.Count == 0;

        static void Write(StringBuilder sb, Element e, int depth, Dictionary<Element, string> names, bool isRoot = false)
        {
            if (e is VisualElement ve && !ve.IsVisible) return;
            if (!isRoot && IsPureLayout(e, names))
            {
                foreach (var c in Children(e)) Write(sb, c, depth, names);
                return;
            }
            if (!isRoot)
            {
                sb.Append(' ', depth * 2).Append(Describe(e, names)).Append('\n');
                WriteItems(sb, e, depth + 1);
            }
            if (!IsList(e)) foreach (var c in Children(e)) Write(sb, c, isRoot ? depth : depth + 1, names);
        }

        static bool IsList(Element e) => e is ListView || e is CollectionView;

        static string Describe(Element e, Dictionary<Element, string> names)
        {
            var sb = new StringBuilder(e.GetType().Name);
            var name = NameOf(e, names);
            if (name != null) sb.Append(" #").Append(name);
            var shows = Shows(e);
            if (!string.IsNullOrEmpty(shows)) sb.Append(' ').Append(shows);
            if (e is VisualElement v && !v.IsEnabled) sb.Append(" (disabled)");
            if (HasTap(e)) sb.Append(" [tap]");
            if (e is VisualElement t && t.Opacity == 0) sb.Append(" (transparent)");
            return sb.ToString();
        }

        /// <summary>What an element shows, as text.</summary>
        static string Shows(Element e)
        {
            switch (e)
            {
                case Label l: return Quote(LabelText(l));
                case Button b: return Quote(b.Text ?? "");
                case Entry en: return EntryText(en.Text, en.Placeholder, en.IsPassword);
                case Editor ed: return EntryText(ed.Text, ed.Placeholder, false);
                case Image i: return SourceText(i.Source);
                case CheckBox cb: return cb.IsChecked ? "[x]" : "[ ]";
                case Picker p: return p.SelectedIndex >= 0 && p.SelectedItem != null ? Quote(ItemText(p.SelectedItem, p)) : "(none)" + (string.IsNullOrEmpty(p.Title) ? "" : " " + Quote(p.Title));
                case WebView w: return w.Source is UrlWebViewSource u ? u.Url : w.Source is HtmlWebViewSource ? "html" : "";
                case ActivityIndicator a: return a.IsRunning ? "running" : "";
                case ProgressBar pb: return pb.Progress.ToString("0.##", CultureInfo.InvariantCulture);
                case Slider sl: return sl.Value.ToString("0.##", CultureInfo.InvariantCulture);
                default: return null;
            }
        }

        static string LabelText(Label l)
        {
            if (l.FormattedText != null && l.FormattedText.Spans.Count > 0)
                return string.Concat(l.FormattedText.Spans.Select(s => s.Text));
            return l.Text ?? "";
        }

        static string EntryText(string text, string placeholder, bool password) =>
            !string.IsNullOrEmpty(text) ? Quote(password ? new string('*', text.Length) : text)
            : "(placeholder " + Quote(placeholder ?? "") + ")";

        static string SourceText(ImageSource source) => source switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            null => "",
            _ => source.GetType().Name,
        };

        static string ItemText(object item, Picker p) => item?.ToString() ?? "";

        static string Quote(string s) => "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\"";

        #endregion

        #region Lists

        /// <summary>If e is a list: its items and the element showing each (realized from the item template, BindingContext = item).</summary>
        static bool ListOf(Element e, out IList items, out Func<int, Element> row)
        {
            items = null; row = null;
            switch (e)
            {
                case DLToolkit.Forms.Controls.FlowListView flow:
                {
                    var list = items = ToList(flow.FlowItemsSource);
                    row = i => Realize(flow.FlowColumnTemplate, list[i], flow);
                    return true;
                }
                case ListView lv:
                {
                    var cells = lv.RealizeItems();
                    items = ToList(lv.ItemsSource);
                    row = i => i < cells.Count ? cells[i] : null;
                    return true;
                }
                case CollectionView cv:
                {
                    var views = cv.RealizeItems();
                    items = cv.IsGrouped ? views.Select(v => v?.BindingContext).ToList() : ToList(cv.ItemsSource);     // grouped: each header, then its items
                    row = i => i < views.Count ? views[i] : null;
                    return true;
                }
            }
            return false;
        }

        static Element Realize(DataTemplate template, object item, BindableObject container)
        {
            var t = template is DataTemplateSelector sel ? sel.SelectTemplate(item, container) : template;
            if (t == null) return null;
            var content = t.CreateContent() as Element;
            if (content != null) content.BindingContext = item;
            return content;
        }

        static IList ToList(IEnumerable source) => source == null ? new List<object>() : source as IList ?? source.Cast<object>().ToList();

        static void WriteItems(StringBuilder sb, Element e, int depth)
        {
            if (!ListOf(e, out var items, out var row)) return;
            sb.Append(' ', depth * 2).Append(items.Count).Append(items.Count == 1 ? " item" : " items").Append('\n');
            for (int i = 0; i < items.Count; i++)
            {
                string text;
                try { text = RowText(items[i], row(i)); }
                catch (Exception ex) { text = "(row failed: " + ex.Message + ")"; }
                sb.Append(' ', depth * 2).Append('[').Append(i).Append("] ").Append(text).Append('\n');
            }
        }

        /// <summary>The texts shown in one row (labels, buttons, entries), then its pictures; else the item itself.</summary>
        static string RowText(object item, Element root)
        {
            var parts = new List<string>();
            var images = new List<string>();
            void Collect(Element x)
            {
                if (x is VisualElement v && !v.IsVisible) return;
                var s = x is Label || x is Button || x is Entry || x is Editor ? Shows(x) : null;
                if (!string.IsNullOrEmpty(s) && s != "\"\"") parts.Add(s);
                if (x is Image i && !string.IsNullOrEmpty(SourceText(i.Source))) images.Add(SourceText(i.Source));
                foreach (var c in x.LogicalChildren) Collect(c);
            }
            if (root != null) Collect(root);
            if (parts.Count == 0 && images.Count == 0) return Quote(item?.ToString());
            return string.Join(" ", parts.Concat(images));                                   // its texts, then its pictures (a card, a tick)
        }

        #endregion

        #region Commands

        /// <summary>Find an element on the top page: by x:Name, else by shown text (exact, then contains). Quoted = text only.</summary>
        Element Find(string key)
        {
            var top = FindTop(out _);
            if (top == null || string.IsNullOrEmpty(key)) return null;
            var names = NameMap(top);
            var all = Visible(top).ToList();
            bool textOnly = key.Length >= 2 && key[0] == '"' && key[key.Length - 1] == '"';
            if (textOnly) key = key.Substring(1, key.Length - 2);
            else
            {
                var byName = all.FirstOrDefault(x => NameOf(x, names) == key);
                if (byName != null) return byName;
            }
            string Text(Element x) => x switch
            {
                Label l => LabelText(l),
                Button b => b.Text,
                Entry en => en.Text ?? en.Placeholder,
                Editor ed => ed.Text ?? ed.Placeholder,
                Image i => SourceText(i.Source),
                _ => null,
            };
            return all.FirstOrDefault(x => string.Equals(Text(x)?.Trim(), key, StringComparison.Ordinal))
                ?? all.FirstOrDefault(x => string.Equals(Text(x)?.Trim(), key, StringComparison.OrdinalIgnoreCase))
                ?? all.FirstOrDefault(x => Text(x)?.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        static IEnumerable<Element> Visible(Element root)
        {
            foreach (var c in Children(root))
            {
                if (c is VisualElement v && !v.IsVisible) continue;
                yield return c;
                foreach (var d in Visible(c)) yield return d;
            }
        }

        /// <summary>Run a command on the UI thread, then let the app settle. Returns an error text or null.</summary>
        string Do(Func<string> command)
        {
            string error;
            try { error = OnUi(command); }
            catch (Exception ex) { error = "!! " + ex.GetType().Name + ": " + ex.Message; }
            Settle();
            return error;
        }

        /// <summary>The error for a key that matched nothing visible: hidden, or absent.</summary>
        string NoElement(string key)
        {
            var top = FindTop(out _);
            var names = top == null ? null : NameMap(top);
            bool hidden = top != null && Descendants(top).Any(x => NameOf(x, names) == key);
            return hidden ? "?? " + key + " is not visible" : "?? no element " + key;
        }

        /// <summary>Tap an element: a Button clicks, a TouchView completes, else the nearest tap gesture up the tree fires.</summary>
        public string Tap(string key) => Do(() =>
        {
            var e = Find(key);
            if (e == null) return NoElement(key);
            if (!HasTap(e)) e = Overlay(e);
            switch (e)
            {
                case Button b: b.SendClicked(); return null;
                case TouchEffect.TouchView tv: tv.SendCompleted(); return null;
                case CheckBox cb: cb.IsChecked = !cb.IsChecked; return null;
            }
            for (var x = e; x != null && !(x is Page); x = x.Parent)
            {
                if (x is TouchEffect.TouchView tv) { tv.SendCompleted(); return null; }
                var tap = TapRecognizer(x) ?? SpanTap(x);
                if (tap != null) { tap.SendTapped((View)x); return null; }
                if (x is Cell cell && cell.Parent is ListView list) { list.NotifyRowTapped(cell.BindingContext); return null; }
                if (x.Parent is CollectionView cv) { cv.NotifyItemTapped(x.BindingContext); return null; }
            }
            return "?? nothing to tap at " + key;
        });

        /// <summary>What a finger on e (which has no tap of its own) hits: the topmost of its visible inner views with a tap; a later child of an enclosing grid
        /// over e's cell (filling it, or aligned as the view there on each axis it does not fill) that has a tap; else e.</summary>
        static Element Overlay(Element e)
        {
            static bool Meets(LayoutOptions o, LayoutOptions at) => o.Alignment == LayoutAlignment.Fill || o.Alignment == at.Alignment;
            bool Shown(View o)
            {
                for (var a = o; a != e; a = (View)a.Parent) if (!a.IsVisible || a.InputTransparent) return false;
                return true;
            }
            var inner = Descendants(e).OfType<View>().LastOrDefault(o => TapRecognizer(o) != null && Shown(o));
            if (inner != null) return inner;
            for (var x = e; x != null && !(x is Page); x = x.Parent)
            {
                if (!(x.Parent is Grid g) || !(x is View v)) continue;
                bool Covers(View o) => Grid.GetRow(o) <= Grid.GetRow(v) && Grid.GetRow(v) < Grid.GetRow(o) + Grid.GetRowSpan(o)
                    && Grid.GetColumn(o) <= Grid.GetColumn(v) && Grid.GetColumn(v) < Grid.GetColumn(o) + Grid.GetColumnSpan(o);
                var hit = g.Children.Skip(g.Children.IndexOf(v) + 1).LastOrDefault(o => o.IsVisible && !o.InputTransparent && HasTap(o) && Covers(o)
                    && Meets(o.HorizontalOptions, v.HorizontalOptions) && Meets(o.VerticalOptions, v.VerticalOptions));
                if (hit != null) return hit;
            }
            return e;
        }

        /// <summary>The nearest recognizer of type T up the tree from e that takes the gesture, and the view it sits on.</summary>
        static T Recognizer<T>(Element e, Func<T, bool> takes, out View on) where T : GestureRecognizer
        {
            for (var x = e; x != null && !(x is Page); x = x.Parent)
            {
                var r = (x as View)?.GestureRecognizers.OfType<T>().FirstOrDefault(takes);
                if (r != null) { on = (View)x; return r; }
            }
            on = null;
            return null;
        }

        /// <summary>Swipe a finger over an element: the nearest swipe recognizer up the tree that takes the direction fires.</summary>
        public string Swipe(string key, string direction) => Do(() =>
        {
            if (!Enum.TryParse<SwipeDirection>(direction, true, out var dir)) return "?? no direction " + direction;
            var e = Find(key);
            if (e == null) return NoElement(key);
            var swipe = Recognizer<SwipeGestureRecognizer>(e, r => r.Direction == 0 || (r.Direction & dir) != 0, out var on);
            if (swipe == null) return "?? nothing to swipe at " + key;
            swipe.SendSwiped(on, dir);
            return null;
        });

        /// <summary>Drag a slider's thumb (the range slider's thumb the app listens to) to value.</summary>
        public string Slide(string key, double value) => Do(() =>
        {
            switch (Find(key))
            {
                case Slider sl: sl.SendDrag(value); return null;
                case Xamarin.RangeSlider.Forms.RangeSlider rs: rs.SendValueChanged((float)value); return null;
                case null: return NoElement(key);
                default: return "?? " + key + " is not a slider";
            }
        });

        /// <summary>The next alert or action sheet is answered with this button (instead of Cancel).</summary>
        public void Answer(string button) { lock (answers) answers.Enqueue(button); }

        /// <summary>The next photo the camera or the library gives (Plugin.Media) is this file.</summary>
        public void Photo(string path) => Plugin.Media.MediaImplementation.NextPhotoPath = System.IO.Path.GetFullPath(path);

        /// <summary>Turn two fingers on an element: the nearest MR.Gestures layout up the tree raises Rotated.</summary>
        public string Rotate(string key) => Do(() =>
        {
            var e = Find(key);
            if (e == null) return NoElement(key);
            for (var x = e; x != null && !(x is Page); x = x.Parent)
                if (x is MR.Gestures.RelativeLayout layout) { layout.SendRotated(); return null; }
            return "?? nothing to rotate at " + key;
        });

        /// <summary>Type into an Entry or Editor: set its text (TextChanged fires), then complete it.</summary>
        public string Type(string key, string text) => Do(() =>
        {
            switch (Find(key))
            {
                case Entry en: en.Text = text; en.SendCompleted(); return null;
                case Editor ed: ed.Text = text; ed.SendCompleted(); return null;
                case null: return NoElement(key);
                default: return "?? " + key + " takes no text";
            }
        });

        /// <summary>Pick the item at index: a list row tap, a picker choice, a collection selection.</summary>
        public string Pick(string key, int index) => Do(() =>
        {
            var e = Find(key);
            if (e == null) return NoElement(key);
            if (e is Picker p)
            {
                if (index < 0 || index >= p.Items.Count && (p.ItemsSource == null || index >= p.ItemsSource.Count)) return "?? no item " + index;
                p.SelectedIndex = index;
                return null;
            }
            if (e is StackLayout stack && !ListOf(e, out _, out _))                                 // a row of views (the tab bar's table cards): the finger lands on the nth
            {
                if (index < 0 || index >= stack.Children.Count) return "?? no item " + index;
                var child = stack.Children[index];
                if (Descendants(child).Prepend(child).FirstOrDefault(x => TapRecognizer(x) != null) is View hit) { TapRecognizer(hit).SendTapped(hit); return null; }
                return "?? nothing to tap in item " + index;
            }
            if (!ListOf(e, out var items, out var row)) return "?? " + key + " is not a list";
            if (index < 0 || index >= items.Count) return "?? no item " + index;
            var item = items[index];
            if (e is CollectionView && row(index) is View shown && Descendants(shown).Prepend(shown).FirstOrDefault(x => TapRecognizer(x) != null) is View tapped)
            {
                TapRecognizer(tapped).SendTapped(tapped);                                       // the finger lands on the item's own tap
                return null;
            }
            switch (e)
            {
                case DLToolkit.Forms.Controls.FlowListView flow: flow.NotifyFlowItemTapped(item); break;
                case ListView lv: lv.NotifyRowTapped(item); break;
                case CollectionView cv: cv.SelectedItem = item; break;
            }
            return null;
        });

        /// <summary>Taps the day on a calendar (XamForms.Controls.Calendar).</summary>
        public string PickDate(string key, DateTime date) => Do(() =>
        {
            var e = Find(key);
            if (e == null) return NoElement(key);
            if (!(e is XamForms.Controls.Calendar calendar)) return "?? " + key + " is not a calendar";
            calendar.SendDateClicked(date);
            return null;
        });

        /// <summary>Switch the nearest tabbed page to the tab with this title or index.</summary>
        public string Tab(string key) => Do(() =>
        {
            FindTop(out var path);
            var tabs = path.OfType<TabbedPage>().LastOrDefault();
            if (tabs == null) return "?? no tabs";
            var pages = tabs.Children.ToList();
            var page = int.TryParse(key, out var i) && i >= 0 && i < pages.Count ? pages[i]
                : pages.FirstOrDefault(c => string.Equals(c.Title, key, StringComparison.OrdinalIgnoreCase));
            if (page == null) return "?? no tab " + key;
            tabs.CurrentPage = page;
            return null;
        });

        /// <summary>The back key: the top popup, else the top modal page, else the main page.</summary>
        public string Back() => Do(() =>
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                var popup = popups[popups.Count - 1];
                if (!popup.SendBackButtonPressed()) PopupNavigation.Instance.RemovePageAsync(popup);
                return null;
            }
            var main = Application.Current?.MainPage;
            if (main == null) return "?? no page";
            var modals = main.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                if (!modals[modals.Count - 1].SendBackButtonPressed()) main.Navigation.PopModalAsync();
                return null;
            }
            main.SendBackButtonPressed();
            return null;
        });

        /// <summary>Let the app run for a while.</summary>
        public void Wait(int ms)
        {
            Thread.Sleep(Math.Max(0, ms));
            Settle();
        }

        #endregion
    }
}
