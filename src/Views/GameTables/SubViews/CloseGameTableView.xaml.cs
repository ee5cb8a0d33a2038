/*
 * Shows a status message and, on OK, sends a close-table command to listeners, then hides itself.
 */
using System;
using BraroDex.UtilityClasses;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseGameTableView : ContentView
    {
        /// <summary>
        /// Raised with a one-item array that holds the command name.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;

        public CloseGameTableView()
        {
            InitializeComponent();
        }

        public void UpdateCloseTableStatus(string text)
        {
            ServerConnectMessage.Text = text;
        }

		void OnBtnOK(object sender, EventArgs args)
		{
			try
			{
				// With no handler attached the view still hides; if a handler throws, hiding is
				// skipped and the error is logged.
				PopupCommand?.Invoke(new string[] { "CLOSETABLE" });
				ClosePopup();
			}
			catch (Exception exc)
			{
				ModCommon.TraceLog("Error CloseGameTableView OnBtnClosePopup " + exc.Message.ToString() + exc.StackTrace);
			}
		}

		public void ClosePopup()
        {
            try
            {
                // A one-millisecond animation whose callback ignores v and sets IsVisible false,
                // so the view hides almost at once.
                this.Animate(
                    "HIDECLOSEGAMETABLEVIEW",
                    new Animation(v => IsVisible = false, 0, 1),
                    1,
                    1,
                    Easing.Linear);
            }
            catch (Exception exc)
            {
                ModCommon.TraceLog("Error CloseGameTableView-ClosePopup " + exc.Message.ToString());
            }
        }

    }
}
