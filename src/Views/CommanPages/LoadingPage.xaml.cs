/*
 * A reusable loading view whose layout is built from compiled XAML in its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentView
    {
        public LoadingPage()
        {
            InitializeComponent();
        }
    }
}
