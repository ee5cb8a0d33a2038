/*
 * Provides a tap-toggled checkbox built from a grid. Two stacked images in a fixed-width first
 * column show the checked or unchecked state by swapping their opacity, and a label in the second
 * column shows the text. A tap flips IsChecked, and the property-changed callback then swaps the
 * images and raises BoardcastCheckedBtnUpdate. The tap handler raises OnCheckedChanged afterwards.
 * Setting IsChecked from code raises only the broadcast event. Sizes come from App's pixel-to-unit
 * helpers, and exceptions in construction and the callback are logged through ModCommon.TraceLog
 * rather than rethrown.
 */
using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
namespace BraroDex.Views.GameTables.SubViews
{
    public class CSTCheckBox : Grid, IDisposable
    {
        /// <summary>
        /// Xamarin.Forms calls OnPropertyChanged only when the stored value actually changes.
        /// Assigning the current value again therefore raises no broadcast.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
           BindableProperty.Create("IsChecked", typeof(bool), typeof(CSTCheckBox), false, BindingMode.TwoWay,
               propertyChanged: OnPropertyChanged);
        /// <summary>
        /// The default file names are strings, which Xamarin's ImageSource converter turns into
        /// images through the bindings made in AddControl.
        /// </summary>
        public static readonly BindableProperty ChackedImageSourceProperty =
          BindableProperty.Create("ChackedImageSource", typeof(string), typeof(CSTCheckBox), "Check2.png", BindingMode.TwoWay);
        public static readonly BindableProperty UnCheckedImageSourceProperty =
         BindableProperty.Create("UnCheckedImageSource", typeof(string), typeof(CSTCheckBox), "Check1.png", BindingMode.TwoWay);
        public static readonly BindableProperty CheckTextProperty =
         BindableProperty.Create("CheckText", typeof(string), typeof(CSTCheckBox), "", BindingMode.TwoWay);
        /// <summary>
        /// The colour is kept as a hex string and converted to a Color by the binding on the
        /// label's TextColor. That binding replaces the White set in AddControl.
        /// </summary>
        public static readonly BindableProperty CheckTextColorProperty =
        BindableProperty.Create("CheckTextColor", typeof(string), typeof(CSTCheckBox), "#f5f5f5", BindingMode.TwoWay);
        public static readonly BindableProperty CheckIDProperty =
        BindableProperty.Create("CheckID", typeof(string), typeof(CSTCheckBox), "", BindingMode.TwoWay);
        /// <summary>
        /// This assigns the image source directly instead of going through the string binding. The
        /// null check skips the assignment if the image hasn't been created yet.
        /// </summary>
        public static readonly BindableProperty CircleImageSourceProperty =
        BindableProperty.Create("CircleImageSource", typeof(ImageSource), typeof(CSTCheckBox), null, BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => { if (((CSTCheckBox)bindable).UnChecked != null) ((CSTCheckBox)bindable).UnChecked.Source = (ImageSource)newValue; });
        public static readonly BindableProperty FilledImageSourceProperty =
        BindableProperty.Create("FilledImageSource", typeof(ImageSource), typeof(CSTCheckBox), null, BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => { if (((CSTCheckBox)bindable).Checked != null) ((CSTCheckBox)bindable).Checked.Source = (ImageSource)newValue; });
        Image Checked;
        Image UnChecked;
        Label ChkLable;
        private bool disposed;
        /// <summary>
        /// Raised only after a tap, once IsChecked already holds the new value, with CheckID and
        /// that value.
        /// </summary>
        public event Action<string, bool> OnCheckedChanged;
        /// <summary>
        /// The payload is two strings: the state as bool.ToString() gives it ("True" or "False"),
        /// and then CheckID.
        /// </summary>
        public event EventHandler<string[]> BoardcastCheckedBtnUpdate;
        private TapGestureRecognizer OnCheckboxCheckRecognizer = new TapGestureRecognizer();
        private System.Runtime.InteropServices.SafeHandle handle =
            new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public CSTCheckBox()
        {
            try
            {
                this.BindingContext = this;
                AddControl();
                this.RowSpacing = 0;
                this.ColumnSpacing = 0;
                this.Padding = 0;
                this.HorizontalOptions = LayoutOptions.StartAndExpand;
                this.VerticalOptions = LayoutOptions.CenterAndExpand;
                // The control requests a 70-pixel height and a 350-pixel width, converted to
                // device units by App.
                this.HeightRequest = App.ConvertHeightPixelsToDp(70);
                this.WidthRequest = App.ConvertWidthPixelsToDp(350);
                // The recognizer is attached to the whole grid, so a tap on the image or on the
                // label toggles the box.
                OnCheckboxCheckRecognizer.Tapped += ((sender, e) =>
                {
                    OnCheboxCheck();
                });
                this.GestureRecognizers.Add(OnCheckboxCheckRecognizer);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCheckBox " + ex.Message.ToString());
            }
        }
        public void AddControl()
        {
            try
            {
                //Rows
                this.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
                // The first column is a fixed 65 pixels, converted to device units, for the
                // images. The second column takes the remaining width for the label.
                this.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(65), GridUnitType.Absolute) });
                this.ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

