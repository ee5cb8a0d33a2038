// Stand-in for Xamarin.Forms: the UI thread (Internals.Dispatcher), Device, MessagingCenter, DependencyService
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Xamarin.Forms.Internals
{
    /// <summary>The single UI thread: a dedicated thread running a work queue, installed as that thread's SynchronizationContext.</summary>
    public sealed class Dispatcher
    {
        static readonly object s_lock = new object();
        static Dispatcher s_main;

        /// <summary>The UI thread's dispatcher; the thread starts on first use.</summary>
        public static Dispatcher Main
        {
            get { lock (s_lock) return s_main ??= new Dispatcher(); }
        }

        /// <summary>The UI dispatcher if it has been started, else null.</summary>
        internal static Dispatcher Current => s_main;

        readonly Queue<Action> _queue = new Queue<Action>();
        readonly object _gate = new object();
        readonly Thread _thread;
        int _busy; // queued + running items

        Dispatcher()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "Xamarin.Forms UI thread" };
            _thread.Start();
        }

        public Thread Thread => _thread;
        public bool IsOnThread => Thread.CurrentThread == _thread;

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext(this));
            while (true)
            {
                Action work;
                lock (_gate)
                {
                    while (_queue.Count == 0) Monitor.Wait(_gate);
                    work = _queue.Dequeue();
                }
                try { work(); }
                catch (Exception ex) { Console.Error.WriteLine("Unhandled exception on the UI thread: " + ex); }
                finally
                {
                    lock (_gate) { _busy--; Monitor.PulseAll(_gate); }
                }
            }
        }

        public void Post(Action action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (_gate) { _queue.Enqueue(action); _busy++; Monitor.PulseAll(_gate); }
        }

        /// <summary>Runs on the UI thread and waits; rethrows the action's exception. Inline when already on the UI thread.</summary>
        public void Invoke(Action action)
        {
            if (IsOnThread) { action(); return; }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { action(); } catch (Exception ex) { error = ex; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        public T Invoke<T>(Func<T> func)
        {
            T result = default(T);
            Invoke(() => { result = func(); });
            return result;
        }

        /// <summary>True once the queue is empty and nothing runs; false on timeout. On the UI thread it runs the queued work itself.</summary>
        public bool WaitIdle(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            if (IsOnThread)
            {
                while (true)
                {
                    Action work;
                    lock (_gate)
                    {
                        if (_queue.Count == 0) return true;
                        work = _queue.Dequeue();
                    }
                    try { work(); }
                    catch (Exception ex) { Console.Error.WriteLine("Unhandled exception on the UI thread: " + ex); }
                    finally { lock (_gate) { _busy--; Monitor.PulseAll(_gate); } }
                    if (DateTime.UtcNow > end) lock (_gate) return _queue.Count == 0;
                }
            }
            lock (_gate)
            {
                while (_busy > 0)
                {
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) return false;
                    Monitor.Wait(_gate, left);
                }
                return true;
            }
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            readonly Dispatcher _d;
            public UiSynchronizationContext(Dispatcher d) { _d = d; }
            public override void Post(SendOrPostCallback d, object state) => _d.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => _d.Invoke(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

namespace Xamarin.Forms
{
    using Xamarin.Forms.Internals;

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string macOS = "macOS";
        public const string GTK = "GTK";
        public const string Tizen = "Tizen";
        public const string WPF = "WPF";

        /// <summary>
        /// Here the platform, idiom and flow direction are fixed defaults (Android, phone,
        /// left-to-right) with public setters. In Xamarin.Forms callers can only read them, and the
        /// running platform fills them in when Forms starts.
        /// </summary>
        public static string RuntimePlatform { get; set; } = Android;
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;
        public static FlowDirection FlowDirection { get; set; } = FlowDirection.LeftToRight;

        public static bool IsInvokeRequired => !Dispatcher.Main.IsOnThread;

        public static void BeginInvokeOnMainThread(Action action) => Dispatcher.Main.Post(action);

        static readonly HashSet<Timer> s_timers = new HashSet<Timer>();

        /// <summary>Runs callback on the UI thread every interval while it returns true.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            Timer timer = null;
            timer = new Timer(_ => Dispatcher.Main.Post(() =>
            {
                bool again = false;
                try { again = callback(); }
                finally
                {
                    if (again) timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else { lock (s_timers) s_timers.Remove(timer); timer.Dispose(); }
                }
            }), null, Timeout.Infinite, Timeout.Infinite);
            lock (s_timers) s_timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>The last Uri the program asked to open (nothing is opened; the phone shows it).</summary>
        public static Uri LastOpenedUri { get; private set; }
        public static event Action<Uri> UriOpened;
        /// <summary>
        /// UriOpened and LastOpenedUri exist only in this stub. The Xamarin.Forms Device has
        /// neither and passes the Uri to the platform to open.
        /// </summary>
        public static void OpenUri(Uri uri)
        {
            LastOpenedUri = uri;
            UriOpened?.Invoke(uri);
        }

        /// <summary>
        /// Returns fixed numbers whatever the platform, and targetElementType is ignored.
        /// Xamarin.Forms asks the running platform, so its sizes differ by device and element type.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }
        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());
    }

    /// <summary>Publish/subscribe by message name and sender (and argument) type. Callbacks run synchronously on the sender's thread.</summary>
    public class MessagingCenter
    {
        /// <summary>
        /// Instance is a plain object with no instance members here, so calls go only through the
        /// static methods. In Xamarin.Forms it is typed IMessagingCenter and offers the same
        /// operations as instance methods.
        /// </summary>
        public static MessagingCenter Instance { get; } = new MessagingCenter();

        sealed class Sub
        {
            public WeakReference Subscriber;
            public Delegate Callback;          // held strongly when its target is not the subscriber
            public MethodInfo Method;          // else invoked on the (weakly held) subscriber
            public object Source;
        }

        static readonly Dictionary<(string, Type, Type), List<Sub>> s_subs = new Dictionary<(string, Type, Type), List<Sub>>();

        static void Add(string message, Type sender, Type args, object subscriber, Delegate callback, object source)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            var sub = new Sub { Subscriber = new WeakReference(subscriber), Source = source };
            if (ReferenceEquals(callback.Target, subscriber) && callback.GetInvocationList().Length == 1) sub.Method = callback.Method;
            else sub.Callback = callback;
            lock (s_subs)
            {
                var key = (message, sender, args);
                if (!s_subs.TryGetValue(key, out var list)) s_subs[key] = list = new List<Sub>();
                list.Add(sub);
            }
        }

        static void Remove(string message, Type sender, Type args, object subscriber)
        {
            lock (s_subs)
            {
                if (s_subs.TryGetValue((message, sender, args), out var list))
                    list.RemoveAll(s => !s.Subscriber.IsAlive || ReferenceEquals(s.Subscriber.Target, subscriber));
            }
        }

        static void Raise(string message, Type senderType, Type argsType, object sender, object[] args)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            List<Sub> subs;
            lock (s_subs)
            {
                if (!s_subs.TryGetValue((message, senderType, argsType), out var list)) return;
                list.RemoveAll(s => !s.Subscriber.IsAlive);
                subs = list.ToList();
            }
            foreach (var s in subs)
            {
                lock (s_subs)
                    if (!s_subs.TryGetValue((message, senderType, argsType), out var now) || !now.Contains(s)) continue; // unsubscribed meanwhile
                if (s.Source != null && !ReferenceEquals(s.Source, sender)) continue;
                var target = s.Subscriber.Target;
                if (target == null) continue;
                try
                {
                    if (s.Method != null) s.Method.Invoke(target, args);
                    else s.Callback.DynamicInvoke(args);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            Raise(message, typeof(TSender), typeof(TArgs), sender, new object[] { sender, args });
        }

        public static void Send<TSender>(TSender sender, string message) where TSender : class
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            Raise(message, typeof(TSender), null, sender, new object[] { sender });
        }

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Add(message, typeof(TSender), typeof(TArgs), subscriber, callback, source);

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Add(message, typeof(TSender), null, subscriber, callback, source);

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
            => Remove(message, typeof(TSender), typeof(TArgs), subscriber);

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
            => Remove(message, typeof(TSender), null, subscriber);

        /// <summary>Host hook: the phone drops every subscription when it relaunches the app, as a new process starts with none.</summary>
        public static void ClearSubscriptions()
        {
            lock (s_subs) s_subs.Clear();
        }
    }

    /// <summary>One global instance per registered implementation; implementations come from Register or [assembly: Dependency].</summary>
    public static class DependencyService
    {
        static readonly object s_lock = new object();
        static readonly List<Type> s_types = new List<Type>();
        static readonly Dictionary<Type, Type> s_mapped = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> s_instances = new Dictionary<Type, object>();
        static readonly HashSet<Assembly> s_scanned = new HashSet<Assembly>();

        public static void Register<T>() where T : class
        {
            lock (s_lock) if (!s_types.Contains(typeof(T))) s_types.Add(typeof(T));
        }

        public static void Register<TInterface, TImplementation>() where TInterface : class where TImplementation : class, TInterface
        {
            lock (s_lock) s_mapped[typeof(TInterface)] = typeof(TImplementation);
        }

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            lock (s_lock) { s_mapped[typeof(T)] = instance.GetType(); s_instances[instance.GetType()] = instance; }
        }

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            Type impl;
            lock (s_lock)
            {
                impl = Find(typeof(T));
                if (impl == null) { ScanAssemblies(); impl = Find(typeof(T)); }
                if (impl == null) return null;
                if (fetchTarget == DependencyFetchTarget.GlobalInstance && s_instances.TryGetValue(impl, out var existing)) return (T)existing;
            }
            var created = (T)Activator.CreateInstance(impl, true);
            if (fetchTarget == DependencyFetchTarget.NewInstance) return created;
            lock (s_lock)
            {
                if (s_instances.TryGetValue(impl, out var existing)) return (T)existing;
                s_instances[impl] = created;
            }
            return created;
        }

        static Type Find(Type t)
        {
            if (s_mapped.TryGetValue(t, out var m)) return m;
            return s_types.FirstOrDefault(x => x == t) ?? s_types.FirstOrDefault(t.IsAssignableFrom);
        }

        static void ScanAssemblies()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!s_scanned.Add(asm) || asm.IsDynamic) continue;
                object[] attrs;
                try { attrs = asm.GetCustomAttributes(typeof(DependencyAttribute), false); }
                catch (Exception) { continue; }
                foreach (DependencyAttribute a in attrs)
                    if (!s_types.Contains(a.Implementor)) s_types.Add(a.Implementor);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public Type Implementor { get; }
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
    }
}
