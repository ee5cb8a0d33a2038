/*
 * Drives the registration screen: a LoginViewModel is the binding context, and every handler reads
 * or updates its state. A country picker is filled from the view model's list, and the chosen
 * entry is written back to it. A register tap first validates the email, then awaits a Yes/No
 * confirmation popup, and runs the view model's RegisterUser command only on Yes. The view model
 * calls back through RegisterSuccess, which clears the stored credentials and closes this modal,
 * and through ShowHideRegistrationLoader, which toggles the spinner.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.Views.CommanPages;
using BraroDex.Views.Lobby;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.LOGIN
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegisterPage : ContentPage
	{
		/// <summary>
		/// Shared by bindings and handlers; the page subscribes to its RegisterSuccess and
		/// ShowHideRegistrationLoader events in the constructor.
		/// </summary>
		private LoginViewModel vm = new LoginViewModel();
		/// <summary>
		/// Replaced with a fresh panel on every confirmation, so handlers from an earlier prompt
		/// stay on the old instance.
		/// </summary>
		private AcceptRejectPanel ObjAcceptRejectPanel = new AcceptRejectPanel();

		public RegisterPage()
		{
			try
			{
				vm.isEnableMobileNo = true;
				vm.IsMobileVerify = false;
				vm.IsEmailVerify = false;
				vm.IsAcceptPrivacyPolicy = false;
				// BindingContext is set before InitializeComponent so the bindings the XAML
				// creates resolve against vm and its preset flags from the start.
				BindingContext = vm;
				InitializeComponent();
				vm.RegisterSuccess += () =>
				{
					OnRegisterSuccess();
				};
				vm.ShowHideRegistrationLoader += (LoaderName, IsShow) =>
				{
					ShowPageLoders(LoaderName, IsShow);
				};
				ObjAcceptRejectPanel.MessageText = "";
				// Not awaited, so the constructor returns before the countries arrive;
				// LoadCountryList catches and logs its own errors.
				LoadCountryList();
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Register-RegisterPage " + ex.Message.ToString());
			}
		}

		private async void LoadCountryList()
		{
			try
			{
				await vm.GetCountryList();
				CountryPicker.Items.Clear();
				// Items are added in RegCountryList order, so a picker index maps straight to the
				// same list entry in OnCountrySelected.
				foreach (var country in vm.RegCountryList)
				{
					CountryPicker.Items.Add(country.DisplayString);
				}
				// FindIndex gives -1 when no entry is flagged IsSelected, which leaves the picker
				// with no selection.
				CountryPicker.SelectedIndex = vm.RegCountryList.FindIndex(country => country.IsSelected);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Register-LoadCountryList " + ex.Message.ToString());
			}
		}

		private void OnCountrySelected(object sender, EventArgs e)
		{
			try
			{
				// Skips -1 (no selection), which can occur after the list is cleared and refilled
				// or when no default country exists.
				if (CountryPicker.SelectedIndex >= 0)
				{
					vm.RegSelCountryID = vm.RegCountryList[CountryPicker.SelectedIndex].Value;
					vm.RegSelCountryName = vm.RegCountryList[CountryPicker.SelectedIndex].DisplayString;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Register-OnCountrySelected " + ex.Message.ToString());
			}
		}

		private async void OnRegisterUserClick(object sender, EventArgs e)
		{
			// The confirmation popup, and so registration, only proceeds for an email that passes
			// CheckEmailValidationReg.
			if (vm.CheckEmailValidationReg(vm.RegUserEmailId))
			{
				await ShowAcceptRejectPanel();
			}
		}

		private void ReferID_Unfocused(object sender, FocusEventArgs e)
		{
			vm.OnVerifyReferId();
		}

		private void ShowToastMessage(string msg)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				CustomToast.ShortMessage(msg);
			});
		}

		private void OnBtnClose(object sender, EventArgs args)
		{
			try
			{
				Navigation.PopModalAsync();
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error RegisterPage-OnBtnClose " + ex.Message.ToString());
			}
		}

		public void OnAcceptBtnClick(object sender, EventArgs args)
		{
			try
			{
				// Two stacked buttons act as a checkbox, and AcceptBtn1's opacity is the state: 0
				// means unticked, so a tap shows it and sets acceptance true; a second tap
				// reverses both.
				if (AcceptBtn1.Opacity == 0d)
				{
					AcceptBtn1.Opacity = 1d;
					AcceptBtn.Opacity = 0d;
					vm.IsAcceptPrivacyPolicy = true;
				}
				else
				{
					AcceptBtn.Opacity = 1d;
					AcceptBtn1.Opacity = 0d;
					vm.IsAcceptPrivacyPolicy = false;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error RegisterPage-OnAcceptBtnClick " + ex.Message.ToString());
			}
		}

		public void OnAcceptLableClick(object sender, EventArgs args)
		{
			try
			{
				ProfileWebView webView = new ProfileWebView("TermsOfServices");
				PopupNavigation.Instance.PushAsync(webView, true);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Register-OnAcceptLableClick " + ex.Message.ToString());
			}
		}

		public void OnRegisterSuccess()
		{
			try
			{
				// Blanks the app-wide email and password before closing the page without
				// animation.
				App.objMainUserViewModel.UserEmail = "";
				App.objMainUserViewModel.Password = "";
				Navigation.PopModalAsync(false);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Register-OnRegisterSuccess " + ex.Message.ToString());
			}
		}

		public async void ShowPageLoders(string LoderName, bool IsShow)
		{
			try
			{
				// Only the "REGISTERCLICK" loader is handled; any other name is ignored.
				if (LoderName == "REGISTERCLICK")
				{
					if (IsShow)
					{
						LoderRegisterParent.IsVisible = true;
						PageRegisterLoder.IsRunning = true;
						// Shows a brief press effect, shrinking to 95% and back at 100 ms per
						// step; the return keeps the hide branch from running.
						await Btn_RegisterUser.ScaleTo(0.95, 100u, null);
						await Btn_RegisterUser.ScaleTo(1d, 100u, null);
						return;
					}
					LoderRegisterParent.IsVisible = false;
					PageRegisterLoder.IsRunning = false;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Register-ShowPageLoders " + ex.Message.ToString());
			}
		}

		private async Task ShowAcceptRejectPanel()
		{
			try
			{
				ObjAcceptRejectPanel.MessageText = "Your email is " + vm.RegUserEmailId + " ? Please confirm if it is correct.";
				ObjAcceptRejectPanel = null;
				ObjAcceptRejectPanel = new AcceptRejectPanel()
				{
					MessageText = "Your email is \n" + vm.RegUserEmailId + " ? \nPlease confirm if it is correct."
				};
				// Turns the popup's button events into an awaitable true/false; the IsCompleted
				// checks stop a second tap from calling SetResult on a finished task, which would
				// throw.
				TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
				ObjAcceptRejectPanel.BtnYesClicked += (sender, args) =>
				{
					if (!tcs.Task.IsCompleted)
					{
						tcs.SetResult(true);
					}
				};
				ObjAcceptRejectPanel.BtnNoClicked += (sender, args) =>
				{
					if (!tcs.Task.IsCompleted)
					{
						tcs.SetResult(false);
					}
				};
				await PopupNavigation.Instance.PushAsync(ObjAcceptRejectPanel, true);
				if (await tcs.Task)
				{
					vm.RegisterUser.Execute(null);
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error ShowAcceptRejectPanel " + ex.Message.ToString());
			}
		}

		private void OnTapPass(object sender, EventArgs args)
		{
			try
			{
				// EyeOn shown means the text is masked; each tap swaps which icon is visible and
				// flips IsPassword to match.
				if (EyeOn.Opacity == 0d)
				{
					EyeOn.Opacity = 1d;
					EyeOff.Opacity = 0d;
					txt_Password.IsPassword = true;
				}
				else
				{
					EyeOn.Opacity = 0d;
					EyeOff.Opacity = 1d;
					txt_Password.IsPassword = false;
				}
				if (vm.RegPassword != null)
				{
					// Moves the cursor to the end of the entered text after toggling masking.
					txt_Password.CursorPosition = vm.RegPassword.Length + 1;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Register-OnTapPass " + ex.Message.ToString());
			}
		}

		private void Login_Tapped(object sender, EventArgs e)
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						// Pushes a LoginPage unless one is already the top modal, so repeated taps
						// don't stack copies; an empty modal stack always pushes.
						if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(LoginPage))
						{
							Navigation.PushModalAsync(new LoginPage(new MainTabPage()));
						}
					}
					catch (Exception ex)
					{
						ModCommon.TraceLog("Error Register-ForgetPassword_Tapped[INNER] " + ex.Message.ToString());
					}
				});
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Register-ForgetPassword_Tapped " + ex.Message.ToString());
			}
		}

		private void ForgetPassword_Tapped(object sender, EventArgs e)
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						// Same duplicate guard, this time for NewForgotPassword.
						if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(NewForgotPassword))
						{
							Navigation.PushModalAsync(new NewForgotPassword());
						}
					}
					catch (Exception ex)
					{
						ModCommon.TraceLog("Error Login-ForgetPassword_Tapped[INNER] " + ex.Message.ToString());
					}
				});
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Login-ForgetPassword_Tapped " + ex.Message.ToString());
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Removes the "OtpReceived" subscription from the current App whenever the page leaves
			// the screen.
			MessagingCenter.Unsubscribe<App, string>((App)Application.Current, "OtpReceived");
		}
	}
}