                // Checked starts fully transparent and UnChecked starts opaque, matching the
                // default IsChecked of false. The callback never fires for that default value, so
                // these starting opacities are what keep the two in step.
                Checked = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Opacity = 0, WidthRequest = App.ConvertHeightPixelsToDp(50), HeightRequest = App.ConvertWidthPixelsToDp(50) };
                Checked.SetBinding(Image.SourceProperty, new Binding("ChackedImageSource"));
                Grid.SetRow(Checked, 0);
                Grid.SetColumn(Checked, 0);
                Children.Add(Checked);
                // UnChecked is added after Checked in the same cell, so it is drawn on top. Both
                // stay in the layout, and only their opacity changes.
                UnChecked = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Opacity = 1, WidthRequest = App.ConvertHeightPixelsToDp(50), HeightRequest = App.ConvertWidthPixelsToDp(50) };
                UnChecked.SetBinding(Image.SourceProperty, new Binding("UnCheckedImageSource"));
                Grid.SetRow(UnChecked, 0);
                Grid.SetColumn(UnChecked, 0);
                Children.Add(UnChecked);
                ChkLable = new Label { TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start, FontSize = App.DefaultFontSize12 };
                ChkLable.SetBinding(Label.TextProperty, new Binding("CheckText"));
                ChkLable.SetBinding(Label.TextColorProperty, new Binding("CheckTextColor"));
                Grid.SetRow(ChkLable, 0);
                Grid.SetColumn(ChkLable, 1);
                Children.Add(ChkLable);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCheckBox AddControl" + ex.Message.ToString());
            }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        public string ChackedImageSource
        {
            get { return (string)GetValue(ChackedImageSourceProperty); }
            set { SetValue(ChackedImageSourceProperty, value); }
        }
        public string UnCheckedImageSource
        {
            get { return (string)GetValue(UnCheckedImageSourceProperty); }
            set { SetValue(UnCheckedImageSourceProperty, value); }
        }
        static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                // newValue arrives boxed as an object, so it is converted back to a bool before
                // choosing which image to show.
                bool IsChecked = Convert.ToBoolean(newValue);
                var CSTBase = bindable as CSTCheckBox;
                if (IsChecked)
                {
                    CSTBase.UnChecked.Opacity = 0;
                    CSTBase.Checked.Opacity = 1;
                }
                else
                {
                    CSTBase.UnChecked.Opacity = 1;
                    CSTBase.Checked.Opacity = 0;
                }
                // Raised after the images are swapped. For example, checking the box with CheckID
                // "7" raises it with ["True", "7"] and the checkbox as sender.
                CSTBase.BoardcastCheckedBtnUpdate?.Invoke(CSTBase, new string[] { IsChecked.ToString(), CSTBase.CheckID });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCheckBox OnPropertyChanged" + ex.Message.ToString());
            }
        }
        public string CheckText
        {
            get { return (string)GetValue(CheckTextProperty); }
            set { SetValue(CheckTextProperty, value); }
        }
        public string CheckTextColor
        {
            get { return (string)GetValue(CheckTextColorProperty); }
            set { SetValue(CheckTextColorProperty, value); }
        }
        public string CheckID
        {
            get { return (string)GetValue(CheckIDProperty); }
            set { SetValue(CheckIDProperty, value); }
        }
        void OnCheboxCheck()
        {
            // Toggling through the property runs OnPropertyChanged first. From unchecked, a tap
            // sets true, swaps the images, broadcasts ["True", CheckID], and then calls
            // OnCheckedChanged(CheckID, true).
            this.IsChecked = !this.IsChecked;
            OnCheckedChanged?.Invoke(CheckID, IsChecked);
        }
        #region Dispose
        public void Dispose()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
