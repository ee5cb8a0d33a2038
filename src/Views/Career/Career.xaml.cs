using System;
using BraroDex.Services;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.ProfileViewModels;
using BraroDex.ViewModels.RegistrationViewModels;
using BraroDex.Views.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Career
{
    public partial class Career : ContentPage
    {
        public CareerViewModel CareerVM;
        public AdSmartVarusVManager _AdSmartVarusVManager;
        public static Session session;


        public Career(CareerViewModel pCareerVM)
        {
            InitializeComponent();
            CareerVM = pCareerVM;




            try
            {
                this.BindingContext = CareerVM;
                AddButton.Text = LanguageHelpers.Localize.GetValue("Add");

                // This factory runs for each cell the list creates, so the resource lookups repeat
                // per cell. Each cell's bindings resolve against its item, not the page's view
                // model.
                DeckCleanTimeCollection.ItemTemplate = new DataTemplate(() =>
                {
                    Grid grid = new Grid();
                    grid.Padding = 0;
                    grid.ColumnSpacing = 0;
                    grid.RowSpacing = 0;

                    // Four equal star columns, so each takes a quarter of the row width.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

                    grid.RowDefinitions.Add(new RowDefinition { Height = 88 });


             

                    Label lbl1 = new Label()
                    {
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontSize = App.DefaultFontSize12

                    };
                    Grid.SetColumn(lbl1, 0);
                    Grid.SetRow(lbl1, 0);
                    // The "Date" converter parameter selects how StartDate is formatted. A missing
                    // resource gives a null converter, and the raw value is shown.
                    lbl1.SetBinding(Label.TextProperty, new Binding("StartDate", BindingMode.Default, (IValueConverter)FindResource("ReportDateAndTime"), "Date"));
                    grid.Children.Add(lbl1);




                    Label lbl2 = new Label()
                    {
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontSize = App.DefaultFontSize12
                    };
                    Grid.SetColumn(lbl2, 1);
                    Grid.SetRow(lbl2, 0);
                    lbl2.SetBinding(Label.TextProperty, "Sessionid");
                    grid.Children.Add(lbl2);




                    Label lbl3 = new Label()
                    {
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontSize = App.DefaultFontSize14
                    };
                    Grid.SetColumn(lbl3, 2);
                    Grid.SetRow(lbl3, 0);
                    lbl3.SetBinding(Label.TextProperty, "HandsCount");
                    grid.Children.Add(lbl3);


                    Label lbl4 = new Label()
                    {
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontSize = App.DefaultFontSize12
                    };
                    Grid.SetColumn(lbl4, 3);
                    Grid.SetRow(lbl4, 0);
                    // "{0:n0}" rounds to whole numbers with group separators in the current
                    // culture, e.g. 12345.6 shows as "12,346" under en-US.
                    lbl4.SetBinding(Label.TextProperty, new Binding("Balance", BindingMode.Default, null, null, "{0:n0}"));
                    // No fixed TextColor is set on this label because the color comes from the
                    // Balance value through this converter.
                    lbl4.SetBinding(Label.TextColorProperty, "Balance", converter: (IValueConverter)FindResource("ReportChipsColor"));
                    grid.Children.Add(lbl4);


                    var cell = new BraroDex.NativeControls.NativeViewCell();
                    cell.View = grid;
                    return cell;

                });

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Looks in the page's own resources first, then the application's, so a page-level key
        /// overrides an app-wide one. Returns null when neither has the key.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

    }
}
