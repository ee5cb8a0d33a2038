/*
 * Shows a tappable grid of winning-text colours loaded by a profile view model and reports the
 * chosen one. The constructor binds the view model, builds the XAML and starts an async load that
 * fills the list's item source. A tap marks one item as selected through its opacity field and
 * raises WinningColorCommand with that item's BackColor.
 */
using BraroDex.ViewModels.Profile;
using BraroDex.UtilityClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace BraroDex.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WinningTextColorPicker : ContentView
    {
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public event WinningTextColorCommandDelegate WinningColorCommand;

        public WinningTextColorPicker()
        {
            BindingContext = vm;
            InitializeComponent();
            GetWTColorList();
        }

        /// <summary>
        /// Called without await from the constructor, so the list fills in after construction
        /// returns.
        /// </summary>
        public async void GetWTColorList()
        {
            await vm.ShowWinningTextColorList();
            ColorItemList.FlowItemsSource = vm._ChooseWinningTextColor;

        }

        private void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                ColorTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WinningTextColorPicker-ItemTapped " + ex.Message.ToString());
            }
        }

        private void ColorTapped(object ObjTemp)
        {
            try
            {
                // Opacity doubles as the selection flag: every item is reset to 0 before the
                // tapped one is set to 1.
                foreach (var item in vm._ChooseWinningTextColor)
                {
                    item.ImageOpacity2 = 0;
                }
                ((dynamic)ObjTemp).ImageOpacity2 = 1;

                var s = vm._ChooseWinningTextColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                var s2 = vm._ChooseWinningTextColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();
                // With no item at 1 nothing is raised; otherwise the first match's BackColor
                // becomes SelectedThemeColor and goes to subscribers.
                if (s.Count > 0)
                {
                    var curColor = s[0];
                    vm.SelectedThemeColor = s2[0];
                    WinningColorCommand?.Invoke(vm.SelectedThemeColor);
                }
            
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WinningTextColorPicker-BankListItemTapped " + ex.Message.ToString());
            }
        }
    }
}
