/*
 * A Xamarin.Forms view that shows a list of game types, bound to its own GameList property, and
 * raises OnSelectGameType when a row is tapped. The constructor makes the view its own binding
 * context and starts loading. Loading calls ModCommon.GetGameList only when the shared list is not
 * loaded yet, then copies its details into a new collection. The list's selection is reset to null
 * after each pick.
 */
using BraroDex.Models;
using BraroDex.UtilityClasses;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTypeList : ContentView
    {
        /// <summary>
        /// This is a OneWay property whose default is an empty collection. Its change callback does
        /// nothing, so the list updates through binding alone.
        /// </summary>
        public static readonly BindableProperty GameListProperty = BindableProperty.Create(nameof(GameList), typeof(ObservableCollection<GameList>), typeof(GameTypeList), new ObservableCollection<GameList>(), BindingMode.OneWay, null, OnGameListChanged);
        public ObservableCollection<GameList> GameList
        {
            get { return (ObservableCollection<GameList>)GetValue(GameListProperty); }
            set { SetValue(GameListProperty, value); }
        }

        public event SelectedGameTypeDelegate OnSelectGameType;
        ViewCell lastCell;
        public GameTypeList()
        {
            InitializeComponent();
            BindingContext = this;
            // ShowGameList is not awaited, so the constructor returns before GameList is filled.
            // The list appears when the load completes.
            ShowGameList();
            ListGameType.ItemSelected += (sender, e) =>
            {
                // Setting SelectedItem to null raises ItemSelected again with both values null.
                // This check skips that second event.
                if (ListGameType.SelectedItem != null || e.SelectedItem != null)
                { //handle only not null cases
                    ((ListView)sender).SelectedItem = null;
                }
            };
        }

        private void ViewCell_Tapped(object sender, EventArgs e)
        {
            // lastCell holds the previous tapped cell, so its background can be reset before the
            // new one is stored.
            if (lastCell != null)
            {
                lastCell.View.BackgroundColor = Color.Transparent;
            }
            var viewCell = (ViewCell)sender;
            if (viewCell.View != null)
            {
                viewCell.View.BackgroundColor = Color.Transparent;
                lastCell = viewCell;
            }
        }

        public async Task ShowGameList()
        {
            try
            {
                if (ModCommon.ObjGameTypeList == null)
                {
                    await ModCommon.GetGameList();
                }
                // Assigning through the bindable property replaces the bound collection. Any
                // failure while loading is only logged, and GameList keeps its previous value.
                GameList = new ObservableCollection<GameList>(ModCommon.ObjGameTypeList.ObjGameListDetails);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowSettingList : " + ex.Message);
            }
        }

        private static void OnGameListChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }
        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                // The tapped row is passed to subscribers as a GameList. Exceptions are logged
                // instead of being passed on.
                OnSelectGameType((GameList)e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Visualizer-Handle_ItemTapped " + ex.Message.ToString());
            }
        }
    }
}
