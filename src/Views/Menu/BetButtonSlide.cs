using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.Menu
{
    /// <summary>The choices of a bet button of GameSettingPopupPage (PreFSlide1-4 pre-flop, PostFSlide1-4 post-flop): a button a choice;
    /// Choices lists them comma-separated, each "text=value" or the value itself. The page takes the picked value.</summary>
    public class BetButtonSlide : ContentView
    {
        public event BetButtonCommandDelegate BetButtonCommand;

        private string _Choices = "";
        public string Choices
        {
            get { return _Choices; }
            set
            {
                _Choices = value;
                var ObjItems = new StackLayout { BackgroundColor = Color.FromHex("#191919") };
                foreach (string StrChoice in value.Split(','))
                {
                    string[] StrParts = StrChoice.Split('=');
                    var BtnChoice = new Button { Text = StrParts[0], CommandParameter = StrParts[StrParts.Length - 1] };
                    BtnChoice.Clicked += OnItemClick;
                    ObjItems.Children.Add(BtnChoice);
                }
                Content = ObjItems;
            }
        }

        void OnItemClick(object sender, EventArgs args)
        {
            try
            {
                BetButtonCommand?.Invoke((string)((Button)sender).CommandParameter);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-BetButtonSlide-OnItemClick " + ex.Message);
            }
        }
    }
}
