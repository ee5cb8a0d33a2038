/*
 * A confirmation popup: on confirm it logs the user out, drops message subscriptions, closes the
 * socket connection and then asks a platform service to close the application. Cancel and close
 * both pop the top popup. The confirm control stays disabled while this sequence runs.
 */
using BraroDex.LanguageHelpers;
using BraroDex.UtilityClasses;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConfirmLanguageSetting : Rg.Plugins.Popup.Pages.PopupPage
	{
		public ConfirmLanguageSetting()
		{
			// The page is its own binding context, so XAML bindings resolve against this page's
			// members.
			base.BindingContext = this;
			this.InitializeComponent();
		}

		private async void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			try
			{
				// Disabling before the await stops a second tap from starting another logout.
				this.DisableButton(true);
				try
				{
					await App.objMainUserViewModel.SendLogout();
					ModCommon.UnsubscribeMessage();
					App.objMainUserViewModel.CloseSocketConnection();
				}
				catch (Exception ex)
				{
					ModCommon.TraceLog(string.Format("ERROR ConfirmLanguageSetting OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
				}
				Device.BeginInvokeOnMainThread(delegate()
				{
					// If no implementation is registered, nothing closes and the button is
					// re-enabled.
					Models.ICloseApplication closeApplication = DependencyService.Get<Models.ICloseApplication>(DependencyFetchTarget.GlobalInstance);
					if (closeApplication != null)
					{
						closeApplication.closeApplication();
					}
				});
				this.DisableButton(false);
			}
			catch (Exception)
			{
			}
		}

		private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			// Pops only when a popup exists; PopAsync is not awaited.
			if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
			{
				Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
			}
		}

		private void OnBtnClosePopup(object sender, EventArgs args)
		{
			if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
			{
				Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
			}
		}

		public void DisableButton(bool IsDisable)
		{
			if (IsDisable)
			{
				this.ImgYes.IsEnabled = false;
				return;
			}
			this.ImgYes.IsEnabled = true;
		}

		protected override bool OnBackButtonPressed()
		{
			return false;
		}
	}
}
