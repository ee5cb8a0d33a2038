using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Menu
{
    /// <summary>The choices of a post-flop bet button (GameSettingPopupPage's PostFSlide1-4); the page takes the picked one.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostFlopSlide : ContentView
    {
        public event BetButtonCommandDelegate PostFlopCommand;

        public PostFlopSlide()
        {
            InitializeComponent();
        }

        void OnItemClick(object sender, EventArgs args)
        {
            try
            {
                PostFlopCommand?.Invoke((string)((Button)sender).CommandParameter);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-PostFlopSlide-OnItemClick " + ex.Message);
            }
        }
    }
}
