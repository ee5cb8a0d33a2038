/*
 * Builds the Cobra game table page's visual tree in code. TableBackground creates the Grid that
 * becomes the page Content, and every other builder adds its views to that grid, placed at row 0,
 * column 0 and positioned by translation offsets. TableBackground must therefore run before the
 * others. Views get their data through bindings on the page's BindingContext, such as
 * GroupedCobraCards, TableBackground and PotAmount. Taps on the icons open Rg popups or send a
 * request on the Cobra socket, and the builders catch exceptions so that a failure stops only that
 * builder part way.
 */
#region Reference
using DLToolkit.Forms.Controls;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BraroDex.Constants;
using BraroDex.Framework.ViewModels;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables.CobraSubViews;
using BraroDex.Views.Lobby;
using Xamarin.Forms;
using static BraroDex.Constants.Enum;
using BraroDex.Views.GameTables.SubViews;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;

#endregion

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Creates the grouped, horizontally laid out hand view, binds it to the card groups and
        /// adds it to MainGridLayout. MainGridLayout must already exist, or the add throws, the
        /// exception is logged, and the collection is never shown.
        /// </summary>
        private void AddCadrCollection()
        {
            try
            {
                // Item spacing is a fixed 6 on iOS; on other platforms it is 7 passed through
                // App.ConvertWidthPixelsToDp, so it scales with the screen width.
                this.CadrCollection = new CollectionView
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                    Margin = 0, BackgroundColor = Color.FromHex("#2B000000"),
                    ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal)
                    { VerticalItemSpacing = 0, HorizontalItemSpacing = Device.RuntimePlatform == "iOS" ? 6 : App.ConvertWidthPixelsToDp(7) },
                    IsGrouped = true,
                    ItemTemplate = new DataTemplate(() =>
                    {
                        // Each card row is horizontal and holds three children in order: the check
                        // box frame, then the value and suit text, then the slider. On platforms
                        // other than iOS the row is pushed down by 3.
                        var stackLayOut = new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal, 
                            HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center,
                            Spacing = Device.RuntimePlatform == "iOS" ? 6 : 7, TranslationY = Device.RuntimePlatform == "iOS" ? 0 : 3
                        };
                        // The binding is TwoWay, so moving the row's TranslationX writes the value
                        // back to the item's TranslationX property, and an item change moves the
                        // row.
                        stackLayOut.SetBinding(StackLayout.TranslationXProperty, "TranslationX", BindingMode.TwoWay);
                        // The slider's range is 0 to 2. Its starting Value, thumb image and track
                        // colours are only defaults that the bindings below replace once an item
                        // is bound.
                        Slider slider = new Slider
                        {
                            WidthRequest = App.ConvertWidthPixelsToDp(200),
                            HeightRequest = App.ConvertHeightPixelsToDp(30),
                            Value = 3,
                            Minimum = 0,
                            Maximum = 2,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.End,
                            TranslationY = App.ConvertHeightPixelsToDp(-19f),
                            TranslationX = App.ConvertWidthPixelsToDp(410),
                            MinimumTrackColor = Color.FromHex("#FFBC00"),
                            MaximumTrackColor = Color.FromHex("#FFBC00"),
                            ThumbImageSource = "moneyslider.png",
                            Margin = new Thickness(0)
                        };
                        // Both track colours bind to the same SliderTrackColor, so the filled and
                        // unfilled parts of the track always show one colour.
                        slider.SetBinding(Slider.ThumbImageSourceProperty, "TileMoneyImagePath");
                        slider.SetBinding(Slider.MinimumTrackColorProperty, "SliderTrackColor");
                        slider.SetBinding(Slider.MaximumTrackColorProperty, "SliderTrackColor");
                        slider.SetBinding(Slider.ValueProperty, "SliderValue");
                        // The slider shows only while the item's IsWinnricConfirmVisible is true.
                        slider.SetBinding(Slider.IsVisibleProperty, "IsWinnricConfirmVisible");
                        // iOS lifts the slider by a converted -17 instead of the -19 used
                        // elsewhere.
                        if (Device.RuntimePlatform == "iOS")
                        {
                            slider.TranslationY = App.ConvertHeightPixelsToDp(-17f);
                        }
                        // Forwards the slider itself as the sender, so the handler can tell which
                        // row's slider finished dragging.
                        slider.DragCompleted += (object sender, EventArgs e) => { OnWinnerSliderDragCompleted(sender, e); };
                        // The Frame acts as a coloured border behind the check box. Its background
                        // is set to the same grey for light and dark themes, and afterwards it
                        // changes only through the check event below.
                        var checkBoxBorder = new Frame
                        {
                            StyleClass = new[] { "CSH_CheckBox_Border" },
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            WidthRequest = App.ConvertWidthPixelsToDp(50),
                            HeightRequest = App.ConvertHeightPixelsToDp(45),
                            Margin = new Thickness(0),
                            HasShadow = false,
                            Padding = 0
                        };
                        checkBoxBorder.SetAppThemeColor(Frame.BackgroundColorProperty,
                            Color.FromHex("#4D4C4C"),
                            Color.FromHex("#4D4C4C"));

                        var checkBox = new CSTCheckBox
                        {
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                        };
                        // The same unchecked and checked images are given for both app themes, so
                        // the theme never changes the check box's look.
                        checkBox.SetOnAppTheme<ImageSource>(CSTCheckBox.CircleImageSourceProperty,
                            ImageSource.FromFile("uncheckicon.png"),
                            ImageSource.FromFile("uncheckicon.png"));

                        checkBox.SetOnAppTheme<ImageSource>(CSTCheckBox.FilledImageSourceProperty,
                            ImageSource.FromFile("checkicon.png"),
                            ImageSource.FromFile("checkicon.png"));

                
                        // The item's CheckIconStyle property supplies the check box style.
                        checkBox.SetBinding(VisualElement.StyleProperty, "CheckIconStyle");
                        // Keeps the border in step with the check state by reading only the first
                        // element as text. "True" turns the border gold (#FFBC00), any other value
                        // turns it back to the default grey, and a null array leaves the border
                        // unchanged.
                        checkBox.BoardcastCheckedBtnUpdate += (sender, values) =>
                        {
                            if(values != null)
                            {
                                if(values[0] == "True")
                                {
                                    checkBoxBorder.BackgroundColor = Color.FromHex("#FFBC00");
                                }
                                else
                                {
                                    checkBoxBorder.BackgroundColor = Color.FromHex("#4D4C4C");
                                }
                            }
                        };


                        // With negative spacing of -5 the value and suit labels sit closer than
                        // they would with zero spacing. The fill colour is transparent in both
                        // themes, so the row background shows through.
                        var stackText = new CSTStackLayout
                        {
                            Orientation = StackOrientation.Vertical,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Spacing = -5, TranslationY = Device.RuntimePlatform == "iOS" ? -2 : 2
                        };

                        stackText.SetAppThemeColor(CSTStackLayout.FillColorProperty,
                            Color.Transparent,
                            Color.Transparent);

                        // Shows the card value from CadCardValue. The CardForColor binding
                        // replaces the white default colour, and a tap goes to cardValue_Tapped.
                        CSTLabel cardValue = new CSTLabel()
                        {
                            HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, 
                            CustomeFontName= "fa_regular", FontSize = App.CadrLabelFontSize12, FontFamily = App.FontAwesomeRegular, LineBreakMode = LineBreakMode.WordWrap,
                            TextColor = Color.FromHex("#FFFFFF")
                        };
                        cardValue.SetBinding(CSTLabel.TextProperty, "CadCardValue");
                        cardValue.SetBinding(CSTLabel.TextColorProperty, "CardForColor");
                        cardValue.Tapped += (object sender, EventArgs e) => { cardValue_Tapped(sender, e);};

                        // Shows the suit from CadCardShap and is lifted 8 units toward the value
                        // label. It uses the same colour binding and the same tap handler as the
                        // value label, so tapping either label acts the same.
                        CSTLabel cardImage = new CSTLabel
                        {
                            HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
                            FontSize = App.CadrLabelFontSize16, FontFamily = App.FontAwesomeRegular, TranslationY = -8f, LineBreakMode = LineBreakMode.WordWrap,
                        };
                        cardImage.SetBinding(CSTLabel.TextProperty, "CadCardShap");
                        cardImage.SetBinding(CSTLabel.TextColorProperty, "CardForColor");
                        cardImage.Tapped += (object sender, EventArgs e) => { cardValue_Tapped(sender, e); };
                        stackText.Children.Add(cardValue);
                        stackText.Children.Add(cardImage);

                        // A tap anywhere on the border frame, not only on the check box image,
                        // calls OnCertificateCheckBoxClick with the tapped view as the sender.
                        TapGestureRecognizer CardClickGestureRecognizer = new TapGestureRecognizer();
                        CardClickGestureRecognizer.Tapped += (sender, e) => { OnCertificateCheckBoxClick(sender); };

                        checkBoxBorder.GestureRecognizers.Add(CardClickGestureRecognizer);
                        checkBoxBorder.Content = checkBox;
               
                        stackLayOut.Children.Add(checkBoxBorder);
                        stackLayOut.Children.Add(stackText);
                        stackLayOut.Children.Add(slider);
               
               
                        // The template returns the assembled row as the item's view.
                        return stackLayOut;
                    }),
                    GroupHeaderTemplate = new DataTemplate(() => {
               
               
                        // Each group gets a header label bound to the group object's
                        // CadCardHeader.
                        var cardHeaderLabel = new CSTLabel
                        {
                            HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
                            FontSize = App.CadrLabelFontSize13, FontFamily = "RobotoMedium",TranslationY = 3,
                            TextColor = Color.FromHex("#FFFFFF")
                        };

                        cardHeaderLabel.SetBinding(CSTLabel.TextProperty, "CadCardHeader");

        
                        return cardHeaderLabel;
                    }),

                    MinimumHeightRequest = App.ConvertHeightPixelsToDp(238 * 1),
                    MinimumWidthRequest = App.ConvertWidthPixelsToDp(1040),
                    
                };

                CadrCollection.ItemTemplate = new DataTemplate(CreateCollectionCardView);     // the cards of CobraCard, as the hand shows them
                // Both bindings have no explicit source, so they resolve against the
                // BindingContext that the collection inherits from the page.
                CadrCollection.SetBinding(ItemsView.ItemsSourceProperty, "GroupedCobraCards");
                CadrCollection.SetBinding(VisualElement.IsVisibleProperty, "IsCardCollectionVisible");

                // With MeasureFirstItem, iOS measures only the first item and gives every item
                // that size, which fits rows that all share the same layout.
                if (Device.RuntimePlatform == "iOS")
                {
                    CadrCollection.ItemSizingStrategy = ItemSizingStrategy.MeasureFirstItem;
                }
                // BiDi receives the unconverted 238 by 1040 size and the -20 offset. These are the
                // same pixel figures that the MinimumHeightRequest and MinimumWidthRequest
                // converted above.
                BiDi.SetHeight(CadrCollection, 238);
                BiDi.SetWidth(CadrCollection, 1040);
                BiDi.SetTranslationY(CadrCollection, -20);
                // Spanning both rows from row 0 lets the collection overlay the whole table, as
                // the other overlays in this file do.
                Grid.SetRow(CadrCollection, 0);
                Grid.SetRowSpan(CadrCollection, 2);
                Grid.SetColumn(CadrCollection, 0);
                MainGridLayout.Children.Add(CadrCollection);
            }
            catch (Exception e)
            {
                // Only the message is logged. CadrCollection may already be assigned at this point
                // even though the add did not happen.
                ModCommon.TraceLog("Error CobraGameTable AddCadrCollection : " + e.Message);
            }
        }

        /// <summary>
        /// Creates the action button control, forwards its clicks, and layers it over the table at
        /// 270 by 1040 with the same -20 offset as the card collection.
        /// </summary>
        private void AddActionControl()
        {
            try
            {
                this.ActionControl = new CSTCobraActionControl
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.End
                };
                // The event carries the pressed value and a matching card size, and both are
                // passed through unchanged.
                ActionControl.OnButtonClickEvent += (value, matchingCardSize) =>
                {
                    ActionControl_OnButtonClickEvent(value, matchingCardSize);
                };
                BiDi.SetHeight(ActionControl, 270);
                BiDi.SetWidth(ActionControl, 1040);
                BiDi.SetTranslationY(ActionControl, -20);
                Grid.SetRow(ActionControl, 0);
                Grid.SetRowSpan(ActionControl, 2);
                Grid.SetColumn(ActionControl, 0);
                // The control is added after any views already in the grid, so it draws above
                // them.
                MainGridLayout.Children.Add(ActionControl);
            }
            catch (Exception)
            {
              
            }
        }


        /// <summary>
        /// Adds three hidden overlays: the notification box, the close-table view and the
        /// no-internet view. In a Grid a child added later draws above earlier ones, so when
        /// several are visible the no-internet view is on top.
        /// </summary>
        public void GameTablePanel()
        {
            try
            {
                // The vertical offset scales with App.DisplayScaleY and is rounded to one decimal.
                // For example, a scale of 1.37 gives 1.37 × -20 = -27.4.
                this.TableNotifier = new CSTNotificationBox()
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0.0f,
                    TranslationY = Math.Round(App.DisplayScaleY * (-20), 1)
                };
                Grid.SetRow(TableNotifier, 0);
                Grid.SetRowSpan(TableNotifier, 2);
                Grid.SetColumn(TableNotifier, 0);
                MainGridLayout.Children.Add(TableNotifier);
                // Fills the whole grid and starts hidden, so it only covers the table once
                // IsVisible is set true.
                ObjCloseGameTableView = new CloseGameTableView()
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(ObjCloseGameTableView, 0);
                Grid.SetRowSpan(ObjCloseGameTableView, 2);
                Grid.SetColumn(ObjCloseGameTableView, 0);
                MainGridLayout.Children.Add(ObjCloseGameTableView);
                // Fills the whole grid and starts hidden, like the close view. It is added last,
                // so it sits above both earlier overlays.
                NoInterNetConnectionView = new CSTNoInternetView()
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(NoInterNetConnectionView, 0);
                Grid.SetRowSpan(NoInterNetConnectionView, 2);
                Grid.SetColumn(NoInterNetConnectionView, 0);
                MainGridLayout.Children.Add(NoInterNetConnectionView);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("GameTable GameTablePanel : " + ex.Message);
            }
        }

        /// <summary>
        /// Methjod to set Table theme
        /// </summary>
        public void SetTableTheme()
        {
            try
            {
                // A configured TABLENAME is prefixed with "Cobra". For example, "GameTable3"
                // becomes "CobraGameTable3", which the background image binding turns into
                // "CobraGameTable3.png". An empty name falls back to "CobraGameTable1".
                if (SettingsImplementationChanges.TABLENAME != "")
                {
                    this.ObjGameTablesViewModel.TableBackground = "Cobra" + SettingsImplementationChanges.TABLENAME;
                }
                else
                {
                    this.ObjGameTablesViewModel.TableBackground = "CobraGameTable1";
                }
             
                // The deal card back is filled from settings only when the view model has none
                // yet, so a value that is already set is kept.
                if (string.IsNullOrEmpty(this.ObjGameTablesViewModel.TableDealCard))
                {
                    this.ObjGameTablesViewModel.TableDealCard = SettingsImplementationChanges.BACKCARDNAME;
                }
                // Tells the base table to refresh its theme. When objBaseGameTable is null, the
                // null-conditional call skips this step.
                this.objBaseGameTable?.NotifyPlayerControl((int)NOTIFYCONTROL.CHANGETHEME, "CHANGETHEME", new string[] { "CHANGETHEME" });
            }
            catch (Exception ex)
            {
                // On any error both theme values are reset to fixed defaults, so the background
                // binding still resolves to an image name.
                this.ObjGameTablesViewModel.TableBackground = "CobraGameTable1";
                this.ObjGameTablesViewModel.TableDealCard = "backcard1";
                ModCommon.TraceLog("Error GameTableNew -  SetTableTheme " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Methjod to set Face Card theme
        /// </summary>
        public void SetFaceCardTheme()
        {
              
        }

        /// <summary>
        /// Opens the chat popup only while the table is open. IsPageOpen is set before the push, so
        /// a second tap during the await does not push the same popup twice.
        /// </summary>
        async void OnChatPopupClick()
        {
            try
            {
                if(ModCommon.IsGameTableOpen)
                {
                    if (!ObjChatBox.IsPageOpen)
                    {
                        this.ObjChatBox.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjChatBox);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnChatPopupClick " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Asks the server for watcher info when the Cobra socket is connected, then opens the
        /// watcher popup unless it is already marked open. The request is sent even when the popup
        /// is already open.
        /// </summary>
        async void OnWatcherPopupClick()
        {
            try
            {
                if (ModCommon.IsGameTableOpen)
                {
                    if (ObjGameTablesViewModel.CobraSocketManager.IsConnected)
                    {
                        // SendAsync is not awaited, so the popup opens without waiting for the
                        // send to finish.
                        ObjGameTablesViewModel.CobraSocketManager.SendAsync(string.Format("WATCHERINFO\n"));
                    }
                    if (!ObjplayerWattchers.IsPageOpen)
                    {
                        this.ObjplayerWattchers.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjplayerWattchers);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnChatPopupClick " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds a string of the given length, default 11, from 62 letters and digits.
        /// </summary>
        public static string GenerateRandomString(int length = 11)
        {
            try
            {
                const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
                Random random = new Random();
                char[] stringChars = new char[length];

                // Random.Next(62) returns 0 to 61, so every index is valid. A length of 0 returns
                // an empty string.
                for (int i = 0; i < stringChars.Length; i++)
                {
                    stringChars[i] = chars[random.Next(chars.Length)];
                }
                return new String(stringChars);
            }
            catch (Exception ex)
            {

            }
           
            // A negative length makes the char array allocation throw. The exception is caught,
            // and this fixed string is returned instead.
            return "kj4hjkfdsl5";
        }


        /// <summary>
        /// Adds four tappable icons along the bottom of the table, mirrored about the centre. Chat
        /// is at +445 and watchers at +360; hand history is at -445 and hand-history details at
        /// -360. Handlers are attached with +=, so calling this method more than once would fire
        /// each tap handler once per call.
        /// </summary>
        public void RummyChatAndSettingIcon()
        {
            try
            {
                // The recognizer field must already exist; here it only gains its handler and is
                // then attached to the new image.
                this.ChatIconRecognizer.Tapped += (sender, e) => { OnChatPopupClick(); };
                this.IconChat = new Image
                {
                    Source = "chat.png",
                    WidthRequest = App.ConvertWidthPixelsToDp(60),
                    HeightRequest = App.ConvertHeightPixelsToDp(65),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = App.ConvertWidthPixelsToDp(445),
                    TranslationY = App.ConvertHeightPixelsToDp(595)
                };
                this.IconChat.GestureRecognizers.Add(this.ChatIconRecognizer);
                Grid.SetRow(this.IconChat, 0);
                Grid.SetRowSpan(this.IconChat, 2);
                Grid.SetColumn(this.IconChat, 0);
                this.MainGridLayout.Children.Add(this.IconChat);

                // Tapping the hand history icon calls OnHandHistoryClick.
                this.HandHistoryRecognizer.Tapped += (sender, e) => { OnHandHistoryClick(); };

                // Uses the same converted 445 offset as the chat icon, negated, so it mirrors the
                // chat icon on the left.
                this.IconCobraHandHistory = new Image
                {
                    Source = "iconhandhistory.png",
                    WidthRequest = App.ConvertWidthPixelsToDp(80),
                    HeightRequest = App.ConvertHeightPixelsToDp(80),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = App.ConvertWidthPixelsToDp(445) * (-1),
                    TranslationY = App.ConvertHeightPixelsToDp(595)
                };
                this.IconCobraHandHistory.GestureRecognizers.Add(this.HandHistoryRecognizer);
                Grid.SetRow(this.IconCobraHandHistory, 0);
                Grid.SetRowSpan(this.IconCobraHandHistory, 2);
                Grid.SetColumn(this.IconCobraHandHistory, 0);
                this.MainGridLayout.Children.Add(this.IconCobraHandHistory);

                // Tapping the details icon calls OnHandHistoryDetailsClick.
                this.IconHandHistoryDetailsRecognizer.Tapped += (sender, e) => { OnHandHistoryDetailsClick(); };

                this.IconHandHistoryDetails = new Image
                {
                    Source = "icon_hh.png",
                    WidthRequest = App.ConvertWidthPixelsToDp(64),
                    HeightRequest = App.ConvertHeightPixelsToDp(64),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = App.ConvertWidthPixelsToDp(360) * (-1),
                    TranslationY = App.ConvertHeightPixelsToDp(595)
                };
                this.IconHandHistoryDetails.GestureRecognizers.Add(this.IconHandHistoryDetailsRecognizer);
                Grid.SetRow(this.IconHandHistoryDetails, 0);
                Grid.SetRowSpan(this.IconHandHistoryDetails, 2);
                Grid.SetColumn(this.IconHandHistoryDetails, 0);
                this.MainGridLayout.Children.Add(this.IconHandHistoryDetails);

                /*----------------------------Watcher Icons-------------------------*/
                this.WatcherIconRecognizer.Tapped += (sender, e) => { OnWatcherPopupClick(); };

                // Sits 590 down rather than 595 like the other three icons, and mirrors the
                // details icon on the right.
                this.IconWatcher = new Image
                {
                    Source = "icon_watcher.png",
                    WidthRequest = App.ConvertWidthPixelsToDp(64),
                    HeightRequest = App.ConvertHeightPixelsToDp(64),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = App.ConvertWidthPixelsToDp(360),
                    TranslationY = App.ConvertHeightPixelsToDp(590)
                };
                this.IconWatcher.GestureRecognizers.Add(this.WatcherIconRecognizer);
                Grid.SetRow(this.IconWatcher, 0);
                Grid.SetRowSpan(this.IconWatcher, 2);
                Grid.SetColumn(this.IconWatcher, 0);
                this.MainGridLayout.Children.Add(this.IconWatcher);
            }
            catch (Exception e)
            {
                // The same message goes both to the trace log and to the console.
                ModCommon.TraceLog("Error GameTable ChatAndMenuIcon : " + e.Message);
                ModCommon.ConsoleWriteLine("Error GameTable ChatAndMenuIcon : " + e.Message);
            }
        }

        /// <summary>
        /// Closes the table menu when the table background is tapped while the menu is visible.
        /// objGameTableMenuOption must be non-null when a tap arrives.
        /// </summary>
        private void OnTableBgRecognizer(object sender, EventArgs e)
        {
            if (this.objGameTableMenuOption.IsVisible)
            {
                this.objGameTableMenuOption.IsVisible = false;
            }
        }

        /// <summary>
        /// Creates MainGridLayout and makes it the page Content, so it must run before every other
        /// builder. The two rows split the height 92:8; on a page 1000 units tall, row 0 gets 920
        /// and row 1 gets 80. The single 140-star column takes the full width.
        /// </summary>
        public void TableBackground()
        {
            try
            {
                // The handler is attached to the recognizer field, and the recognizer is then put
                // on the new grid, so any tap that reaches the grid can close the menu.
                this.TableBgRecognizer.Tapped += (sender, e) => { OnTableBgRecognizer(sender, e); };
                this.MainGridLayout = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Inserting at indexes 0 and 1 on a new grid gives the same order as adding the
                // rows.
                this.MainGridLayout.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(92, GridUnitType.Star) });
		        this.MainGridLayout.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
                this.MainGridLayout.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(140, GridUnitType.Star) });
                
                this.MainGridLayout.GestureRecognizers.Add(TableBgRecognizer);
                // The static base image is added first, so every later child draws on top of it.
                this.MainTableBackgroundImage = new Image()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = App.ConvertHeightPixelsToDp(1920),
                    WidthRequest = App.ConvertWidthPixelsToDp(1080),
                    Aspect = Aspect.Fill,
                    Source = "Tablebgmain.png"
                };
                Grid.SetRow(this.MainTableBackgroundImage, 0);
                Grid.SetRowSpan(this.MainTableBackgroundImage, 2);
                Grid.SetColumn(this.MainTableBackgroundImage, 0);
                this.MainGridLayout.Children.Add(MainTableBackgroundImage);
                
                this.TableBackgroundImage = new Image()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Aspect = Aspect.Fill
                };
                // The string format appends the extension to the bound name; for example,
                // "CobraGameTable1" becomes "CobraGameTable1.png". This image is added after the
                // base image, so the themed table covers it.
                this.TableBackgroundImage.SetBinding(Image.SourceProperty, new Binding("TableBackground", stringFormat: "{0}.png"));
                Grid.SetRow(this.TableBackgroundImage, 0);
                Grid.SetRowSpan(this.TableBackgroundImage, 2);
                Grid.SetColumn(this.TableBackgroundImage, 0);
                this.MainGridLayout.Children.Add(this.TableBackgroundImage);

                // Assigning Content makes the grid the page's root; views added to it later still
                // appear because they join this same grid.
                Content = this.MainGridLayout;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("TableBackground Init : " + e.Message);
            }

        }

        /// <summary>
        /// Adds four text labels to row 0 only, the 92-star row. The table name and pot amount are
        /// centred and lifted upward; the hand ID is at the top left and the history code at the
        /// top right, both moved down by a converted 160.
        /// </summary>
        public void TableInfo()
        {
            try
            {
                //Table name
                this.lblTableName = new NativeLabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize12,
                    TextColor = Color.FromHex("#FFFFFF"),
                    TranslationX = 0,
                    FontFamily = "RobotoRegular",
                    IsVisible = true,
                    Opacity = .6,
                    TranslationY = App.ConvertHeightPixelsToDp(420) * (-1)
                    
                };
                // Has no explicit source, so it follows the page BindingContext and also picks up
                // later changes to it.
                this.lblTableName.SetBinding(NativeLabel.TextProperty,
                        new Binding("TableNameId"));
                Grid.SetRow(this.lblTableName, 0);
                Grid.SetColumn(this.lblTableName, 0);
                this.MainGridLayout.Children.Add(this.lblTableName); 
         
                //Cobrafees
                this.lblCobraFees = new NativeLabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize12,
                    TextColor = Color.FromHex("#FFFFFF"),
                    TranslationX = 0,
                    FontFamily = "RobotoRegular",
                    IsVisible = true,
                    Opacity = .6,
                    TranslationY = App.ConvertHeightPixelsToDp(375) * (-1)
                };

                // Converts PotAmount with ObjCurrencyConverter before formatting it, for example
                // "Pot Amount: " followed by the converted text. When BindingContext is already
                // set, passing it as the source ties this binding to that object rather than to
                // later context changes.
                this.lblCobraFees.SetBinding(NativeLabel.TextProperty,
                    new Binding("PotAmount", converter: this.ObjCurrencyConverter, stringFormat: "Pot Amount: {0}", source: this.BindingContext));
                // This opacity binding replaces the .6 default with whatever ObjOpacityConverter
                // derives from PotAmount.
                this.lblCobraFees.SetBinding(NativeLabel.OpacityProperty,
                    new Binding("PotAmount", converter: this.ObjOpacityConverter));

                Grid.SetRow(this.lblCobraFees, 0);
                Grid.SetColumn(this.lblCobraFees, 0);
                this.MainGridLayout.Children.Add(this.lblCobraFees);


                // Shows the hand number at the top left in green.
                this.lblHandnumber = new NativeLabel
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize13,
                    TextColor = Color.FromHex("#BCFF55"),
                    TranslationX = App.ConvertWidthPixelsToDp(15),
                    FontFamily = "RobotoRegular",
                    IsVisible = true,
                    TranslationY = App.ConvertHeightPixelsToDp(160)
                };
                // "F0" prints a number with no decimals; for example, 12345.0 shows as "Hand ID:
                // 12345".
                this.lblHandnumber.SetBinding(NativeLabel.TextProperty,
                    new Binding("ThisHandId", stringFormat: "Hand ID: {0:F0}", source: this.BindingContext));
                Grid.SetRow(this.lblHandnumber, 0);
                Grid.SetColumn(this.lblHandnumber, 0);
                this.MainGridLayout.Children.Add(this.lblHandnumber);


                // Shows the history code at the top right, shifted left by a converted 25 so it
                // does not touch the edge.
                this.lblCbrNo = new NativeLabel
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CustomeFontName = "cmunssdc",
                    FontSize = App.DefaultFontSize13,
                    TextColor = Color.FromHex("#BCFF55"),
                    TranslationX = App.ConvertWidthPixelsToDp(25) * (-1),
                    FontFamily = "RobotoRegular",
                    IsVisible = true,
                    TranslationY = App.ConvertHeightPixelsToDp(160)
                };
                // Binds without a converter or format, so the code appears exactly as the property
                // holds it.
                this.lblCbrNo.SetBinding(NativeLabel.TextProperty,
                    new Binding("HistoryUniqueCode", source: this.BindingContext));
                Grid.SetRow(this.lblCbrNo, 0);
                Grid.SetColumn(this.lblCbrNo, 0);
                this.MainGridLayout.Children.Add(this.lblCbrNo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Tableinfo Init : " + ex.Message);
            }
        }

        /// <summary>
        /// After the base call, iOS waits 200 ms and then turns on the safe area on the main
        /// thread. Other platforms do only the base call.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (Device.RuntimePlatform == "iOS")
                {
                   // Because the method is async void, the wait does not hold up the page
                   // appearing. The try still catches errors raised after the await.
                   await Task.Delay(200);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
                         
                    });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("CobraGametable.cs OnAppearing : " + ex.Message);
            }
        }
    }
}
