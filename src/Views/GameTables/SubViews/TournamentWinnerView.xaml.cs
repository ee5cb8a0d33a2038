/*
 * Fills and dismisses a popup that tells the signed-in user their tournament result. AddMessage
 * builds a coloured, formatted message on the UI thread from the tournament name, rank and
 * winnings, and ClosePopup hides the view through a one-tick animation, reached from the close
 * button's touch handler.
 */
using BraroDex.UtilityClasses;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentWinnerView : ContentView
    {
        public TournamentWinnerView()
        {
            InitializeComponent();
        }
        public void AddMessage(string Tourname, double WinningAmount, string MyRank)
        {
            // The label updates are queued to the main thread, so callers on background threads
            // can invoke this without touching UI controls directly.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The greeting is taken from the app-wide user view model, not from the
                    // parameters.
                    lblMessageHeader.Text = "Dear " + App.objMainUserViewModel.UserEmail + ",";

                    FormattedString formattedString = new FormattedString();
                    formattedString.Spans.Add(new Span { Text = "Thank you for playing the ", TextColor = Color.White, FontSize = 16 });
                    // Tournament name, rank and amount get the accent colour and the connecting
                    // text stays white, so the variable parts stand out.
                    formattedString.Spans.Add(new Span { Text = Tourname, TextColor = Color.FromHex("#289FF2"), FontSize = 16 });
                    formattedString.Spans.Add(new Span { Text = " Tournament.\n\nYou placed ", TextColor = Color.White, FontSize = 16 });
                    formattedString.Spans.Add(new Span { Text = MyRank, TextColor = Color.FromHex("#289FF2"), FontSize = 16 });
                    // Zero or negative winnings both pick the consolation sentence; for example
                    // 250 yields "...won 250 which has been deposited..." while 0 yields
                    // "...better luck next time."
                    if (WinningAmount > 0)
                    {
                        formattedString.Spans.Add(new Span { Text = " in the tournament and won ", TextColor = Color.White, FontSize = 16 });
                        // ToString uses the current culture's default number format, with no
                        // currency symbol or fixed decimals.
                        formattedString.Spans.Add(new Span { Text = WinningAmount.ToString(), TextColor = Color.FromHex("#289FF2"), FontSize = 16 });
                        formattedString.Spans.Add(new Span { Text = " which has been deposited in your account.", TextColor = Color.White, FontSize = 16 });
                    }
                    else
                    {
                        formattedString.Spans.Add(new Span { Text = " in the tournament.\n\nWe wish you better luck next time.", TextColor = Color.White, FontSize = 16 });
                    }
                    lblMessage.FormattedText = formattedString;
                }
                catch (System.Exception ex)
                {
                    // Failures are only logged, so the label keeps whatever text it had before.
                    ModCommon.TraceLog("Error TournamentWinnerView-AddMessage " + ex.Message.ToString());
                }
            });
        }

        void OnBtnClosePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error TournamentWinnerView-OnBtnClosePopup " + ex.Message.ToString());
            }
        }
        public void ClosePopup()
        {
            try
            {
                // The animation lasts 1 ms with rate 1, and its callback sets IsVisible false on
                // each tick, so the view hides almost at once.
                this.Animate("HIDETOURNEYWINNERVIEW", new Animation(v =>
                {
                    this.IsVisible = false;
                }, 0, 1), 1, 1, Easing.Linear);
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error TournamentWinnerView-ClosePopup " + ex.Message.ToString());
            }
        }
    }
}
