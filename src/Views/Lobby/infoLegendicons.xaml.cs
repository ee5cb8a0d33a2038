/*
 * Code-behind for a content view whose layout lives entirely in its compiled XAML.
 */
using BraroDex.Views.UC;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class infoLegendicons : ContentView
    {
       
        public infoLegendicons()
        {
            // Without this call the markup is never applied, so the view stays empty.
            InitializeComponent();
            

        }

    }
}
