// Stand-in for Xamarin.Forms: pages (Page, ContentPage, MultiPage/TabbedPage, NavigationPage), Application, navigation (INavigation, the modal stack) and alerts
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.PlatformConfiguration;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        void InsertPageBefore(Page page, Page before);
        void RemovePage(Page page);
    }

    /// <summary>An alert or action sheet the program shows; the phone answers it (or it is answered with Cancel at once unless Page.AlertsWaitForAnswer).</summary>
    public sealed class AlertRequest
    {
        readonly TaskCompletionSource<string> _tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        internal AlertRequest(Page page, bool isActionSheet, string title, string message, string accept, string cancel, string destruction, string[] buttons)
        {
            Page = page; IsActionSheet = isActionSheet; Title = title; Message = message; Accept = accept; Cancel = cancel; Destruction = destruction;
            Buttons = buttons ?? new string[0];
        }
        public Page Page { get; }
        public bool IsActionSheet { get; }
        public string Title { get; }
        public string Message { get; }
        public string Accept { get; }
        public string Cancel { get; }
        public string Destruction { get; }
        public IReadOnlyList<string> Buttons { get; }
        public bool IsAnswered => _tcs.Task.IsCompleted;
        public Task<string> Result => _tcs.Task;

        /// <summary>Answers with a button's text (Accept, Cancel, Destruction or one of Buttons; null = dismissed).</summary>
        public void Answer(string button)
        {
            if (_tcs.TrySetResult(button)) lock (Page.s_pending) Page.s_pending.Remove(this);
        }
        public void AnswerAccept() => Answer(Accept);
        public void AnswerCancel() => Answer(Cancel);
    }

    public class Page : VisualElement, IElementConfiguration<Page>
    {
        public static readonly BindableProperty TitleProperty = BP.Create<Page, string>(nameof(Title));
        public static readonly BindableProperty IconImageSourceProperty = BP.Create<Page, ImageSource>(nameof(IconImageSource));
        public static readonly BindableProperty BackgroundImageSourceProperty = BP.Create<Page, ImageSource>(nameof(BackgroundImageSource));
        public static readonly BindableProperty PaddingProperty = BP.Create<Page, Thickness>(nameof(Padding), default(Thickness));
        public static readonly BindableProperty IsBusyProperty = BP.Create<Page, bool>(nameof(IsBusy), false);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public ImageSource BackgroundImageSource { get => (ImageSource)GetValue(BackgroundImageSourceProperty); set => SetValue(BackgroundImageSourceProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        /// <summary>True between SendAppearing and SendDisappearing.</summary>
        public bool HasAppeared { get; private set; }

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }

        /// <summary>Back pressed on this page. By default a modal page pops itself (true); other pages let the host handle it (false).</summary>
        protected virtual bool OnBackButtonPressed()
        {
            var app = Parent as Application;
            if (app == null || app.MainPage == this || !app.Modals.Contains(this)) return false;
            Navigation.PopModalAsync();
            return true;
        }

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public void SendAppearing()
        {
            if (HasAppeared) return;
            HasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            CurrentChild()?.SendAppearing();
        }

        public void SendDisappearing()
        {
            if (!HasAppeared) return;
            CurrentChild()?.SendDisappearing();
            HasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The child page shown inside this one (NavigationPage/MultiPage current page).</summary>
        internal virtual Page CurrentChild() => null;

        // ----- alerts -----
        internal static readonly List<AlertRequest> s_pending = new List<AlertRequest>();

        /// <summary>Raised for every DisplayAlert/DisplayActionSheet.</summary>
        public static event Action<AlertRequest> AlertShown;
        /// <summary>When false (default) an alert is answered with Cancel right after AlertShown; when true it waits for AlertRequest.Answer.</summary>
        public static bool AlertsWaitForAnswer { get; set; }
        public static AlertRequest LastAlert { get; private set; }
        public static IReadOnlyList<AlertRequest> PendingAlerts { get { lock (s_pending) return s_pending.ToList(); } }

        Task<string> ShowAlert(AlertRequest req)
        {
            LastAlert = req;
            lock (s_pending) s_pending.Add(req);
            AlertShown?.Invoke(req);
            if (!AlertsWaitForAnswer && !req.IsAnswered) req.AnswerCancel();
            return req.Result;
        }

        public Task DisplayAlert(string title, string message, string cancel)
            => ShowAlert(new AlertRequest(this, false, title, message, null, cancel, null, null));

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var answer = await ShowAlert(new AlertRequest(this, false, title, message, accept, cancel, null, null));
            return answer != null && answer == accept;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
            => ShowAlert(new AlertRequest(this, true, title, null, null, cancel, destruction, buttons));

        // ----- platform specifics -----
        readonly Dictionary<Type, object> _platformConfigs = new Dictionary<Type, object>();
        public IPlatformElementConfiguration<T, Page> On<T>() where T : IConfigPlatform
        {
            if (!_platformConfigs.TryGetValue(typeof(T), out var c)) _platformConfigs[typeof(T)] = c = new PlatformConfigurationRegistry<T, Page>(this);
            return (IPlatformElementConfiguration<T, Page>)c;
        }

        /// <summary>
        /// ForceLayout is empty in this stub, so no layout pass happens. In Xamarin.Forms it
        /// invalidates the page and lays its children out again.
        /// </summary>
        public void ForceLayout() { }
    }

    public class TemplatedPage : Page
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null,
            propertyChanged: (b, o, n) => ((TemplatedPage)b).Host.SetTemplate((ControlTemplate)n));
        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }
        ContentHost _host;
        internal ContentHost Host => _host ??= new ContentHost(this);
    }

    [ContentProperty("Content")]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((ContentPage)b).Host.SetContent((View)o, (View)n));
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    [ContentProperty("Children")]
    public abstract class MultiPage<T> : Page where T : Page
    {
        readonly ObservableCollection<T> _children = new ObservableCollection<T>();
        T _current;

        protected MultiPage()
        {
            _children.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (T p in e.OldItems) RemoveLogicalChild(p);
                if (e.NewItems != null) { int i = e.NewStartingIndex; foreach (T p in e.NewItems) AddLogicalChild(p, i < 0 ? -1 : i++); }
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                    foreach (var el in LogicalChildren.OfType<T>().ToList()) RemoveLogicalChild(el);
                if (_current == null && _children.Count > 0) CurrentPage = _children[0];
                else if (_current != null && !_children.Contains(_current)) CurrentPage = _children.FirstOrDefault();
            };
        }

        public IList<T> Children => _children;

        public T CurrentPage
        {
            get => _current;
            set
            {
                if (_current == value) return;
                var old = _current;
                OnPropertyChanging(nameof(CurrentPage));
                if (HasAppeared) old?.SendDisappearing();
                _current = value;
                OnPropertyChanged(nameof(CurrentPage));
                OnCurrentPageChanged();
                CurrentPageChanged?.Invoke(this, EventArgs.Empty);
                if (HasAppeared) _current?.SendAppearing();
            }
        }

        public object SelectedItem { get => _current; set => CurrentPage = value as T; }
        public event EventHandler CurrentPageChanged;
        protected virtual void OnCurrentPageChanged() { }
        internal override Page CurrentChild() => _current;

        protected override bool OnBackButtonPressed() => _current?.SendBackButtonPressed() == true || base.OnBackButtonPressed();
    }

    public class TabbedPage : MultiPage<Page>
    {
        public static readonly BindableProperty BarBackgroundColorProperty = BP.Create<TabbedPage, Color>(nameof(BarBackgroundColor), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BP.Create<TabbedPage, Color>(nameof(BarTextColor), Color.Default);
        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) { Page = page; }
        public Page Page { get; }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BarBackgroundColorProperty = BP.Create<NavigationPage, Color>(nameof(BarBackgroundColor), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BP.Create<NavigationPage, Color>(nameof(BarTextColor), Color.Default);

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);

        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }

        readonly List<Page> _stack = new List<Page>();
        public NavigationPage() { }
        public NavigationPage(Page root) { Push(root); }

        public IReadOnlyList<Page> Stack => _stack.ToList();
        public Page CurrentPage => _stack.LastOrDefault();
        public Page RootPage => _stack.FirstOrDefault();
        public int StackDepth => _stack.Count;
        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;
        public event EventHandler<NavigationEventArgs> PoppedToRoot;
        internal override Page CurrentChild() => CurrentPage;

        void Push(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            if (_stack.Contains(page)) throw new InvalidOperationException("Page must not already have a parent.");
            var old = CurrentPage;
            if (HasAppeared) old?.SendDisappearing();
            _stack.Add(page);
            AddLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
            if (HasAppeared) page.SendAppearing();
        }

        public Task PushAsync(Page page) => PushAsync(page, true);
        public Task PushAsync(Page page, bool animated)
        {
            Push(page);
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated)
        {
            if (_stack.Count <= 1) return Task.FromResult<Page>(null);
            var page = CurrentPage;
            if (HasAppeared) page.SendDisappearing();
            _stack.RemoveAt(_stack.Count - 1);
            RemoveLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
            if (HasAppeared) CurrentPage?.SendAppearing();
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated)
        {
            if (_stack.Count <= 1) return Task.CompletedTask;
            var top = CurrentPage;
            if (HasAppeared) top.SendDisappearing();
            foreach (var p in _stack.Skip(1).ToList()) { _stack.Remove(p); RemoveLogicalChild(p); }
            OnPropertyChanged(nameof(CurrentPage));
            if (HasAppeared) CurrentPage?.SendAppearing();
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(CurrentPage));
            return Task.CompletedTask;
        }

        internal void InsertPageBefore(Page page, Page before)
        {
            int i = _stack.IndexOf(before);
            if (i < 0) throw new ArgumentException("before must be in the navigation stack");
            _stack.Insert(i, page);
            AddLogicalChild(page, i);
        }

        internal void RemovePage(Page page)
        {
            if (page == CurrentPage) { PopAsync(false); return; }
            if (_stack.Remove(page)) RemoveLogicalChild(page);
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage?.SendBackButtonPressed() == true) return true;
            if (StackDepth > 1) { PopAsync(); return true; }
            return base.OnBackButtonPressed();
        }
    }

    /// <summary>Navigation of one element: modal operations use the application's single modal stack; push/pop use the nearest
    /// NavigationPage (without one they act modally).</summary>
    internal sealed class NavigationImpl : INavigation
    {
        readonly NavigableElement _owner;
        public NavigationImpl(NavigableElement owner) { _owner = owner; }

        NavigationPage FindNavigationPage()
        {
            for (Element e = _owner; e != null; e = e.Parent)
                if (e is NavigationPage np) return np;
            return null;
        }

        static Application App => Application.Current;

        public IReadOnlyList<Page> ModalStack => App?.Modals.ToList() ?? new List<Page>();
        public IReadOnlyList<Page> NavigationStack => FindNavigationPage()?.Stack ?? new List<Page>();

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        public Task PushModalAsync(Page page, bool animated)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            var app = App ?? throw new InvalidOperationException("No Application.Current");
            app.PushModal(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated)
        {
            var app = App;
            if (app == null || app.Modals.Count == 0)
                return Task.FromException<Page>(new InvalidOperationException("PopModalAsync failed because modal stack is currently empty."));
            return Task.FromResult(app.PopModal());
        }

        public Task PushAsync(Page page) => PushAsync(page, true);
        /// <summary>
        /// With no NavigationPage among the ancestors, this stub falls back to a modal push.
        /// Xamarin.Forms instead throws InvalidOperationException, saying that PushAsync is not
        /// supported globally and a NavigationPage is needed.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            var np = FindNavigationPage();
            return np != null ? np.PushAsync(page, animated) : PushModalAsync(page, animated);
        }

        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated)
        {
            // As with PushAsync, with no NavigationPage this stub pops a modal page instead. In
            // Xamarin.Forms, PopAsync outside a NavigationPage is not supported and throws on the
            // platform.
            var np = FindNavigationPage();
            return np != null ? np.PopAsync(animated) : PopModalAsync(animated);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated)
        {
            var np = FindNavigationPage();
            if (np != null) return np.PopToRootAsync(animated);
            var app = App;
            while (app != null && app.Modals.Count > 0) app.PopModal();
            return Task.CompletedTask;
        }

        public void InsertPageBefore(Page page, Page before)
        {
            var np = FindNavigationPage();
            if (np != null) { np.InsertPageBefore(page, before); return; }
            var app = App;
            if (app == null || !app.Modals.Contains(before)) throw new ArgumentException("before must be in the navigation stack");
            app.InsertModalBefore(page, before);
        }

        public void RemovePage(Page page)
        {
            var np = FindNavigationPage();
            if (np != null) { np.RemovePage(page); return; }
            App?.RemoveModal(page);
        }
    }

    public class ModalEventArgs : EventArgs
    {
        protected ModalEventArgs(Page modal) { Modal = modal; }
        public Page Modal { get; }
    }
    public class ModalPushedEventArgs : ModalEventArgs { public ModalPushedEventArgs(Page modal) : base(modal) { } }
    public class ModalPoppedEventArgs : ModalEventArgs { public ModalPoppedEventArgs(Page modal) : base(modal) { } }

    public class Application : Element
    {
        static Application s_current;
        public static Application Current
        {
            get => s_current;
            set => s_current = value;
        }

        Page _mainPage;
        ResourceDictionary _resources;
        internal readonly List<Page> Modals = new List<Page>();

        public Application()
        {
            Current = this;
        }

        /// <summary>True once the host has called SendStart; pages get Appearing/Disappearing only then.</summary>
        public bool IsStarted { get; private set; }

        /// <summary>The page on top: the last modal page, else MainPage.</summary>
        public Page TopPage => Modals.LastOrDefault() ?? _mainPage;

        public event EventHandler<ModalPushedEventArgs> ModalPushed;
        public event EventHandler<ModalPoppedEventArgs> ModalPopped;
        public event EventHandler MainPageChanged;

        /// <summary>Setting it drops the modal pages (a new Android platform), then the old page disappears and the new one appears.</summary>
        public Page MainPage
        {
            get => _mainPage;
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                if (_mainPage == value) return;
                OnPropertyChanging(nameof(MainPage));
                var old = _mainPage;
                if (IsStarted)
                {
                    foreach (var m in Modals.AsEnumerable().Reverse().ToList()) m.SendDisappearing();
                    old?.SendDisappearing();
                }
                foreach (var m in Modals.ToList()) RemoveLogicalChild(m);
                Modals.Clear();
                if (old != null) RemoveLogicalChild(old);
                _mainPage = value;
                AddLogicalChild(value, 0);
                OnPropertyChanged(nameof(MainPage));
                MainPageChanged?.Invoke(this, EventArgs.Empty);
                if (IsStarted) value.SendAppearing();
            }
        }

        internal void PushModal(Page page)
        {
            var top = TopPage;
            Modals.Add(page);
            AddLogicalChild(page);
            if (IsStarted) { top?.SendDisappearing(); page.SendAppearing(); }
            ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
        }

        internal Page PopModal()
        {
            var page = Modals[Modals.Count - 1];
            if (IsStarted) page.SendDisappearing();
            Modals.RemoveAt(Modals.Count - 1);
            RemoveLogicalChild(page);
            if (IsStarted) TopPage?.SendAppearing();
            ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
            return page;
        }

        internal void InsertModalBefore(Page page, Page before)
        {
            int i = Modals.IndexOf(before);
            Modals.Insert(i, page);
            AddLogicalChild(page, i + 1);
        }

        internal void RemoveModal(Page page)
        {
            if (Modals.LastOrDefault() == page) { PopModal(); return; }
            if (Modals.Remove(page)) RemoveLogicalChild(page);
        }

        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null) Resources = new ResourceDictionary();
                return _resources;
            }
            set
            {
                if (_resources == value) return;
                if (_resources != null) _resources.ValuesChanged -= OnResourcesChanged;
                _resources = value;
                if (_resources != null) _resources.ValuesChanged += OnResourcesChanged;
                ResourcesChanged();
                OnPropertyChanged(nameof(Resources));
            }
        }
        static void OnResourcesChanged(object sender, EventArgs e) => ResourcesChanged();
        internal override ResourceDictionary OwnResources => _resources;

        /// <summary>Kept in memory for the process (no file).</summary>
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        /// <summary>
        /// This completes at once without writing anything. In Xamarin.Forms, SavePropertiesAsync
        /// serializes Properties to the device's storage so the values survive a restart.
        /// </summary>
        public Task SavePropertiesAsync() => Task.CompletedTask;

        /// <summary>
        /// The theme is fixed at Light in this stub, so any code checking for Dark never takes that
        /// path. In Xamarin.Forms, RequestedTheme reports the platform's current light or dark
        /// setting, and UserAppTheme can override it.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public OSAppTheme UserAppTheme { get; set; }

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }

        /// <summary>The host started the application: OnStart, then the top page appears.</summary>
        public void SendStart()
        {
            if (IsStarted) return;
            IsStarted = true;
            OnStart();
            TopPage?.SendAppearing();
        }

        public void SendSleep() => OnSleep();
        public void SendResume() => OnResume();
    }

    public static class AppThemeExtensions
    {
        /// <summary>
        /// This stub sets the light or dark value once, based on RequestedTheme at the time of the
        /// call, which here always yields light. In Xamarin.Forms, SetAppThemeColor installs an
        /// AppThemeBinding that switches the value whenever the theme changes.
        /// </summary>
        public static void SetAppThemeColor(this BindableObject self, BindableProperty targetProperty, Color light, Color dark)
            => self.SetValue(targetProperty, Application.Current?.RequestedTheme == OSAppTheme.Dark ? dark : light);
        /// <summary>
        /// As with SetAppThemeColor, the value is picked once here. In Xamarin.Forms, SetOnAppTheme
        /// uses an AppThemeBinding that follows later theme changes.
        /// </summary>
        public static void SetOnAppTheme<T>(this BindableObject self, BindableProperty targetProperty, T light, T dark)
            => self.SetValue(targetProperty, Application.Current?.RequestedTheme == OSAppTheme.Dark ? dark : light);
    }
}
