/*
 * A confirmation popup that shows a message and an optional header, then raises a yes or no event
 * when the user picks a choice and pops the top popup off the Rg.Plugins.Popup stack. The page is
 * its own binding context, so the XAML reads the three bindable properties directly. The close
 * control is handled as a rejection, and the page clears its content once it disappears.
 */
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptRejectPanel : PopupPage
    {
        #region MessageText
        /// <summary>
        /// Two-way bindable property with a null default; bindings refer to it by the name
        /// MessageText.
        /// </summary>
        public static readonly BindableProperty MessageTextProperty =
         BindableProperty.Create(nameof(MessageText), typeof(string), typeof(AcceptRejectPanel), null, BindingMode.TwoWay);

        public string MessageText
        {
            get { return (string)GetValue(MessageTextProperty); }
            set { SetValue(MessageTextProperty, value); }
        }
        #endregion MessageText

        #region HederMessage
        /// <summary>
        /// Registered under the name HederMessage, so XAML bindings use the property name rather
        /// than the field name.
        /// </summary>
        public static readonly BindableProperty HederMessageTextProperty =
        BindableProperty.Create(nameof(HederMessage), typeof(string), typeof(AcceptRejectPanel), null, BindingMode.TwoWay);

        public string HederMessage
        {
            get { return (string)GetValue(HederMessageTextProperty); }
            set { SetValue(HederMessageTextProperty, value); }
        }
        #endregion HederMessage

        #region IsVisibleHederMessage
        /// <summary>
        /// Defaults to false until a caller sets it.
        /// </summary>
        public static readonly BindableProperty IsvisibleHederMessageTextProperty =
         BindableProperty.Create(nameof(IsVisibleHederMessage), typeof(bool), typeof(AcceptRejectPanel), false, BindingMode.TwoWay);

        public bool IsVisibleHederMessage
        {
            get { return (bool)GetValue(IsvisibleHederMessageTextProperty); }
            set { SetValue(IsvisibleHederMessageTextProperty, value); }
        }
        #endregion IsVisibleHederMessage

        public event EventHandler BtnYesClicked;
        public event EventHandler BtnNoClicked;
        /// <summary>
        /// OnDisappearing resets this to false.
        /// </summary>
        public bool IsPageOpen = false;

        public AcceptRejectPanel()
        {
            // The binding context is set before InitializeComponent, so bindings created while the
            // XAML loads resolve against this page.
            BindingContext = this;
            InitializeComponent();
        }

        /// <summary>
        /// The Yes image is disabled while subscribers run synchronously and re-enabled afterwards.
        /// If a subscriber throws, the error is only logged, the image stays disabled and the popup
        /// stays open.
        /// </summary>
        async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                DisableButton(true);
                BtnYesClicked?.Invoke(this, EventArgs.Empty);
                DisableButton(false);
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup OnBtnYes " + ex.Message.ToString());
            }
        }

        void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // A throwing subscriber skips ClosePopup, so the popup stays open.
                BtnNoClicked?.Invoke(this, EventArgs.Empty);
                ClosePopup();
               
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup ClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The close control raises the same event as the No button.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                BtnNoClicked?.Invoke(this, EventArgs.Empty);
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup ClosePopup " + ex.Message.ToString());
            }
        }

        public void ClosePopup()
        {
            try
            {
                // The count check avoids popping an empty stack.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // This pops whichever popup is on top and is not awaited, so ClosePopup may
                    // return before the pop completes.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup ClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Only the Yes image is toggled.
        /// </summary>
        public void DisableButton(bool IsDisable)
        {
            try
            {
                if (IsDisable)
                {
                    ImgYes.IsEnabled = false;
                }
                else
                {
                    ImgYes.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup DisableButton " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returning false leaves the back button unhandled, so default handling proceeds.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Clearing Content means reopening this same instance would show an empty popup.
            Content = null;
        }
    }
}
