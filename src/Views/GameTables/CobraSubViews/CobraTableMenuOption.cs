/*
 * Builds the table's pop-up menu in code as a padded stack of six white text items, each tied to a
 * command word. Tapping an item hides the whole menu and then raises TabMenuCommand with that
 * item's word. A subscriber such as the table then acts on the word.
 */
using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.CobraSubViews
{
    public class CobraTableMenuOption : ContentView
    {
        public event Action<string> TabMenuCommand;

        public CobraTableMenuOption()
        {
            try
            {
                var MenuStack = new StackLayout { Spacing = 0, BackgroundColor = Color.FromHex("#E6131619"), Padding = new Thickness(10) };
                MenuStack.Children.Add(AddMenuItem("Lobby", "OPENMAINLOBBY"));
                MenuStack.Children.Add(AddMenuItem("Hand History", "HANDHISTORY"));
                MenuStack.Children.Add(AddMenuItem("Hand Details", "HANDHISTORYDETAILS"));
                MenuStack.Children.Add(AddMenuItem("Final Report", "FINALREPORT"));
                MenuStack.Children.Add(AddMenuItem("Watchers", "WATECHERS"));
                MenuStack.Children.Add(AddMenuItem("Settings", "SETTINGS"));
                // The stack becomes the content only if every item was built, since any exception
                // before this line is logged and leaves the view empty.
                Content = MenuStack;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraTableMenuOption " + ex.Message);
            }
        }

        /// <summary>
        /// Each call makes its own recognizer, and its lambda captures that item's Command, so
        /// every label raises only its own word.
        /// </summary>
        private View AddMenuItem(string MenuText, string Command)
        {
            var lblMenu = new Label { Text = MenuText, TextColor = Color.White, Padding = new Thickness(10, 12) };
            var MenuRecognizer = new TapGestureRecognizer();
            MenuRecognizer.Tapped += (sender, e) =>
            {
                // The menu hides before the event fires, so a handler that shows it again is not
                // undone.
                IsVisible = false;
                TabMenuCommand?.Invoke(Command);
            };
            lblMenu.GestureRecognizers.Add(MenuRecognizer);
            return lblMenu;
        }
    }
}
