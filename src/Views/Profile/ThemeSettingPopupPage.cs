/*
 * Shows a popup where the user picks a game table, a face-card deck and a card back, then saves
 * the choices to app settings and broadcasts a theme change. One shared view model loads the three
 * lists, and the page binds them to three flow lists when it appears. Tapping an item highlights
 * it alone in its list and records its name on the view model. Save or reset writes the names to
 * settings and then calls SaveThemeSetting, which applies the face card and sends the
 * "ChangeTableTheme" message. The reset handlers then reload the affected lists.
 */
using System;
using Xamarin.Forms;

namespace BraroDex.Views.Profile {
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute ("Views/Profile/ThemeSettingPopupPage.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ThemeSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {
		/// <summary>
		/// Public flag that OnDisappearing resets to false; this class only ever clears it.
		/// </summary>
		public bool IsPageOpen;

		
		/// <summary>
		/// The controls below are named in the XAML file and assigned by InitializeComponent, so
		/// they stay null until the constructor has run it.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		Xamarin.Forms.Label lblThemeSettHdr;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		Xamarin.Forms.Image ImgClosePopup;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		Xamarin.Forms.Label lbltable;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		DLToolkit.Forms.Controls.FlowListView TableItemList;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		Xamarin.Forms.Label lblFacecard;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		DLToolkit.Forms.Controls.FlowListView FaceCardItemList;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		Xamarin.Forms.Label lblBackcard;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		DLToolkit.Forms.Controls.FlowListView BackCardItemList;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		Xamarin.Forms.Image ImgFooterBG;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		global::BraroDex.Views.ActionButton.SubmitImage LblBack;
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		global::BraroDex.Views.ActionButton.SubmitImage lblSaveButton;
		
		/// <summary>
		/// A single view model, created with the page, backs the bindings and every load, tap and
		/// save handler, so selections made by taps persist until a save reads them.
		/// </summary>
		BraroDex.ViewModels.Profile.ProfilePageViewModel vm = new BraroDex.ViewModels.Profile.ProfilePageViewModel();
		public ThemeSettingPopupPage () {
			// The binding context is set before the XAML is built, so bindings resolve against
			// this view model as the controls are created.
			BindingContext = vm;
			InitializeComponent ();
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			// These three async void calls are not awaited, so the loads overlap, and each list is
			// assigned whenever its own load finishes, in no fixed order.
			GetTableList();
			GetFaceCardList();
			GetBackCardList();
		}

		/// <summary>
		/// Awaits the view model's back-card load, then points the back-card list at the loaded
		/// collection; any failure is logged and the list keeps its previous source.
		/// </summary>
		public async void GetBackCardList()
		{
			try {
				
				await vm.ShowBackCardList();
				BackCardItemList.FlowItemsSource = vm.BackCardList;

			} catch (Exception ex) {
				UtilityClasses.ModCommon.TraceLog("Error SoundSettings-GetBackCardList " + ex.Message.ToString());
			}
		}

		public async void GetFaceCardList()
		{
			try {
				
				await vm.ShowFaceCardList();
				FaceCardItemList.FlowItemsSource = vm.CardList;

			} catch (Exception ex) {
				UtilityClasses.ModCommon.TraceLog("Error SoundSettings-GetFaceCardList " + ex.Message.ToString());
			}
		}

		public async void GetTableList()
		{
			try {
				
				await vm.ShowTableList();
				TableItemList.FlowItemsSource = vm.TableList;


			} catch (Exception ex) {
				UtilityClasses.ModCommon.TraceLog("Error SoundSettings-GetTableList " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Tap handler for the table list; a tap with no item is ignored, and the real work is in
		/// TableItemTapped.
		/// </summary>
		void ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try {
				if (e.Item == null)
					return;
				TableItemTapped(e.Item);
			} catch (Exception ex) {
				UtilityClasses.ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message.ToString());
			}
		}

		void FaceCardTapped(object sender, ItemTappedEventArgs e)
		{
			try {
				if (e.Item == null)
					return;
				FaceItemTapped(e.Item);
			} catch (Exception ex) {
				UtilityClasses.ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message.ToString());
			}
		}

		void BackCardTapped(object sender, ItemTappedEventArgs e)
		{
			try {
				if (e.Item == null)
					return;
				BackItemTapped(e.Item);
			} catch(Exception ex)
			{
				UtilityClasses.ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Gives single-selection highlighting: every back card's ImageOpacity2 is set to 0, then
		/// the tapped item's is set to 1.
		/// </summary>
		private void BackItemTapped(object ObjTemp)
		{
			try {
				// The cast to AllSoundType throws if the list holds any other type, and the
				// exception is caught and logged below.
				foreach (BraroDex.ViewModels.Profile.ProfilePageViewModel.AllSoundType md in vm.BackCardList)
				{
					md.ImageOpacity2 = 0;
				}
				((dynamic)ObjTemp).ImageOpacity2 = 1;
				// The dynamic call reads BackCardName at run time. An item without that property
				// throws a binder exception that the catch logs, and that exception leaves the
				// highlight already moved.
				vm.SelectedBackCard = ((dynamic)ObjTemp).BackCardName;
			} catch (Exception ex) {
				BraroDex.UtilityClasses.ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Same pattern as BackItemTapped for the face-card list, storing the item's CardName as
		/// the selected deck.
		/// </summary>
		void FaceItemTapped(object ObjTemp)
		{
			try {
				foreach (BraroDex.ViewModels.Profile.ProfilePageViewModel.AllSoundType utd in vm.CardList)
				{
					utd.ImageOpacity2 = 0;
				}
				((dynamic)ObjTemp).ImageOpacity2 = 1;
				vm.SelectedFaceCard = ((dynamic)ObjTemp).CardName;

			} catch (Exception ex) {
				BraroDex.UtilityClasses.ModCommon.TraceLog("Error Theme-FaceItemTapped " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Same pattern for the table list, storing the item's TableName as the selected table.
		/// </summary>
		void TableItemTapped(object ObjTemp)
		{
			try {
				foreach (BraroDex.ViewModels.Profile.ProfilePageViewModel.AllSoundType td in vm.TableList)
				{
					td.ImageOpacity2 = 0;
				}
				((dynamic)ObjTemp).ImageOpacity2 = 1;
				vm.SelectedTable = ((dynamic)ObjTemp).TableName;

			} catch (Exception ex) {
				BraroDex.UtilityClasses.ModCommon.TraceLog("Error Theme setting-TableItemTapped " + ex.Message.ToString());
			}

		}

		void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			ClosePopup();
		}

		/// <summary>
		/// Save handler. SaveThemeSetting catches and logs its own failures, so the toast and the
		/// close still happen when saving fails.
		/// </summary>
		void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			try {

				SaveThemeSetting();
				UtilityClasses.CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTheameSave"));

				ClosePopup();


			} catch (Exception ex) {
				BraroDex.UtilityClasses.ModCommon.TraceLog("Error Theme-Handle_TouchCompleted " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Writes the three view-model selections into the shared settings, then calls SetFaceCard
		/// and sends the change message.
		/// </summary>
		public void SaveThemeSetting()
		{
			try {
				//Table
				UtilityClasses.SettingsImplementationChanges.TABLENAME = vm.SelectedTable;
				//FaceCard
				UtilityClasses.SettingsImplementationChanges.CARDDECK = vm.SelectedFaceCard;
				//BackCard
				UtilityClasses.SettingsImplementationChanges.BACKCARDNAME = vm.SelectedBackCard;

				UtilityClasses.ModCommon.SetFaceCard();

				// Broadcasts "ChangeTableTheme" with the App as sender so subscribers elsewhere
				// can apply the new theme.
				MessagingCenter.Send<BraroDex.App>((BraroDex.App)App.Current, "ChangeTableTheme");

			} catch (Exception ex) {
				BraroDex.UtilityClasses.ModCommon.TraceLog("Error Theme-SaveThemeSetting " + ex.Message.ToString());
			}
		}

		void OnBtnClosePopup(object sender, EventArgs args)
		{
			ClosePopup();
		}

		/// <summary>
		/// Pops the top popup only when the popup stack is not empty. The pop is not awaited, so
		/// the method returns before the popup has closed.
		/// </summary>
		public void ClosePopup()
		{
			try {
				if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
				{
					Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
				}
			} catch(Exception ex){
				BraroDex.UtilityClasses.ModCommon.TraceLog("Error Theme-ClosePopup " + ex.Message.ToString());
			}

		}

		/// <summary>
		/// Resets only the table. The chained assignment stores "GameTable1" in both the setting
		/// and the view model before SaveThemeSetting reads the view model, and then the list is
		/// reloaded and rebound.
		/// </summary>
		public async void OnTableResetClick(object sender, System.EventArgs args)
		{
			try {
				vm.SelectedTable = UtilityClasses.SettingsImplementationChanges.TABLENAME = "GameTable1";
				SaveThemeSetting();
				await vm.ShowTableList();
				TableItemList.FlowItemsSource = vm.TableList;
				UtilityClasses.CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTableSettingReset"));
			} catch(Exception ex){
				BraroDex.UtilityClasses.ModCommon.TraceLog("Error Theme-OnTableResetClick " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Face-card counterpart of OnTableResetClick, using the default "facecards1".
		/// </summary>
		public async void OnFaceCardResetClick(object sender, System.EventArgs args)
		{
			try {
				vm.SelectedFaceCard = UtilityClasses.SettingsImplementationChanges.CARDDECK = "facecards1";
				SaveThemeSetting();
				await vm.ShowFaceCardList();
				FaceCardItemList.FlowItemsSource = vm.CardList;
				UtilityClasses.CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgFaceSettingReset"));


			} catch(Exception ex){
				BraroDex.UtilityClasses.ModCommon.TraceLog("Error Theme-OnFaceCardResetClick " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Back-card counterpart of OnTableResetClick, using the default "backcard3".
		/// </summary>
		public async void OnBackCardResetClick(object sender, System.EventArgs args)
		{
			try {
				vm.SelectedBackCard = UtilityClasses.SettingsImplementationChanges.BACKCARDNAME = "backcard3";
				SaveThemeSetting();
				await vm.ShowBackCardList();
				BackCardItemList.FlowItemsSource = vm.BackCardList;
				UtilityClasses.CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgBackCardSettingReset"));
			} catch(Exception ex){
				BraroDex.UtilityClasses.ModCommon.TraceLog("Error Theme-OnBackCardResetClick " + ex.Message.ToString());
			}
		}

		public void OnResetTapClick(object sender, System.EventArgs args)
		{
			OnResetClick();
		}

		/// <summary>
		/// Resets all three choices at once, then reloads the lists one after another in back, face
		/// and table order, awaiting each load before its list is rebound.
		/// </summary>
		public async void OnResetClick()
		{
			try {
				vm.SelectedTable = UtilityClasses.SettingsImplementationChanges.TABLENAME = "GameTable1";
				vm.SelectedFaceCard = UtilityClasses.SettingsImplementationChanges.CARDDECK = "facecards1";
				vm.SelectedBackCard = UtilityClasses.SettingsImplementationChanges.BACKCARDNAME = "backcard3";

				// Saving happens before the reloads, so the broadcast goes out even if a later
				// reload throws.
				SaveThemeSetting();
				await vm.ShowBackCardList();
				BackCardItemList.FlowItemsSource = vm.BackCardList;
				await vm.ShowFaceCardList();
				FaceCardItemList.FlowItemsSource = vm.CardList;
				await vm.ShowTableList();
				TableItemList.FlowItemsSource = vm.TableList;
				UtilityClasses.CustomToast.ShortMessage(App.translateExtension.TranslateTextValue("TMsgTheameSettingReset"));

			} catch(Exception ex)
			{
				UtilityClasses.ModCommon.TraceLog("Error theme-OnResetClick " + ex.Message.ToString());
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			IsPageOpen = false;
		}

		/// <summary>
		/// Returning false leaves the hardware back press to the default handling instead of
		/// consuming it here.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return false;
		}
	}
}
