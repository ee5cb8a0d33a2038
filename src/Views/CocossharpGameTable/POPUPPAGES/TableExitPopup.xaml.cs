/*
 * Shows a confirmation popup for leaving a game table and reports the user's choice through two
 * events. Exit raises PopupCommand with "EXITTABLE" and then PopupClose. Cancel and close raise
 * only PopupClose. Each handler then pops the top popup when the popup stack is not empty, and
 * logs any exception instead of rethrowing it. Disposal releases a handle that wraps a zero
 * pointer and does not own it.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Pages;
using TouchEffect;
using Xamarin.Forms;
namespace BraroDex.Views
{
    /// <summary>
    /// Handlers return a Task, but the invocations below do not await it, so a subscriber's
    /// asynchronous work runs on after the popup starts closing.
    /// </summary>
    public delegate System.Threading.Tasks.Task PopupCloseDelegate();
    public delegate System.Threading.Tasks.Task PopupCommandDelegate(string[] obj);
}

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class TableExitPopup : PopupPage, IDisposable
    {
        // Events

        public event PopupCommandDelegate PopupCommand;
        public event PopupCloseDelegate PopupClose;

        // PageUtility

        public bool IsPageOpen; 
        private bool disposed;
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        /// <summary>
        /// Defaults to an empty string, so the message area is blank until a caller assigns
        /// TableExitMessage.
        /// </summary>
        public static readonly BindableProperty _TableExitMessage = BindableProperty.Create("TableExitMessage", typeof(string), typeof(TableExitPopup), "", BindingMode.OneWay);
        public string TableExitMessage { get { return (string)GetValue(_TableExitMessage); } set { SetValue(_TableExitMessage, value); } }

        public TableExitPopup()
        {
            // Assigned before InitializeComponent so the markup's bindings resolve against this
            // popup's own properties, such as TableExitMessage.
            BindingContext = this;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void OnBtnExit(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Raised before PopupClose, so subscribers receive the exit request before the
                // close notification.
                PopupCommand?.Invoke(new string[] { "EXITTABLE" });
                PopupClose?.Invoke();
                // The count check skips PopAsync when no popup is on the stack.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error TableExitPopup OnBtnExit " + ex.Message + ex.StackTrace);
            }
        }
        private void OnBtnCancel(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Cancel only closes the popup; no command is sent.
                PopupClose?.Invoke();
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error TableExitPopup OnBtnCancel " + ex.Message + ex.StackTrace);
            }
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();

                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error TableExitPopup OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        /// <summary>
        /// Returning false leaves the back press unhandled, so the default back behaviour runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        // The bulk of the clean-up code is implemented in Dispose(bool)
        protected virtual void Dispose(bool disposing)
        {
            // Later calls return at once, so the handle is disposed at most once.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                // free managed resources
                handle.Dispose();
            }
            disposed = true;
        }

        //finalizer to dispose the object
        ~TableExitPopup()
        {
            Dispose();
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        { 
            // Do not change this code. Put clean-up code in Dispose(bool) above.
            Dispose(true);
            // Cleanup has already run, so the finalizer is not needed for this instance.
            GC.SuppressFinalize(this);
        }
    }
}
