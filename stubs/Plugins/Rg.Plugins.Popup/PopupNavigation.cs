// Stand-in for Rg.Plugins.Popup: the popup stack (PopupNavigation.Instance), its contract and the INavigation extensions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        /// <summary>The pages shown, bottom first; the last one is on top.</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        public static Task PushAsync(PopupPage page, bool animate = true) => Instance.PushAsync(page, animate);

        /// <summary>Host hook: the back button while popups are shown. The top popup's OnBackButtonPressed runs; unless it
        /// returns true the popup is removed. False when no popup is shown (the back press then goes to the pages).</summary>
        public static bool SendBackPressed()
        {
            var stack = Instance.PopupStack;
            if (stack.Count == 0) return false;
            var top = stack[stack.Count - 1];
            if (!top.SendBackButtonPressed() && Instance.PopupStack.Contains(top))
                Instance.RemovePageAsync(top).GetAwaiter().GetResult();
            return true;
        }
    }

    /// <summary>A real stack on the UI thread: a pushed page gets the Application as parent and its Appearing;
    /// a removed page its Disappearing. Pages below a popup see nothing (they stay on screen).</summary>
    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (stack) return stack.ToArray(); }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null) return Task.FromException(new ArgumentNullException(nameof(page)));
            return OnMainThread(() =>
            {
                lock (stack)
                {
                    if (stack.Contains(page)) throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                    stack.Add(page);
                }
                if (Application.Current != null && page.Parent == null) page.Parent = Application.Current;
                page.SendAppearing();
            });
        }

        public Task PopAsync(bool animate = true) => OnMainThread(() =>
        {
            PopupPage page;
            lock (stack)
            {
                if (stack.Count == 0) throw new InvalidOperationException("No Page in PopupStack");
                page = stack[stack.Count - 1];
            }
            Remove(page);
        });

        public Task PopAllAsync(bool animate = true) => OnMainThread(() =>
        {
            PopupPage[] pages;
            lock (stack)
            {
                if (stack.Count == 0) throw new InvalidOperationException("No Page in PopupStack");
                pages = stack.ToArray();
            }
            foreach (var page in pages.Reverse()) Remove(page);
        });

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null) return Task.FromException(new ArgumentNullException(nameof(page)));
            return OnMainThread(() =>
            {
                lock (stack)
                {
                    if (!stack.Contains(page)) throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                }
                Remove(page);
            });
        }

        void Remove(PopupPage page)
        {
            lock (stack)
            {
                if (!stack.Remove(page)) return;
            }
            page.SendDisappearing();
            if (page.Parent == Application.Current) page.Parent = null;
        }

        /// <summary>Runs the change on the UI thread: at once when already there, else posted, the task ending when it ran.</summary>
        static Task OnMainThread(Action action)
        {
            var ui = Xamarin.Forms.Internals.Dispatcher.Main;
            if (ui.IsOnThread)
            {
                try { action(); return Task.CompletedTask; }
                catch (Exception ex) { return Task.FromException(ex); }
            }
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            ui.Post(() =>
            {
                try { action(); done.SetResult(true); }
                catch (Exception ex) { done.SetException(ex); }
            });
            return done.Task;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    /// <summary>The same popup stack reached from any INavigation.</summary>
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
            => Services.PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
            => Services.PopupNavigation.Instance.PopAsync(animate);

        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true)
            => Services.PopupNavigation.Instance.PopAllAsync(animate);

        public static Task RemovePopupPageAsync(this INavigation sender, PopupPage page, bool animate = true)
            => Services.PopupNavigation.Instance.RemovePageAsync(page, animate);
    }
}

namespace Rg.Plugins.Popup
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class RgPluginsPopupNamespacePlaceholder { }
}

namespace Rg.Plugins.Popup.Views
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class RgPluginsPopupViewsNamespacePlaceholder { }
}

namespace Rg.Plugins.Popup.Events
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class RgPluginsPopupEventsNamespacePlaceholder { }
}
