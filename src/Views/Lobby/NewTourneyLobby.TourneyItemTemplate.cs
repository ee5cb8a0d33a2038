/*
 * Builds, in code, the visual tree for one tournament entry in the lobby list. The result is a
 * Grid of seven rows and four columns holding a bordered background, a header image, the name, the
 * start time, the player count, a horizontal strip of feature badges and a status line. Every
 * visible value comes from a binding on the item's binding context, and many bindings pass through
 * value converters looked up by resource key. LoadDataTemplate builds the grid, CreateIcon makes
 * the repeated small badge images, and FindConverter resolves each converter key from parent
 * resources first and then from application resources.
 */
namespace BraroDex.Views.Lobby {
    using System;
    using BraroDex.UtilityClasses;
    using Xamarin.Forms;
    
    
    public partial class NewTourneyLobby : global::Xamarin.Forms.ContentPage, IDisposable {
        
        private sealed partial class TourneyItemTemplate {
            
            /// <summary>
            /// Creates a completely new Grid on every call, so each list item gets its own controls
            /// and bindings, and nothing is shared between items.
            /// </summary>
            internal object LoadDataTemplate() {
                Grid grid = new Grid();
                grid.Padding = new Thickness(0d);
                grid.RowSpacing = 4d;
                grid.ColumnSpacing = 0d;
                // Row 0 (6 units) is a top gap above the card. Rows 1 to 6 hold the header, name,
                // start time, players, badges and status, in that order.
                foreach (double height in new double[] { 6, 90, 95, 65, 65, 60, 65 }) {
                    RowDefinition row = new RowDefinition();
                    row.SetValue(BiDi.RowHeightProperty, new GridLength(height));
                    grid.RowDefinitions.Add(row);
                }
                // The two 3-unit outer columns act as side gutters. The two middle star columns,
                // both weighted 50, split the remaining width equally, so anything spanning
                // columns 1 and 2 fills the whole space between the gutters.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3) });
                
                RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView background = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
                Grid.SetRow(background, 1);
                // Starting at row 1 with a span of 6 covers rows 1 through 6, every row but the
                // top gap. Because it is added first, it is drawn beneath all later children.
                Grid.SetRowSpan(background, 6);
                Grid.SetColumn(background, 1);
                Grid.SetColumnSpan(background, 2);
                // An opaque fill (alpha 1), with a border in a slightly different colour set
                // below.
                background.BackgroundColor = new Color(0.07450980693101883, 0.07450980693101883, 0.07450980693101883, 1);
                background.CornerRadius = 0;
                background.BorderColor = new Color(0.0941176488995552, 0.08627451211214066, 0.09019608050584793, 1);
                background.BorderThickness = 1;
                background.HorizontalOptions = LayoutOptions.FillAndExpand;
                background.VerticalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(background);
                
                Image headerImage = new Image();
                Grid.SetRow(headerImage, 1);
                Grid.SetColumn(headerImage, 1);
                Grid.SetColumnSpan(headerImage, 2);
                // The header image comes from HeaderImageURL after conversion by the
                // SetTourneyHeaderImage converter.
                headerImage.SetBinding(Image.SourceProperty, new Binding("HeaderImageURL", converter: FindConverter("SetTourneyHeaderImage")));
                // Aspect.Fill stretches the image to the full area and does not keep its aspect
                // ratio.
                headerImage.Aspect = Aspect.Fill;
                headerImage.HeightRequest = 75d;
                headerImage.WidthRequest = 245d;
                headerImage.HorizontalOptions = LayoutOptions.FillAndExpand;
                headerImage.VerticalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(headerImage);
                
                Label nameLabel = new Label();
                Grid.SetRow(nameLabel, 2);
                Grid.SetColumn(nameLabel, 1);
                Grid.SetColumnSpan(nameLabel, 2);
                nameLabel.HorizontalTextAlignment = TextAlignment.Start;
                nameLabel.VerticalTextAlignment = TextAlignment.Center;
                // The text colour is derived from ColorCode by a converter, while the text is
                // TourName unconverted.
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: FindConverter("TourneyNameColor")));
                nameLabel.SetBinding(Label.TextProperty, new Binding("TourName"));
                nameLabel.FontSize = App.DefaultFontSize25;
                nameLabel.Margin = new Thickness(7d, 0d, 0d, 0d);
                grid.Children.Add(nameLabel);
                
