using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GamePageLoadingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// The default image name is built from TABLENAME when the type is first initialised, not
        /// per instance.
        /// </summary>
        public static readonly BindableProperty TableDefaultBackgroundProperty = BindableProperty.Create(nameof(TableDefaultBackground), typeof(string), typeof(GamePageLoadingPopup), $"{SettingsImplementationChanges.TABLENAME}.png", BindingMode.OneWay);


        public static readonly BindableProperty IsLoaderRunningProperty = BindableProperty.Create(nameof(IsLoaderRunning), typeof(bool), typeof(GamePageLoadingPopup), false, BindingMode.OneWay);
        public GamePageLoadingPopup()
        {
            InitializeComponent();
            // Self binding lets the XAML bind directly to the bindable properties below.
            this.BindingContext = this;
        }
        public bool IsPageOpen;


        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The property default was fixed once, when the type was first initialised, so the
                // background is re-synced on every show in case TABLENAME changed since.
                if (TableDefaultBackground != SettingsImplementationChanges.TABLENAME + ".png")
                {
                    TableDefaultBackground = SettingsImplementationChanges.TABLENAME + ".png";
                }
                IsLoaderRunning = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error  ShowOwnEmojiPopup OnAppearing {ex.Message.ToString()}{ex.StackTrace}");
            }

        }

        public void OnGridTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsGameTableOpen)
                {
                    // Removal is attempted only while this popup is still on the stack, so
                    // repeated taps after dismissal do nothing.
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(this))
                    {
                        Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this, true);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"GamePageLoadingPopup - OnGridTap {ex.Message} {ex.StackTrace}");
            }
        }
        /// <summary>
        /// Returning true swallows the hardware back button, so this popup cannot be closed that
        /// way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsLoaderRunning = false;
            IsPageOpen = false;
        }
        public string TableDefaultBackground
        {
            get
            {

                return (string)GetValue(TableDefaultBackgroundProperty);
            }
            set
            {
                SetValue(TableDefaultBackgroundProperty, value);
            }
        }
        public bool IsLoaderRunning
        {
            get
            {
                return (bool)GetValue(IsLoaderRunningProperty);
            }
            set
            {
                SetValue(IsLoaderRunningProperty, value);
            }
        }
    }
}
