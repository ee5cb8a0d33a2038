using System;
using BraroDex.UtilityClasses;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Runtime.InteropServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CobraHandHistory : PopupPage, IDisposable
    {
        

        /// <summary>
        /// This is set false in OnDisappearing, and nothing in this class sets it true.
        /// </summary>
        public bool IsPageOpen = false;

        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;


        /// <summary>
        /// The default is built once per instance on first read. It captures the UserId current at
        /// that moment, so App.objMainUserViewModel must be set before then.
        /// </summary>
        public static readonly BindableProperty UrlProperty1 = BindableProperty.Create("Url1", typeof(UrlWebViewSource), typeof(CobraHandHistory), null, BindingMode.OneWay, null, defaultValueCreator: bindable => new UrlWebViewSource() { Url = ModCommon.BaseURL + "myaccount/DateWiseGameHistory.asp?sid=" + App.objMainUserViewModel.UserId.ToString() });

        public UrlWebViewSource Url1 {
            get => (UrlWebViewSource)GetValue(UrlProperty1);
            set => SetValue(UrlProperty1, value);
        }

        public static readonly BindableProperty PageHeaderProperty = BindableProperty.Create("PageHeader", typeof(string), typeof(CobraHandHistory), "Cobra History", BindingMode.OneWay, null);

        public string PageHeader {
            get => (string)GetValue(PageHeaderProperty);
            set => SetValue(PageHeaderProperty, value);
        }

        // Flag: Has Dispose already been called? 
        private bool disposed = false;

        // Instantiate a SafeHandle instance.
        private SafeHandle handle =
            new Microsoft.Win32.SafeHandles.SafeFileHandle(
                IntPtr.Zero, false);

        public CobraHandHistory()
        {
            // This is set before InitializeComponent so that XAML bindings to Url1 and PageHeader
            // resolve against this page.
            BindingContext = this;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try {
                base.OnAppearing();
            } catch (Exception ex) {

                ModCommon.TraceLog("Error HandHistory-OnAppearing " + ex.Message.ToString());
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try {


                // Popping an empty popup stack throws, so the close is skipped when no popup is
                // shown.
                if (PopupNavigation.Instance.PopupStack.Count > 0) {
                    PopupNavigation.Instance.PopAsync();
                }

            } catch (Exception ex) {
                ModCommon.TraceLog($"Hand History OnBtnClosePopup() {ex.Message} {ex.StackTrace}");
            }
        }

        protected override void OnDisappearing()
        {

            try {

                base.OnDisappearing();
                // The flag is reset before PopupClose is raised, so handlers already see the page
                // as closed. Exceptions from handlers are caught and logged below.
                IsPageOpen = false;

                PopupClose?.Invoke();

            } catch (Exception ex) {
                ModCommon.TraceLog($"Hand History OnDisappearing() {ex.Message} {ex.StackTrace}");
            }
        }

        protected override bool OnBackButtonPressed()
        {

            return false;
        }


        //The finalizer is called automatically 
        //by the system when the object is garbage collected;
        ~CobraHandHistory()
        {

            Dispose();
        }

        // Dispose() calls Dispose(true) 
        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue  
            // to prevent finalization code for this object 
            // from executing a second time. 
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios. 
        // If disposing equals true, the method has been called directly 
        // or indirectly by a user's code. Managed and unmanaged resources 
        // can be disposed. 
        // If disposing equals false, the method has been called by the  
        // runtime from inside the finalizer and you should not reference  
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called. 
            if (!this.disposed) {
                // If disposing equals true, dispose all managed  
                // and unmanaged resources. 
                if (disposing) {
                    // Dispose managed resources. 
                    handle.Dispose();
                }

                // Note disposing has been done.
                disposed = true;
            }
        }

    }
}