                Image clockImage = new Image();
                Grid.SetRow(clockImage, 3);
                Grid.SetColumn(clockImage, 1);
                // The path "." with an explicit source binds to the AnimationCLS image itself, not
                // to the item, so every item shows the same clock picture.
                clockImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Clock));
                clockImage.HorizontalOptions = LayoutOptions.Start;
                // The clock and the start-time label share this same IsSTT binding through
                // StartTimeVisibility, so they appear and disappear together.
                clockImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: FindConverter("StartTimeVisibility")));
                clockImage.VerticalOptions = LayoutOptions.Center;
                clockImage.SetValue(BiDi.WidthProperty, 36d);
                clockImage.SetValue(BiDi.HeightProperty, 36d);
                clockImage.Margin = new Thickness(5d, 0d, -5d, 0d);
                grid.Children.Add(clockImage);
                
                Label startTimeLabel = new Label();
                Grid.SetRow(startTimeLabel, 3);
                Grid.SetColumn(startTimeLabel, 1);
                Grid.SetColumnSpan(startTimeLabel, 2);
                startTimeLabel.HorizontalOptions = LayoutOptions.Start;
                startTimeLabel.VerticalOptions = LayoutOptions.Center;
                // The label shares cell 3/1 with the clock icon, and its 28-unit left margin keeps
                // the text clear of the icon.
                startTimeLabel.Margin = new Thickness(28d, 0d, 0d, 0d);
                startTimeLabel.TextColor = Color.White;
                // StartAndTime is turned into display text by the UTCTimeConverter converter.
                startTimeLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: FindConverter("UTCTimeConverter")));
                startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: FindConverter("StartTimeVisibility")));
                startTimeLabel.FontSize = App.DefaultFontSize12;
                grid.Children.Add(startTimeLabel);
                
                Image userImage = new Image();
                Grid.SetRow(userImage, 4);
                Grid.SetColumn(userImage, 1);
                userImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User1));
                userImage.HorizontalOptions = LayoutOptions.Start;
                userImage.VerticalOptions = LayoutOptions.Center;
                userImage.SetValue(BiDi.WidthProperty, 36d);
                userImage.SetValue(BiDi.HeightProperty, 36d);
                userImage.Margin = new Thickness(5d, 0d, -5d, 0d);
                grid.Children.Add(userImage);
                
                Label playersLabel = new Label();
                // Unlike the other labels, this one is confined to column 1 and does not span both
                // middle columns.
                Grid.SetRow(playersLabel, 4);
                Grid.SetColumn(playersLabel, 1);
                playersLabel.HorizontalOptions = LayoutOptions.Start;
                playersLabel.VerticalOptions = LayoutOptions.Center;
                playersLabel.TextColor = Color.White;
                playersLabel.SetBinding(Label.TextProperty, new Binding("Players"));
                playersLabel.FontSize = App.DefaultFontSize12;
                // The bottom margin 2d - 2d evaluates to 0.
                playersLabel.Margin = new Thickness(28d, 2d, 0d, 2d - 2d);
                grid.Children.Add(playersLabel);
                
                // The badges stack horizontally in row 5, column 1. In a StackLayout, hidden
                // children take no space, so visible badges close up next to each other.
                StackLayout badges = new StackLayout();
                badges.Orientation = StackOrientation.Horizontal;
                Grid.SetRow(badges, 5);
                Grid.SetColumn(badges, 1);
                badges.Margin = new Thickness(5d, 0d, 0d, 2d);
                badges.Spacing = 3d;
                badges.HorizontalOptions = LayoutOptions.Start;
                
                Image sngImage = new Image();
                sngImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_SNG));
                sngImage.SetValue(BiDi.WidthProperty, 130d);
                sngImage.SetValue(BiDi.HeightProperty, 43d);
                sngImage.VerticalOptions = LayoutOptions.Center;
                // IsSTT is bound here without the StartTimeVisibility converter used for the clock
                // and the start time.
                sngImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT"));
                badges.Children.Add(sngImage);
                
                Image gameTypeImage = new Image();
                // This image has no visibility binding, so it is always laid out. Only its source
                // changes, taken directly from ShowGameType.
                gameTypeImage.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
                gameTypeImage.VerticalOptions = LayoutOptions.Center;
                gameTypeImage.HorizontalOptions = LayoutOptions.Start;
                gameTypeImage.SetValue(BiDi.WidthProperty, 130d);
                gameTypeImage.SetValue(BiDi.HeightProperty, 43d);
                badges.Children.Add(gameTypeImage);
                
                // ReBuys and AddOns go through the AssignRImage converter to decide visibility.
                // The badges after them bind their flags directly, with no converter.
                badges.Children.Add(CreateIcon(AnimationCLS.Image_TourneyR, new Binding("ReBuys", converter: FindConverter("AssignRImage"))));
                badges.Children.Add(CreateIcon(AnimationCLS.Image_TourneyA, new Binding("AddOns", converter: FindConverter("AssignRImage"))));
                badges.Children.Add(CreateIcon(AnimationCLS.Image_Fast, new Binding("IsFast")));
                badges.Children.Add(CreateIcon(AnimationCLS.Image_Turbo, new Binding("IsTourbo")));
                badges.Children.Add(CreateIcon(AnimationCLS.Image_Private, new Binding("IsPassword")));
                badges.Children.Add(CreateIcon(AnimationCLS.Image_Reentry, new Binding("IsReEntry")));
                badges.Children.Add(CreateIcon(AnimationCLS.Image_LateReg, new Binding("IsLateReg")));
                badges.Children.Add(CreateIcon(AnimationCLS.Image_Bounty, new Binding("IsBounty")));
                badges.Children.Add(CreateIcon(AnimationCLS.Image_DoubleUp, new Binding("IsDoubleUp")));
                grid.Children.Add(badges);
                
                Label statusLabel = new Label();
                Grid.SetRow(statusLabel, 6);
                Grid.SetColumn(statusLabel, 1);
                Grid.SetColumnSpan(statusLabel, 2);
                // Status is passed through the ObjSpanishTextConverter converter before display.
                statusLabel.SetBinding(Label.TextProperty, new Binding("Status", converter: FindConverter("ObjSpanishTextConverter")));
                statusLabel.TextColor = Color.White;
                statusLabel.HorizontalTextAlignment = TextAlignment.Start;
                statusLabel.VerticalTextAlignment = TextAlignment.Start;
                statusLabel.FontSize = App.DefaultFontSize14;
                // The negative top margin of 5 pulls the status text up toward the badge row.
                statusLabel.Margin = new Thickness(7d, -5d, 0d, 5d);
                grid.Children.Add(statusLabel);
                return grid;
            }
            
            /// <summary>
            /// Every badge gets the same 36 by 36 size. The fixed image is bound through "." with
            /// an explicit source, and the caller supplies the binding that controls visibility.
            /// </summary>
            private static Image CreateIcon(ImageSource source, Binding visibleBinding) {
                Image icon = new Image();
                icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
                icon.SetBinding(VisualElement.IsVisibleProperty, visibleBinding);
                icon.HorizontalOptions = LayoutOptions.Start;
                icon.VerticalOptions = LayoutOptions.Center;
                icon.SetValue(BiDi.WidthProperty, 36d);
                icon.SetValue(BiDi.HeightProperty, 36d);
                return icon;
            }
            
            /// <summary>
            /// Walks parentValues in order, and the first VisualElement whose Resources contain the
            /// key wins. Entries that are not VisualElements, or that have no Resources, are
            /// skipped. If parentValues is null or nothing matches, the application-level
            /// dictionary is used instead.
            /// </summary>
            private IValueConverter FindConverter(string key) {
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        VisualElement element = parent as VisualElement;
                        object value;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value)) {
                            // The cast throws InvalidCastException if the resource found under
                            // this key is not an IValueConverter.
                            return (IValueConverter)value;
                        }
                    }
                }
                // The ResourceDictionary indexer throws KeyNotFoundException when the key is
                // missing. In that case the whole template build fails instead of leaving one
                // binding without a converter.
                return (IValueConverter)Application.Current.Resources[key];
            }
        }
    }
}
