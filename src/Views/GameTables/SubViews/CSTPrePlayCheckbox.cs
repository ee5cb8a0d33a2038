/*
 * Builds a tappable pre-play action button from two stacked images and a centred label, all placed
 * in the one cell of a single-row, single-column grid. Selection is shown by swapping the two
 * images' opacities whenever IsSelected changes, and the label follows ButtonText through bindings
 * against the control itself. Setting ButtonValue rewrites ButtonType and ButtonText into a call
 * form with the amount in brackets, and any change to ActionRadioButtons clears the selection. A
 * tap only raises OnRadioCheckedChanged with an action name and ButtonValue; it does not change
 * IsSelected.
 */
using System;
using System.Runtime.InteropServices;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
	public class CSTPrePlayCheckbox : Grid , IDisposable
	{
		TapGestureRecognizer OnCheckBoxClickRecognizer = new TapGestureRecognizer();

		/// <summary>
		/// Shows ImageSource1 and is made opaque when IsSelected is true.
		/// </summary>
		Image chkImage2;
		/// <summary>
		/// Shows ImageSource2 and is made opaque when IsSelected is false.
		/// </summary>
		Image chkImage1;
		Label chkText;
		/// <summary>
		/// Registered under the name "ChkTextFontSize", so the label's binding path resolves to the
		/// ChkTextFontSize property below; the default is 12 scaled by App.FontScale.
		/// </summary>
		public static readonly BindableProperty ActionFontSizeProperty =
			BindableProperty.Create("ChkTextFontSize",
				typeof(double),
				typeof(CSTPrePlayCheckbox),
				12 * App.FontScale, BindingMode.TwoWay, propertyChanged: null
				);

		public double ChkTextFontSize
		{
			set { SetValue(ActionFontSizeProperty, value); }
			get { return (double)GetValue(ActionFontSizeProperty); }
		}

		/// <summary>
		/// Holds the action name that OnTapRadio reports; OnButtonValueChanged overwrites it
		/// whenever ButtonValue changes.
		/// </summary>
		public static readonly BindableProperty ButtonTypeProperty =
			BindableProperty.Create("ButtonType",
				typeof(string),
				typeof(CSTPrePlayCheckbox),
				"",
				BindingMode.TwoWay
				);
		public string ButtonType
		{
			set { SetValue(ButtonTypeProperty, value); }
			get { return (string)GetValue(ButtonTypeProperty); }
		}

		public static readonly BindableProperty ButtonTextProperty =
			BindableProperty.Create("ButtonText",
				typeof(string),
				typeof(CSTPrePlayCheckbox),
				"",
				BindingMode.TwoWay
				);
		public string ButtonText
		{
			set { SetValue(ButtonTextProperty, value); }
			get { return (string)GetValue(ButtonTextProperty); }
		}

		/// <summary>
		/// The change callback runs only when the value actually changes, so the default 0 leaves
		/// ButtonType and ButtonText at "" until a different amount is set.
		/// </summary>
		public static readonly BindableProperty ButtonValueProperty =
			BindableProperty.Create("ButtonValue",
				typeof(double),
				typeof(CSTPrePlayCheckbox),
				0.00,
				BindingMode.TwoWay,
				propertyChanged: OnButtonValueChanged
				);
		public double ButtonValue
		{
			set { SetValue(ButtonValueProperty, value); }
			get { return (double)GetValue(ButtonValueProperty); }
		}

		/// <summary>
		/// Its value is never read here; a change only serves to reset IsSelected through
		/// OnActionChanged.
		/// </summary>
		public static readonly BindableProperty ActionRadioButtonsProperty =
			BindableProperty.Create("ActionRadioButtons",
				typeof(string),
				typeof(CSTPrePlayCheckbox),
				"",
				BindingMode.TwoWay,
				propertyChanged: OnActionChanged
				);
		public string ActionRadioButtons
		{
			set { SetValue(ActionRadioButtonsProperty, value); }
			get { return (string)GetValue(ActionRadioButtonsProperty); }
		}

		/// <summary>
		/// Any change of ActionRadioButtons, whatever the new string, sets IsSelected to false,
		/// which in turn queues the image swap in OnPropertyChanged.
		/// </summary>
		static void OnActionChanged(BindableObject bindable, object oldValue, object newValue)
		{
			try
			{
				((CSTPrePlayCheckbox)bindable).IsSelected = false;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error CSTPrePlayCheckbox - OnActionChanged " + ex.Message.ToString() + ex.StackTrace);
			}
		}

		static void OnButtonValueChanged(BindableObject bindable, object oldValue, object newValue)
		{
			try
			{
				// A positive amount goes into brackets: for 50, ButtonType becomes "CALL [50]" and
				// ButtonText is the translated lblCALL text plus " [50]"; zero or a negative
				// amount gives plain "CALL".
				if (Convert.ToDouble(newValue) > 0)
				{
					((CSTPrePlayCheckbox)bindable).ButtonType = "CALL [" + newValue.ToString() + "]";
					((CSTPrePlayCheckbox)bindable).ButtonText = App.translateExtension.TranslateTextValue("lblCALL") + " [" + newValue.ToString() + "]";
				}
				else
				{
					((CSTPrePlayCheckbox)bindable).ButtonType = "CALL";
					((CSTPrePlayCheckbox)bindable).ButtonText = App.translateExtension.TranslateTextValue("lblCALL");
				}
			} catch (Exception ex)
			{
				ModCommon.TraceLog("Error CSTPrePlayCheckbox - OnButtonValueChanged " + ex.Message.ToString() + ex.StackTrace);
			}
		}

		public static BindableProperty IsSelectedProperty = BindableProperty.Create("IsSelected", typeof(bool), typeof(CSTPrePlayCheckbox), false, BindingMode.TwoWay, propertyChanged: OnPropertyChanged);
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		/// <summary>
		/// Queues the opacity swap on the main thread, so the images change some time after the
		/// IsSelected setter returns; exceptions from either the queuing or the swap are only
		/// logged.
		/// </summary>
		static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						((CSTPrePlayCheckbox)bindable).chkImage1.Opacity = !Convert.ToBoolean(newValue) ? 1 : 0;
						((CSTPrePlayCheckbox)bindable).chkImage2.Opacity = Convert.ToBoolean(newValue) == true ? 1 : 0;
					} catch (Exception ex)
					{
						ModCommon.TraceLog("Error CSTPrePlayCheckbox - OnPropertyChanged[INNER] " + ex.Message.ToString() + ex.StackTrace);
					}
				});
			} catch (Exception ex)
			{
				ModCommon.TraceLog("Error CSTPrePlayCheckbox - OnPropertyChanged " + ex.Message.ToString() + ex.StackTrace);
			}
		}

		Animation objChkImageAnimation;

		public static readonly BindableProperty ImageSourceProperty1 =
		   BindableProperty.Create("ImageSource1", typeof(string), typeof(CSTPrePlayCheckbox), "btnpreplayhover", BindingMode.TwoWay);
		public string ImageSource1
		{
			get { return (string)GetValue(ImageSourceProperty1); }
			set { SetValue(ImageSourceProperty1, value); }
		}

		public static readonly BindableProperty ImageSourceProperty2 =
		   BindableProperty.Create("ImageSource2", typeof(string), typeof(CSTPrePlayCheckbox), "btnpreplay", BindingMode.TwoWay);
		public string ImageSource2
		{
			get { return (string)GetValue(ImageSourceProperty2); }
			set { SetValue(ImageSourceProperty2, value); }
		}


		/// <summary>
		/// AddControl must run before the tap handler, because the handler and the selection
		/// callback both use the images and label it creates.
		/// </summary>
		public CSTPrePlayCheckbox()
		{


			AddControl();

			// The bindings created in AddControl have no source until this line makes the control
			// its own binding context.
			BindingContext = this;

			OnCheckBoxClickRecognizer.Tapped += (sender, e) => { OnTapRadio(); };
			GestureRecognizers.Add(OnCheckBoxClickRecognizer);

			objChkImageAnimation = new Animation(new Action<double>((v) =>
			{
				if (IsSelected)
				{
					chkImage1.Opacity = 0;
					chkImage2.Opacity = 1;
				}
				else
				{
					chkImage1.Opacity = 1;
					chkImage2.Opacity = 0;
				}
			}), 0.0, 1.0);
		}

		public void AddControl()
		{
			// A single star row and column mean every child shares cell 0,0 and they are drawn on
			// top of one another.
			RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

			ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

			chkImage2 = new Image
			{
				Aspect = Aspect.Fill,
			};
			chkImage2.SetBinding(Image.SourceProperty, "ImageSource1");
			Grid.SetRow(chkImage2, 0);
			Grid.SetColumn(chkImage2, 0);

			Children.Add(chkImage2);

			chkImage1 = new Image
			{
				Aspect = Aspect.Fill,
			};
			chkImage1.SetBinding(Image.SourceProperty, "ImageSource2");
			Grid.SetRow(chkImage1, 0);
			Grid.SetColumn(chkImage1, 0);

			// Added after chkImage2, so it is drawn above it; both start at the default opacity of
			// 1, so this unselected image is what shows before IsSelected first changes.
			Children.Add(chkImage1);

			chkText = new Label
			{
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center,
				FontSize = App.DefaultFontSize12,
				Margin = new Thickness(15, -3, 0, 0)
			};
			chkText.SetBinding(Label.FontSizeProperty, "ChkTextFontSize");
			chkText.SetBinding(Label.TextProperty, "ButtonText");
			Grid.SetRow(chkText, 0);
			Grid.SetColumn(chkText, 0);

			Children.Add(chkText);
		}


		/// <summary>
		/// Strips the amount back out of a bracketed type: ButtonType "CALL [50]" reports ("CALL",
		/// 50), while a type without "[" such as "CHECK" is reported unchanged together with
		/// ButtonValue.
		/// </summary>
		void OnTapRadio()
		{
			if (this.ButtonType.Contains("["))
			{
				this.OnRadioCheckedChanged.Invoke("CALL", this.ButtonValue); 
			}
			else
			{
				this.OnRadioCheckedChanged.Invoke(this.ButtonType, this.ButtonValue); 
			}
				
		}

		public event RadioButtonCheckedDelegate OnRadioCheckedChanged;

		/// <summary>
		/// The finalizer runs the same path as an explicit Dispose; the disposed flag makes later
		/// calls return at once.
		/// </summary>
		~CSTPrePlayCheckbox()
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
		/// Only the handle field is released, and only on the first call with disposing set to
		/// true.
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
