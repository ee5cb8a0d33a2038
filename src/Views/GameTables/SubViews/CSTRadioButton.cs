/*
 * Draws a radio-style toggle as two overlapping 25-unit images in a narrow left column, with a
 * text label in the wider right column. IsChecked decides which image is visible by swapping their
 * opacities, and each tap flips IsChecked and then raises OnCheckedChanged with CheckID and the
 * new state. The control binds to itself, so CheckText feeds the label directly. It keeps no link
 * to other buttons, so any one-of-many behaviour has to come from whoever handles the event.
 */
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
	public class CSTRadioButton : Grid, IDisposable
	{
		TapGestureRecognizer OnRadioBoxCheckRecognizer = new TapGestureRecognizer();

		Image Checked;
		Image UnChecked;
		Label ChkLable;

		/// <summary>
		/// The default false matches the starting opacities set in AddControl, which matters
		/// because the change callback does not run for the default value.
		/// </summary>
		public static readonly BindableProperty IsCheckedProperty =
			BindableProperty.Create("IsChecked",
				typeof(bool),
				typeof(CSTRadioButton),
				false, BindingMode.TwoWay, propertyChanged: OnPropertyChanged
				);

		public bool IsChecked
		{
			set { SetValue(IsCheckedProperty, value); }
			get { return (bool)GetValue(IsCheckedProperty); }
		}

		/// <summary>
		/// Runs synchronously on whatever thread sets IsChecked and touches the images directly, so
		/// both images must exist before the value first changes.
		/// </summary>
		static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (Convert.ToBoolean(newValue))
			{
				((CSTRadioButton)bindable).UnChecked.Opacity = 0;
				((CSTRadioButton)bindable).Checked.Opacity = 1;
			}
			else
			{
				((CSTRadioButton)bindable).UnChecked.Opacity = 1;
				((CSTRadioButton)bindable).Checked.Opacity = 0;
			}
		}

		public static readonly BindableProperty CheckTextProperty =
			BindableProperty.Create("CheckText",
				typeof(string),
				typeof(CSTRadioButton),
				"",
				BindingMode.TwoWay
				);

		public string CheckText
		{
			set { SetValue(CheckTextProperty, value); }
			get { return (string)GetValue(CheckTextProperty); }
		}

		public static readonly BindableProperty CheckIDProperty =
			BindableProperty.Create("CheckID",
				typeof(string),
				typeof(CSTRadioButton),
				"",
				BindingMode.TwoWay
				);

		/// <summary>
		/// Identifier passed back through OnCheckedChanged so a shared handler can tell buttons
		/// apart.
		/// </summary>
		public string CheckID
		{
			set { SetValue(CheckIDProperty, value); }
			get { return (string)GetValue(CheckIDProperty); }
		}

		public static readonly BindableProperty CheckTextColorProperty =
			BindableProperty.Create("CheckTextColor",
				typeof(string),
				typeof(CSTRadioButton),
				"#f5f5f5",
				BindingMode.TwoWay
				);

		public string CheckTextColor
		{
			set { SetValue(CheckTextColorProperty, value); }
			get { return (string)GetValue(CheckTextColorProperty); }
		}







		/// <summary>
		/// Unlike the pre-play checkbox, the binding context is set before AddControl; the label
		/// binding resolves as soon as it is created.
		/// </summary>
		public CSTRadioButton()
		{
			BindingContext = this;
			AddControl();

			RowSpacing = 0;
			ColumnSpacing = 0;
			Padding = 0;

			OnRadioBoxCheckRecognizer.Tapped += (sender, e) => { OnCheboxCheck(); };
			GestureRecognizers.Add(OnRadioBoxCheckRecognizer);
		}


		public void AddControl()
		{
			RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

			// Star widths 20 and 80 split the width one fifth to the images and four fifths to the
			// label.
			ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
			ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });

			// Starts transparent so that only UnChecked is visible, in line with IsChecked
			// defaulting to false.
			Checked = new Image
			{
				Source = "RadioBtn2.png",
				Opacity = 0,
				HeightRequest = 25,
				WidthRequest = 25,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(Checked, 0);
			Grid.SetColumn(Checked, 0);

			this.Children.Add(Checked);

			UnChecked = new Image
			{
				Source = "RadioBtn1.png",
				Opacity = 1,
				HeightRequest = 25,
				WidthRequest = 25,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(UnChecked, 0);
			Grid.SetColumn(UnChecked, 0);

			this.Children.Add(UnChecked);

			ChkLable = new Label
			{
				TextColor = Color.WhiteSmoke,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center,
				FontSize = App.DefaultFontSize14,
				Margin = new Thickness(5, 0, -5, 0)
			};
			ChkLable.SetBinding(Label.TextProperty, "CheckText");
			Grid.SetRow(ChkLable, 0);
			Grid.SetColumn(ChkLable, 1);

			this.Children.Add(ChkLable);


		}

		public event Action<string, bool> OnCheckedChanged;




		/// <summary>
		/// The toggle happens first, so the event receives the new state: tapping a checked button
		/// sends (CheckID, false), and any subscriber sees IsChecked already updated; with no
		/// subscribers the tap still flips the state.
		/// </summary>
		void OnCheboxCheck()
		{
			this.IsChecked = !this.IsChecked;
			this.OnCheckedChanged?.Invoke(this.CheckID, this.IsChecked);
		}

		~CSTRadioButton()
		{
			this.Dispose();
		}
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
		/// <summary>
		/// Same single-release guard as the pre-play checkbox: the handle is disposed once, only
		/// when disposing is true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (this.disposed)
			{
				return;
			}

			if (disposing)
			{
				handle.Dispose();
			}

			this.disposed = true;
		}

		private bool disposed = false;
	}
}
