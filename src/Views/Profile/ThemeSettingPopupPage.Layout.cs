#pragma warning disable 1591

namespace BraroDex.Views.Profile {
	public partial class ThemeSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {
		
		#pragma warning disable 0414
		/// <summary>
		/// A runtime XAML source, when one is available, replaces the tree built below.
		/// </summary>
		private void InitializeComponent() {
			if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery{AssemblyName = typeof(global::BraroDex.Views.Profile.ThemeSettingPopupPage).Assembly.GetName(), ResourcePath = "Views/Profile/ThemeSettingPopupPage.xaml", Instance = this})) {
				__InitComponentRuntime();
				return;
			}
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null &&
			    global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(GetType()) != null) {
				__InitComponentRuntime();
				return;
			}
					{
						var __section = new global::Rg.Plugins.Popup.Animations.ScaleAnimation();
						__section.PositionIn = global::Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center;
						__section.PositionOut = global::Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center;
						__section.ScaleIn = 1d;
						__section.ScaleOut = 1d;
						__section.DurationIn = (uint)new global::Rg.Plugins.Popup.Converters.TypeConverters.UintTypeConverter().ConvertFromInvariantString("200");
						__section.DurationOut = (uint)new global::Rg.Plugins.Popup.Converters.TypeConverters.UintTypeConverter().ConvertFromInvariantString("200");
						__section.EasingIn = (global::Xamarin.Forms.Easing)new global::Rg.Plugins.Popup.Converters.TypeConverters.EasingTypeConverter().ConvertFromInvariantString("SinOut");
						__section.EasingOut = (global::Xamarin.Forms.Easing)new global::Rg.Plugins.Popup.Converters.TypeConverters.EasingTypeConverter().ConvertFromInvariantString("SinIn");
						__section.HasBackgroundAnimation = true;
						this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.AnimationProperty, __section);
					}
					var __rootnamescope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
					global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, __rootnamescope);
					var MainScroll = new global::Xamarin.Forms.ScrollView();
					var MainRelative = new global::Xamarin.Forms.RelativeLayout();
					var MainLayout = new global::Xamarin.Forms.Grid {RowSpacing = 0, ColumnSpacing = 0};
					{
						global::Xamarin.Forms.RelativeLayout.SetHeightConstraint(MainLayout, global::Xamarin.Forms.Constraint.RelativeToParent(parent => parent.Height));
						global::Xamarin.Forms.RelativeLayout.SetWidthConstraint(MainLayout, global::Xamarin.Forms.Constraint.RelativeToParent(parent => parent.Width));
						MainLayout.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("3*") });
						MainLayout.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("94*") });
						MainLayout.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("3*") });
						MainLayout.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("8*") });
						MainLayout.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("84*") });
						MainLayout.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("8*") });
					}
					var MainGrid = new global::Xamarin.Forms.Grid();
					global::Xamarin.Forms.Grid.SetRow(MainGrid, 1);
					global::Xamarin.Forms.Grid.SetColumn(MainGrid, 1);
					{
						MainGrid.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("5*") });
						MainGrid.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("45*") });
						MainGrid.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("45*") });
						MainGrid.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("5*") });
						MainGrid.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("125") });
						MainGrid.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("100*") });
						MainGrid.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("125") });
					}
					var ImgHeader = new global::Xamarin.Forms.Image();
					global::Xamarin.Forms.Grid.SetRow(ImgHeader, 0);
					global::Xamarin.Forms.Grid.SetRowSpan(ImgHeader, 3);
					global::Xamarin.Forms.Grid.SetColumn(ImgHeader, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(ImgHeader, 4);
					ImgHeader.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::BraroDex.UtilityClasses.AnimationCLS.Icon_PopupBackground));
					{
						ImgHeader.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
					}
					var TitleImage = new global::Xamarin.Forms.Image();
					global::Xamarin.Forms.Grid.SetRow(TitleImage, 0);
					global::Xamarin.Forms.Grid.SetColumn(TitleImage, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(TitleImage, 4);
					TitleImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::BraroDex.UtilityClasses.AnimationCLS.Icon_PopupHeader));
					{
						TitleImage.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
					}
					var lblThemeSettHdr = new global::Xamarin.Forms.Label {
					Text = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)new global::BraroDex.LanguageHelpers.TranslateExtension { Text = "lblThemeSettHdr" }).ProvideValue(null),
					FontSize = App.DefaultFontSize20
					};
					lblThemeSettHdr.StyleId = "lblThemeSettHdr";
					global::Xamarin.Forms.Grid.SetRow(lblThemeSettHdr, 0);
					global::Xamarin.Forms.Grid.SetColumn(lblThemeSettHdr, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(lblThemeSettHdr, 4);
					{
						lblThemeSettHdr.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "CommonLabelColor");
						lblThemeSettHdr.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						lblThemeSettHdr.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
					}
					var ImgClosePopup = new global::Xamarin.Forms.Image();
					ImgClosePopup.StyleId = "ImgClosePopup";
					global::Xamarin.Forms.Grid.SetRow(ImgClosePopup, 0);
					global::Xamarin.Forms.Grid.SetColumn(ImgClosePopup, 1);
					global::Xamarin.Forms.Grid.SetColumnSpan(ImgClosePopup, 3);
					ImgClosePopup.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::BraroDex.UtilityClasses.AnimationCLS.Icon_PopupPageClose));
					{
						ImgClosePopup.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 78d);
						ImgClosePopup.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 78d);
						ImgClosePopup.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
						ImgClosePopup.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
						ImgClosePopup.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.ThicknessTypeConverter().ConvertFromInvariantString("5,5,5,9"));
			var ImgClosePopup_GestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
			ImgClosePopup_GestureRecognizer.Tapped += this.OnBtnClosePopup;
		(ImgClosePopup.GestureRecognizers as global::System.Collections.Generic.ICollection<global::Xamarin.Forms.IGestureRecognizer>).Add(ImgClosePopup_GestureRecognizer);
					}
					var FlowLMainScroll = new global::Xamarin.Forms.ScrollView();
					global::Xamarin.Forms.Grid.SetRow(FlowLMainScroll, 1);
					global::Xamarin.Forms.Grid.SetColumn(FlowLMainScroll, 1);
					global::Xamarin.Forms.Grid.SetColumnSpan(FlowLMainScroll, 2);
					var MainGrid1 = new global::Xamarin.Forms.Grid {ColumnSpacing = 0, RowSpacing = 0};
					{
						MainGrid1.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50*") });
						MainGrid1.ColumnDefinitions.Add (new global::Xamarin.Forms.ColumnDefinition { Width = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50*") });
						MainGrid1.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("65") });
						MainGrid1.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("65") });
						MainGrid1.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("1000") });
						MainGrid1.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("65") });
						MainGrid1.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("800") });
						MainGrid1.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("65") });
						MainGrid1.RowDefinitions.Add (new global::Xamarin.Forms.RowDefinition { Height = (global::Xamarin.Forms.GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("660") });
					}
					var reset = new global::Xamarin.Forms.Image {
					Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("IconResetAll"),
					WidthRequest = 55,
					HeightRequest = 55,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.EndAndExpand
					};
					global::Xamarin.Forms.Grid.SetRow(reset, 0);
					global::Xamarin.Forms.Grid.SetColumn(reset, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(reset, 2);
					var reset_GestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
					reset_GestureRecognizer.Tapped += this.OnResetTapClick;
		(reset.GestureRecognizers as global::System.Collections.Generic.ICollection<global::Xamarin.Forms.IGestureRecognizer>).Add(reset_GestureRecognizer);
					var img2 = new global::Xamarin.Forms.Image {
					Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("label_bg"),
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start
					};
					global::Xamarin.Forms.Grid.SetRow(img2, 1);
					global::Xamarin.Forms.Grid.SetColumn(img2, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(img2, 2);
					{
						img2.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
					}
					var lbltable = new global::Xamarin.Forms.Label {
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
					FontSize = App.DefaultFontSize14,
					Text = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)new global::BraroDex.LanguageHelpers.TranslateExtension { Text = "lbltable" }).ProvideValue(null),
					TextColor = global::Xamarin.Forms.Color.White,
					Margin = new global::Xamarin.Forms.Thickness(10, 0, 0, 0)
					};
					lbltable.StyleId = "lbltable";
					global::Xamarin.Forms.Grid.SetRow(lbltable, 1);
					global::Xamarin.Forms.Grid.SetColumn(lbltable, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(lbltable, 2);
					var reset1 = new global::Xamarin.Forms.Image {
					Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("IconReset"),
					WidthRequest = 55,
					HeightRequest = 55,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center
					};
					global::Xamarin.Forms.Grid.SetRow(reset1, 1);
					global::Xamarin.Forms.Grid.SetColumn(reset1, 0);
					var reset1_GestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
					reset1_GestureRecognizer.Tapped += this.OnTableResetClick;
		(reset1.GestureRecognizers as global::System.Collections.Generic.ICollection<global::Xamarin.Forms.IGestureRecognizer>).Add(reset1_GestureRecognizer);
					var TableItemList = new global::DLToolkit.Forms.Controls.FlowListView {
					HasUnevenRows = true
				,
					FlowColumnCount = 2
				,
					BackgroundColor = global::Xamarin.Forms.Color.Transparent
				,
					SeparatorVisibility = global::Xamarin.Forms.SeparatorVisibility.Default
				,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
				,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
				,
					FlowColumnTemplate = new global::Xamarin.Forms.DataTemplate (CreateTableThemeItem)
					};
					global::Xamarin.Forms.Grid.SetRow(TableItemList, 2);
					global::Xamarin.Forms.Grid.SetColumn(TableItemList, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(TableItemList, 2);
					TableItemList.FlowItemTapped += this.ItemTapped;
					TableItemList.StyleId = "TableItemList";
					var img4 = new global::Xamarin.Forms.Image {
					Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("label_bg")
					};
					global::Xamarin.Forms.Grid.SetRow(img4, 3);
					global::Xamarin.Forms.Grid.SetColumn(img4, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(img4, 2);
					{
						img4.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
					}
					var Facecard = new global::Xamarin.Forms.Label {
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
					FontSize = App.DefaultFontSize14,
					Text = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)new global::BraroDex.LanguageHelpers.TranslateExtension { Text = "lblFacecard" }).ProvideValue(null),
					TextColor = global::Xamarin.Forms.Color.White,
					Margin = new global::Xamarin.Forms.Thickness(10, 0, 0, 0)
					};
					Facecard.StyleId = "lblFacecard";
					global::Xamarin.Forms.Grid.SetRow(Facecard, 3);
					global::Xamarin.Forms.Grid.SetColumn(Facecard, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(Facecard, 2);
					var Faceresetcard = new global::Xamarin.Forms.Image {
					Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("IconReset"),
					WidthRequest = 55,
					HeightRequest = 55,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.EndAndExpand,
					Margin = new global::Xamarin.Forms.Thickness(0, 0, 5, 0)
					};
					global::Xamarin.Forms.Grid.SetRow(Faceresetcard, 3);
					global::Xamarin.Forms.Grid.SetColumn(Faceresetcard, 0);
					var Faceresetcard_GestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
					Faceresetcard_GestureRecognizer.Tapped += this.OnFaceCardResetClick;
		(Faceresetcard.GestureRecognizers as global::System.Collections.Generic.ICollection<global::Xamarin.Forms.IGestureRecognizer>).Add(Faceresetcard_GestureRecognizer);
					var FaceCardItemList = new global::DLToolkit.Forms.Controls.FlowListView {
					HasUnevenRows = true
				,
					FlowColumnCount = 2
				,
					BackgroundColor = global::Xamarin.Forms.Color.Transparent
				,
					SeparatorVisibility = global::Xamarin.Forms.SeparatorVisibility.Default
				,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start
				,
					FlowColumnTemplate = new global::Xamarin.Forms.DataTemplate (() => CreateCardThemeItem("CardName"))
					};
					global::Xamarin.Forms.Grid.SetRow(FaceCardItemList, 4);
					global::Xamarin.Forms.Grid.SetColumn(FaceCardItemList, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(FaceCardItemList, 2);
					FaceCardItemList.FlowItemTapped += this.FaceCardTapped;
					FaceCardItemList.StyleId = "FaceCardItemList";
					var img5 = new global::Xamarin.Forms.Image {
					Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("label_bg")
					};
					global::Xamarin.Forms.Grid.SetRow(img5, 5);
					global::Xamarin.Forms.Grid.SetColumn(img5, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(img5, 2);
					{
						img5.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
					}
					var Backcard = new global::Xamarin.Forms.Label {
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
					FontSize = App.DefaultFontSize14,
					Text = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)new global::BraroDex.LanguageHelpers.TranslateExtension { Text = "lblBackcard" }).ProvideValue(null),
					TextColor = global::Xamarin.Forms.Color.White,
					Margin = new global::Xamarin.Forms.Thickness(10, 0, 0, 0)
					};
					Backcard.StyleId = "lblBackcard";
					global::Xamarin.Forms.Grid.SetRow(Backcard, 5);
					global::Xamarin.Forms.Grid.SetColumn(Backcard, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(Backcard, 2);
					var Backresetcard = new global::Xamarin.Forms.Image {
					Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("IconReset"),
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.EndAndExpand,
					WidthRequest = 55,
					HeightRequest = 55,
					Margin = new global::Xamarin.Forms.Thickness(0, 0, 5, 0)
					};
					global::Xamarin.Forms.Grid.SetRow(Backresetcard, 5);
					global::Xamarin.Forms.Grid.SetColumn(Backresetcard, 0);
					var Backresetcard_GestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
					Backresetcard_GestureRecognizer.Tapped += this.OnBackCardResetClick;
		(Backresetcard.GestureRecognizers as global::System.Collections.Generic.ICollection<global::Xamarin.Forms.IGestureRecognizer>).Add(Backresetcard_GestureRecognizer);
					var BackCardItemList = new global::DLToolkit.Forms.Controls.FlowListView {
					HasUnevenRows = true
				,
					FlowColumnCount = 2
				,
					BackgroundColor = global::Xamarin.Forms.Color.Transparent
				,
					SeparatorVisibility = global::Xamarin.Forms.SeparatorVisibility.Default
				,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start
				,
					FlowColumnTemplate = new global::Xamarin.Forms.DataTemplate (() => CreateCardThemeItem("BackCardName"))
					};
					global::Xamarin.Forms.Grid.SetRow(BackCardItemList, 6);
					global::Xamarin.Forms.Grid.SetColumn(BackCardItemList, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(BackCardItemList, 2);
					BackCardItemList.FlowItemTapped += this.BackCardTapped;
					BackCardItemList.StyleId = "BackCardItemList";
					var img6 = new global::Xamarin.Forms.Image();
					img6.StyleId = "ImgFooterBG";
					global::Xamarin.Forms.Grid.SetRow(img6, 2);
					global::Xamarin.Forms.Grid.SetColumn(img6, 0);
					global::Xamarin.Forms.Grid.SetColumnSpan(img6, 4);
					img6.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding(".", source: global::BraroDex.UtilityClasses.AnimationCLS.Icon_PopupFooter));
					{
						img6.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
						img6.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(1, 1, 1, 1));
					}
					var LblBack = new global::BraroDex.Views.ActionButton.SubmitImage {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					RegularScale = 1,
					PressedScale = 0.9,
					RegularSource = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("BtnBlank"),
					WidthRequest = 390,
					HeightRequest = 90,
					LabelFontSize = "15",
					LabelText = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)new global::BraroDex.LanguageHelpers.TranslateExtension { Text = "LblBack" }).ProvideValue(null)
					};
					LblBack.StyleId = "LblBack";
					global::Xamarin.Forms.Grid.SetRow(LblBack, 2);
					global::Xamarin.Forms.Grid.SetColumn(LblBack, 1);
					LblBack.Completed += this.CancelHandle_TouchCompleted;
					var lblSaveButton = new global::BraroDex.Views.ActionButton.SubmitImage {
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
					RegularScale = 1,
					PressedScale = 0.9,
					RegularSource = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("BtnBlank"),
					WidthRequest = 390,
					HeightRequest = 90,
					LabelFontSize = "15",
					LabelText = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)new global::BraroDex.LanguageHelpers.TranslateExtension { Text = "lblSaveButton" }).ProvideValue(null)
					};
					lblSaveButton.StyleId = "lblSaveButton";
					global::Xamarin.Forms.Grid.SetRow(lblSaveButton, 2);
					global::Xamarin.Forms.Grid.SetColumn(lblSaveButton, 2);
					lblSaveButton.Completed += this.Handle_TouchCompleted;
					MainGrid1.Children.Add (reset);
					MainGrid1.Children.Add (img2);
					MainGrid1.Children.Add (lbltable);
					MainGrid1.Children.Add (reset1);
					MainGrid1.Children.Add (TableItemList);
					MainGrid1.Children.Add (img4);
					MainGrid1.Children.Add (Facecard);
					MainGrid1.Children.Add (Faceresetcard);
					MainGrid1.Children.Add (FaceCardItemList);
					MainGrid1.Children.Add (img5);
					MainGrid1.Children.Add (Backcard);
					MainGrid1.Children.Add (Backresetcard);
					MainGrid1.Children.Add (BackCardItemList);
					FlowLMainScroll.Content = MainGrid1;
					MainGrid.Children.Add (ImgHeader);
					MainGrid.Children.Add (TitleImage);
					MainGrid.Children.Add (lblThemeSettHdr);
					MainGrid.Children.Add (ImgClosePopup);
					MainGrid.Children.Add (FlowLMainScroll);
					MainGrid.Children.Add (img6);
					MainGrid.Children.Add (LblBack);
					MainGrid.Children.Add (lblSaveButton);
					MainLayout.Children.Add (MainGrid);
					MainRelative.Children.Add (MainLayout);
					MainScroll.Content = MainRelative;
					this.Content = MainScroll;
					__rootnamescope.RegisterName ("lblThemeSettHdr", lblThemeSettHdr);
					__rootnamescope.RegisterName ("ImgClosePopup", ImgClosePopup);
					__rootnamescope.RegisterName ("lbltable", lbltable);
					__rootnamescope.RegisterName ("TableItemList", TableItemList);
					__rootnamescope.RegisterName ("lblFacecard", Facecard);
					__rootnamescope.RegisterName ("FaceCardItemList", FaceCardItemList);
					__rootnamescope.RegisterName ("lblBackcard", Backcard);
					__rootnamescope.RegisterName ("BackCardItemList", BackCardItemList);
					__rootnamescope.RegisterName ("ImgFooterBG", img6);
					__rootnamescope.RegisterName ("LblBack", LblBack);
					__rootnamescope.RegisterName ("lblSaveButton", lblSaveButton);
					this.lblThemeSettHdr = lblThemeSettHdr;
					this.ImgClosePopup = ImgClosePopup;
					this.lbltable = lbltable;
					this.TableItemList = TableItemList;
					this.lblFacecard = Facecard;
					this.FaceCardItemList = FaceCardItemList;
					this.lblBackcard = Backcard;
					this.BackCardItemList = BackCardItemList;
					this.ImgFooterBG = img6;
					this.LblBack = LblBack;
					this.lblSaveButton = lblSaveButton;
					this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.CloseWhenBackgroundIsClickedProperty, false);
					this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.HasKeyboardOffsetProperty, false);
					this.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, (global::Xamarin.Forms.Color)new global::Xamarin.Forms.ColorTypeConverter().ConvertFromInvariantString("#9907080A"));
		}
		#pragma warning restore 0414
	}
}
#pragma warning restore 1591
