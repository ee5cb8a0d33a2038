using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Menu
{
    /// <summary>The choices of a pre-flop bet button (GameSettingPopupPage's PreFSlide1-4); the page takes the picked one.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreFlopSlide : ContentView
    {
        public event BetButtonCommandDelegate PreFlopCommand;

        public PreFlopSlide()
        {
            InitializeComponent();
        }

        void OnItemClick(object sender, EventArgs args)
        {
            try
            {
                PreFlopCommand?.Invoke((string)((Button)sender).CommandParameter);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-PreFlopSlide-OnItemClick " + ex.Message);
            }
        }
    }
}
