/*
 * Shows the current player's name, ID and own emoji list as a popup over a game table. Each time
 * the page appears, it copies the caller-set player fields into the view model, fills the emoji
 * list and starts a profile fetch without waiting for it. Tapping an emoji raises PopupCommand,
 * then PopupClose, and pops the popup.
 */
using System;
using System.Linq;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.GameTables;
using BraroDex.ViewModels.Lobby;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ShowOwnProfileData : PopupPage, IDisposable {
		/// <summary>
		/// The caller sets these before showing the page. PlayerName and PlayerID are reread on
		/// every appearance, and objEmoji is read on each emoji tap.
		/// </summary>
		public dynamic objEmoji, PlayerName, PlayerID, EmojiLeft, TimeBankLeft;
		GameTablePopupViewModel vm = new GameTablePopupViewModel();
		public event PopupCloseDelegate PopupClose;
		public event PopupCommandDelegate PopupCommand;
		public bool IsPageOpen;
		private ProfileDataOnTable ObjProfileData;
		private SetPlayerAvatarPopup ObjSetPlayerAvatarPopup;
		
		public ShowOwnProfileData () {
			try {
				BindingContext = vm;
				InitializeComponent ();
				ObjSetPlayerAvatarPopup = new SetPlayerAvatarPopup ();
			} catch (Exception ex) { ModCommon.TraceLog ("Error  ShowOwnEmojiPopup ShowOwnEmojiPopup " + ex.Message.ToString () + ex.StackTrace); }
		}

		/// <summary>
		/// This is async void, so OnAppearing returns before the result is stored in
		/// ObjProfileData, and any failure is swallowed.
		/// </summary>
		public async void GetProfileData () {
			try {
				ObjProfileData = await vm.GetProfileDataOnTable (App.objMainUserViewModel.UserId);
			} catch (Exception) { }
		}
		protected override void OnAppearing () {
			base.OnAppearing ();
			try {
				GetUserProfile ();
				// ToList takes a fresh copy of the sprite collection on each appearance.
				OwnEmojiItemList.FlowItemsSource = AnimationCLS.objOwnEmojiSpriteBtn.ToList ();
				// Resets the list to its first item without animation, so a reopened popup does
				// not keep its old scroll position.
				OwnEmojiItemList.FlowScrollTo (0, ScrollToPosition.Start, false);
				GetProfileData ();
			} catch (Exception ex) { ModCommon.TraceLog ("Error  ShowOwnEmojiPopup OnAppearing " + ex.Message.ToString () + ex.StackTrace); }
		}

		public async void GetUserProfile () {
			try {

				vm.lblUserName = PlayerName;
				vm.lblUserId = PlayerID;

			} catch (Exception) { }
		}

		void Handle_EmojiItemTapped (object sender, ItemTappedEventArgs e) {
			try {
				dynamic emoji = e.Item;
				// The command array holds the tag "EMOJI", objEmoji as a string, the tapped item's
				// Key and the marker "ISOWNEMOJI".
				PopupCommand?.Invoke (new string [] { "EMOJI", Convert.ToString (objEmoji), Convert.ToString (emoji.Key), "ISOWNEMOJI" });
				PopupClose?.Invoke ();
				// The stack count check avoids popping when no popup is on the stack.
				if (PopupNavigation.Instance.PopupStack.Count > 0) {
					PopupNavigation.Instance.PopAsync (true);
				}
			} catch (Exception ex) { ModCommon.TraceLog ("Error  ShowOwnEmojiPopup Handle_EmojiItemTapped " + ex.Message.ToString () + ex.StackTrace); }
		}
		void OnProfileClick (object sender, EventArgs args) {
			try {
				// While the avatar popup's flag is true, further taps do not push the same
				// instance a second time.
				if (!ObjSetPlayerAvatarPopup.IsPageOpen) {
					ObjSetPlayerAvatarPopup.IsPageOpen = true;
					PopupNavigation.Instance.PushAsync (ObjSetPlayerAvatarPopup, true);
				}
			} catch (Exception) { }
		}
		void OnBtnClosePopup (object sender, EventArgs args) {
			try {
				PopupClose?.Invoke ();
				if (PopupNavigation.Instance.PopupStack.Count > 0) {
					PopupNavigation.Instance.PopAsync (true);
				}
			} catch (Exception ex) { ModCommon.TraceLog ("Error  ShowOwnEmojiPopup OnBtnClosePopup " + ex.Message.ToString () + ex.StackTrace); }
		}
		protected override void OnDisappearing () {
			base.OnDisappearing ();
			IsPageOpen = false;
		}
		/// <summary>
		/// Returning false leaves the back button to its default handling.
		/// </summary>
		protected override bool OnBackButtonPressed () { return false; }
		#region IDISPOSE
		~ShowOwnProfileData () { Dispose (); }
		private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle (IntPtr.Zero, false);
		private bool disposed = false;
		public void Dispose () {
			Dispose (true);
			GC.SuppressFinalize (this);
		}
		protected virtual void Dispose (bool disposing) {
			// This guard makes any later Dispose call do nothing.
			if (disposed) return;
			if (disposing) { handle.Dispose (); }
			disposed = true;
		}
		#endregion
	}
}
