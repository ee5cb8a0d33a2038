/*
 * Builds a one-row bar of four tappable icons (lobby, info, chat, close) and turns each tap into a
 * TabClickCommand event carrying a fixed upper-case name. The constructor sets BindingContext to
 * the bar itself and then calls AddControl. AddControl lays out the grid, creates each Image,
 * attaches that image's own TapGestureRecognizer and wires its Tapped handler. The info, chat and
 * close handlers briefly fade their icon before raising the event, while the lobby handler raises
 * it at once; every handler traps and traces exceptions. A dispose pattern with a guard flag
 * disposes a SafeHandle field once.
 */
using Xamarin.Forms;
using BraroDex.UtilityClasses;
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
namespace BraroDex.Views.GameTables.CobraSubViews
{
    public class CSTCobraMultiTableTabBar : Xamarin.Forms.Grid, IDisposable
    {
        #region Property Variables
        #endregion Property Variable
        /// <summary>
        /// One recognizer per icon; AddControl subscribes its Tapped and attaches it to the
        /// matching Image, so a tap on an icon runs only that icon's handler.
        /// </summary>
        TapGestureRecognizer HomeIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer CloseIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer ChatIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer InfoIconRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// Kept as fields so each tap handler can animate the Image that was tapped.
        /// </summary>
        Xamarin.Forms.Image IconUser;
        Xamarin.Forms.Image IconClose;
        Xamarin.Forms.Image IconChat;
        Xamarin.Forms.Image IconInfo;
        #region Property Methods;
        #endregion Property Methods
        #region Events
        /// <summary>
        /// Raised with "LOBBY", "INFO", "CHAT" or "CLOSE"; with no subscriber the null-conditional
        /// invoke does nothing.
        /// </summary>
        public event CobraMultiTabBarDeliget TabClickCommand;
        #endregion Events
        #region Constructors
        public CSTCobraMultiTableTabBar()
        {
            // Children added in AddControl inherit this context, so any bindings on them resolve
            // against the bar.
            this.BindingContext = this;
            AddControl();
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;
            this.HorizontalOptions = LayoutOptions.CenterAndExpand;
            this.VerticalOptions = LayoutOptions.CenterAndExpand;
            this.Padding = 0;

        }
        #endregion Constructors
        #region Control Events
        /// <summary>
        /// Run once by the constructor; another call would insert further rows, columns, icons and
        /// Tapped subscriptions.
        /// </summary>
        public void AddControl()
        {
            this.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Absolute) });
            
            // Three fixed columns of 15, 60 and 25 units, 100 in all; the lobby icon goes in the
            // first and the other three icons share the last.
            this.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(15, GridUnitType.Absolute) });
            this.ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) });
            this.ColumnDefinitions.Insert(2, new ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) });
            #region LOBBY
            HomeIconRecognizer.Tapped += (s, a) => { OnIconLobby(s, a); };
            IconUser = new Xamarin.Forms.Image
            {
                Source = "IconMainLobby_TableTab.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
                HeightRequest = App.ConvertWidthPixelsToDp(88),
                WidthRequest = App.ConvertHeightPixelsToDp(88)
            };
            IconUser.GestureRecognizers.Add(HomeIconRecognizer);
            Grid.SetRow(IconUser, 0);
            Grid.SetColumn(IconUser, 0);
            this.Children.Add(IconUser);
            #endregion LOBBY
            #region Info Icon
            InfoIconRecognizer.Tapped += (s, a) => { OnIconInfo(); };
            // Info, chat and close are all end-aligned in column 2, so they would overlap at rest.
            // Negative TranslationX of 250, 150 and 20 converted pixels shifts them left, ordering
            // them info, chat, close from left to right. Translation moves only the drawing, not
            // the layout, so they can draw outside the 25-unit column.
            IconInfo = new Xamarin.Forms.Image
            {
                Source = "icon_info.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TranslationX = App.ConvertHeightPixelsToDp(250) * (-1),
                TranslationY = 0,
                HeightRequest = App.ConvertWidthPixelsToDp(90),
                WidthRequest = App.ConvertHeightPixelsToDp(90)
            };
            IconInfo.GestureRecognizers.Add(InfoIconRecognizer);
            Grid.SetRow(IconInfo, 0);
            Grid.SetColumn(IconInfo, 2);
            this.Children.Add(IconInfo);

            #endregion Info Icon

            #region Close Icon
            CloseIconRecognizer.Tapped += (s, a) => { OnIconClose(); };
            IconClose = new Xamarin.Forms.Image
            {
                Source = "Icon_ExitTable.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TranslationX = App.ConvertHeightPixelsToDp(20) * (-1),
                TranslationY = 0,
                HeightRequest = App.ConvertHeightPixelsToDp(90),
                WidthRequest = App.ConvertHeightPixelsToDp(90)
            };
            IconClose.GestureRecognizers.Add(CloseIconRecognizer);
            Grid.SetRow(IconClose, 0);
            Grid.SetColumn(IconClose, 2);
            this.Children.Add(IconClose);
            #endregion Close Ison
            #region Chat Icon
            ChatIconRecognizer.Tapped += (s, a) => { OnIconChat(); };
            IconChat = new Xamarin.Forms.Image
            {
                Source = "icon_chat.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TranslationX = App.ConvertHeightPixelsToDp(150) * (-1),
                TranslationY = 0,
                HeightRequest = App.ConvertWidthPixelsToDp(90),
                WidthRequest = App.ConvertHeightPixelsToDp(90)
            };
            IconChat.GestureRecognizers.Add(ChatIconRecognizer);
            Grid.SetRow(IconChat, 0);
            Grid.SetColumn(IconChat, 2);
            this.Children.Add(IconChat);
            #endregion Chat Icon
        }
        /// <summary>
        /// Fades to 0.3 opacity over 250 ms and back to full over another 250 ms, then raises the
        /// event, so subscribers hear of the tap about half a second later. As an async void method
        /// it lets no exception out to the caller; exceptions are caught and traced instead,
        /// including ones thrown by subscribers.
        /// </summary>
        async void OnIconInfo()
        {
            try
            {
                await IconInfo.FadeTo(0.3, 250, Easing.CubicOut);
                await IconInfo.FadeTo(1, 250, Easing.CubicIn);
                TabClickCommand?.Invoke("INFO");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTMultiTableTabBar-OnIconInfo " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Same fade-then-raise sequence as OnIconInfo, for the chat icon and the "CHAT" name.
        /// </summary>
        async void OnIconChat()
        {
            try
            {
                await IconChat.FadeTo(0.3, 250, Easing.CubicOut);
                await IconChat.FadeTo(1, 250, Easing.CubicIn);
                TabClickCommand?.Invoke("CHAT");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTMultiTableTabBar-OnIconChat " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Same fade-then-raise sequence as OnIconInfo, for the close icon and the "CLOSE" name.
        /// </summary>
        async void OnIconClose()
        {
            try
            {
                await IconClose.FadeTo(0.3, 250, Easing.CubicOut);
                await IconClose.FadeTo(1, 250, Easing.CubicIn);
                TabClickCommand?.Invoke("CLOSE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTMultiTableTabBar-OnIconClose " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Plays no fade, so "LOBBY" is raised as soon as the tap arrives.
        /// </summary>
        void OnIconLobby(object sender, EventArgs args)
        {
            try
            {
                TabClickCommand?.Invoke("LOBBY");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTMultiTableTabBar-OnIconLobby " + ex.Message.ToString());
            }
        }
        #endregion Control Events

        #region IDisposable Support
        /// <summary>
        /// Set at the end of Dispose(bool) so later calls return at once.
        /// </summary>
        bool disposed = false; // To detect redundant calls
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle false, so disposing it releases no operating-system
        /// handle.
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        // Clean up after your self
        ~CSTCobraMultiTableTabBar()
        {
            Dispose();
        }

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            Dispose(true);

            // After explicit disposal the finalizer no longer runs for this object.
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // The handle is disposed only on the explicit path, when disposing is true.
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
