/*
 * Links the named XAML elements of a lobby page to fields and handles taps that open or close an
 * entry in its active-table list. __InitComponentRuntime loads the page's XAML and then looks up
 * each element by name, so the fields stay null until it runs. OpenTableFromActive passes the
 * page's TableData to the multi-table control, asks the app to show the game table if none is
 * open, and then closes the popup. OnCloseTable builds a table identifier from the tapped item,
 * broadcasts it through MessagingCenter and then removes the item through the view model.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BraroDex.Views.Lobby
{
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ActiveTablePage
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Grid grdActiveTab;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Image ImgActiveTabBG;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Image ImgWatcherTabBG;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label lblActiveTab;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label lblWatcherTab;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label lblActiveTable;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::DLToolkit.Forms.Controls.FlowListView ActiveTableList;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.BoxView FrameTourn;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::BraroDex.Views.Menu.MenuOption MenuOption;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::BraroDex.Views.IPhone.IPhoneMenuOption IPhoneMenuOption;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ActivityIndicator LoginPageLoder;

        /// <summary>
        /// The XAML must be loaded before any lookup, because FindByName searches the name scope
        /// that loading creates. Every lookup uses the same string as its field name, so renaming
        /// an element in the XAML means changing the string here too.
        /// </summary>
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ActiveTablePage));
            grdActiveTab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "grdActiveTab");
            ImgActiveTabBG = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgActiveTabBG");
            ImgWatcherTabBG = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgWatcherTabBG");
            lblActiveTab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblActiveTab");
            lblWatcherTab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblWatcherTab");
            lblActiveTable = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblActiveTable");
            ActiveTableList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DLToolkit.Forms.Controls.FlowListView>(this, "ActiveTableList");
            FrameTourn = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView>(this, "FrameTourn");
            MenuOption = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BraroDex.Views.Menu.MenuOption>(this, "MenuOption");
            IPhoneMenuOption = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BraroDex.Views.IPhone.IPhoneMenuOption>(this, "IPhoneMenuOption");
            LoginPageLoder = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>(this, "LoginPageLoder");
        }
    }
    public partial class ActiveTablePage : global::Xamarin.Forms.ContentPage, IDisposable
    {
        private async void OpenTableFromActive(object sender, EventArgs e)
        {
            try
            {
                // TableData is handed over before the open check, so the multi-table control has
                // the table even when a game table is already on screen.
                UtilityClasses.ModCommon.ImplemultiTable.NotifyMultiGameTableControl(TableData);
                if (!UtilityClasses.ModCommon.IsGameTableOpen)
                {
                    // The show request goes out only when no game table is open, and it carries
                    // true with the App as sender.
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
                }
                UtilityClasses.ModCommon.ClosePopupPage();
                // IsTapped is cleared on both the success path and the error path, so the page
                // accepts another tap after either outcome.
                this.IsTapped = false;
            }
            catch (Exception err)
            {
                this.IsTapped = false;
                // The message and the stack trace are joined with no separator between them.
                UtilityClasses.ModCommon.TraceLog("Error ActiveTables-OpenTableFromActive [INNER] " + err.Message.ToString() + err.StackTrace.ToString());
            }
        }

        private async void OnCloseTable(object sender, EventArgs e)
        {
            try
            {
                ActiveTableList.IsEnabled = false;
                vm.IsBusy = true;
                // The sender must be a BoxView whose BindingContext is an ActiveTableTabModel. Any
                // other sender throws an InvalidCastException, which the catch below logs.
                var body = (BraroDex.ViewModels.Lobby.GameLobbyViewModel.ActiveTableTabModel)((BoxView)sender).BindingContext;
                if (body.IsTable)
                {
                    // A plain table is identified by its table id alone, for example "3".
                    TableID = body.tableid.ToString();
                }
                else
                {
                    // A tournament table joins both ids with a hyphen, so Tournamentid 12 and
                    // tableid 3 give "12-3".
                    TableID = body.Tournamentid.ToString() + "-" + body.tableid.ToString();
                }
                // Subscribers to "CloseTableFromActiveList" receive the identifier string built
                // above.
                MessagingCenter.Send((App)Application.Current, "CloseTableFromActiveList", TableID);
                ActiveTableList.IsEnabled = true;
                // The item is removed from the view model only after the close message has been
                // sent.
                vm.RemoveWatcherTourney(body);
            }
            catch (Exception err)
            {
                // Only the exception message is logged here, not the stack trace.
                UtilityClasses.ModCommon.TraceLog("Error ActiveTab-OnCloseTable " + err.Message.ToString());
            }
        }
    }
}
