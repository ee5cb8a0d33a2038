/*
 * A player colour picker. On construction it loads the colour list from the profile view model
 * into the flow list. A tap marks the tapped item as the selected one (ImageOpacity2 1, all others
 * 0) and raises PlayerColorCommand with its BackColor.
 */
using System;
using System.Linq;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerColorPicker : ContentView
    {
        public event PlayerColorCommandDelegate PlayerColorCommand;

        ProfilePageViewModel vm = new ProfilePageViewModel();

        public PlayerColorPicker()
        {
            BindingContext = vm;
            InitializeComponent();
            GetPColorList();
        }

        /// <summary>
        /// This async void method is started from the constructor, so the list may fill after the
        /// view appears.
        /// </summary>
        public async void GetPColorList()
        {
            await vm.ShowPlayerColorList();
            ColorItemList.FlowItemsSource = vm._ChoosePlayerColor;
        }

        void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                ColorTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerColorPicker-ColorItemTapped " + ex.Message);
            }
        }

        void ColorTapped(object ObjTemp)
        {
            try
            {
                // Clearing every item first leaves only the tapped item at opacity 1, so the query
                // below finds it.
                foreach (var item in vm._ChoosePlayerColor)
                    item.ImageOpacity2 = 0;

                ((dynamic)ObjTemp).ImageOpacity2 = 1;
                var vcd = vm._ChoosePlayerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();

                // The event fires only when a marked item is found in the list; a tapped object
                // outside the list selects nothing.
                if (vcd.Count > 0)
                {
                    vm.SelectedPlayerColor = vcd[0];
                    PlayerColorCommand?.Invoke(vm.SelectedPlayerColor);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerColorPicker-ColorTapped " + ex.Message);
            }
        }
    }
}
