// Stand-in for Rg.Plugins.Popup: PopupPage, a ContentPage shown above everything else through PopupNavigation.
using System.Linq;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty HasKeyboardOffsetProperty =
            BindableProperty.Create(nameof(HasKeyboardOffset), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage), null);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public bool HasKeyboardOffset
        {
            get => (bool)GetValue(HasKeyboardOffsetProperty);
            set => SetValue(HasKeyboardOffsetProperty, value);
        }

        /// <summary>How the page would move in and out; kept as set, nothing is animated here.</summary>
        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>A tap on the dimmed area around the page. True closes the page (the pages override it to keep themselves open).</summary>
        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        /// <summary>Host hook: the phone taps the background. Runs OnBackgroundClicked and, when it says so, removes the page
        /// from the popup stack. Returns true when the page was closed.</summary>
        public bool SendBackgroundClicked()
        {
            if (!OnBackgroundClicked()) return false;
            var navigation = PopupNavigation.Instance;
            if (!navigation.PopupStack.Contains(this)) return false;
            navigation.RemovePageAsync(this).GetAwaiter().GetResult();
            return true;
        }
    }
}

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    /// <summary>What PopupPage.Animation holds.</summary>
    public interface IPopupAnimation
    {
    }
}
