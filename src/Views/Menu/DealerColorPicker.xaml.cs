/*
 * Shows a tappable grid of dealer colours and reports the one the user picks. The constructor
 * binds a profile view model, then starts an async load that fills the grid from the view model's
 * colour list. A tap marks exactly one item through ImageOpacity2, stores its BackColor as the
 * view model's SelectedDealerColor and raises DealerColorCommand with it.
 */
using System;
using System.Linq;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.Menu {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DealerColorPicker : global::Xamarin.Forms.ContentView {
        
        public event DealerColorCommandDelegate DealerColorCommand;
        
        ViewModels.Profile.ProfilePageViewModel vm = new ViewModels.Profile.ProfilePageViewModel();

        public DealerColorPicker() {
            // The binding context is assigned before InitializeComponent, so XAML bindings resolve
            // against vm as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
            // GetDColorList is async void, so the constructor returns before the list arrives and
            // the grid stays empty until then.
            GetDColorList();
        }
        public  async void GetDColorList()
        {

            await vm.ShowDealerColorList();

            ColorItemList.FlowItemsSource = vm._ChooseDealerColor;

        }
        void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                ColorTapped(e.Item);

            }
            catch (Exception error)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + error.Message.ToString());
            }


        }
        void ColorTapped(Object ObjTemp)
        {
            try
            {
                // Every item's ImageOpacity2 is reset to 0, and the tapped one is then set to 1,
                // so only one item is marked; the dynamic call throws at runtime if the item has
                // no ImageOpacity2 property, and the catch below logs it.
                foreach (var item in vm._ChooseDealerColor)
                    item.ImageOpacity2 = 0;

                ((dynamic)ObjTemp).ImageOpacity2 = 1;
                var vab = vm._ChooseDealerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                var vcd = vm._ChooseDealerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();

                // vab and vcd use the same filter, so they have equal length and vcd[0] exists
                // whenever vab is non-empty.
                if (vab.Count > 0)
                {
                    vm.SelectedDealerColor = vcd[0];
                  
                    DealerColorCommand?.Invoke(vm.SelectedDealerColor);


                }
            }
            catch (Exception error)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + error.Message.ToString());
            }
        }
    }
}
