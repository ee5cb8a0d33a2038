/*
 * A popup page that shows a bindable list of table watchers and reports when it closes. The page
 * is its own binding context, so the XAML reads PlayerList and other members here directly.
 * Callers fill PlayerList and subscribe to PopupClose. The close button raises PopupClose and pops
 * the top popup. Disappearing clears IsPageOpen, swaps in an empty list and raises PopupClose
 * again. Lifecycle errors are logged through ModCommon.TraceLog rather than thrown.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using BraroDex.Models;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;


namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableWattchers : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// One-way bindable property whose default is an empty collection, so the getter returns
        /// null only if a caller sets null.
        /// </summary>
        public static readonly BindableProperty PlayerListProperty = BindableProperty.Create(propertyName: "PlayerList",
                                                                    returnType: typeof(ObservableCollection<TableWattcherinfo>),
                                                                    declaringType: typeof(TableWattchers),
                                                                    defaultValue: new ObservableCollection<TableWattcherinfo>(),
                                                                    defaultBindingMode: BindingMode.OneWay);

        public ObservableCollection<TableWattcherinfo> PlayerList
        {
            get { return (ObservableCollection<TableWattcherinfo>)GetValue(PlayerListProperty); }
            set { SetValue(PlayerListProperty, value); }
        }

        public bool IsPageOpen = false;
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        private bool disposed;
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        public TableWattchers()
        {
            InitializeComponent();
            // Binding to the page itself lets XAML bindings resolve against PlayerList without a
            // separate view model.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error PlayerRealtimeResultb OnAppearing " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                // Assigning a new empty collection, rather than clearing the old one, leaves any
                // list a caller still holds untouched, and the setter notifies bindings.
                PlayerList = new System.Collections.ObjectModel.ObservableCollection<BraroDex.Models.TableWattcherinfo>();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error  PlayerRealtimeResult OnDisappearing " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                // The count check avoids popping from an empty stack. PopAsync is not awaited, so
                // a fault inside its task is not caught here.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error  PlayerRealtimeResult OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as not handled by this page.
            return false;
        }

        ~TableWattchers()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls no-ops, and the handle is released only on the
        /// disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
    }
}
