/*
 * Builds a horizontal tab bar as a one-row Grid, with a lobby icon on the left, a horizontally
 * scrolling strip of table cards in the middle and an exit icon on the right. The constructor runs
 * AddControl, which lays out the columns and calls AddListViewControl to build the card strip. It
 * then sets the bar as its own BindingContext, so the icon bindings read the bindable properties
 * declared here. Each card is built from one DataTemplate whose content depends on the
 * IsCobraTable field, and all cards share one tap recognizer that reports the tapped table's ID
 * through TabCardCommand. Taps on the two icons play a short fade and then raise LobbyClicked or
 * CloseBtnClicked.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using BraroDex.Models;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using Lottie.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
    /// <summary>
    /// Dispose releases only the handle field; child views and tap subscriptions are left as they
    /// are.
    /// </summary>
    public class CSTMultiTableTabBar : Grid, IDisposable
    {
        /// <summary>
        /// The registered name is CobraTableIconSource, which is also the string path AddControl
        /// binds to. That path resolves through the CLR property below because the bar is its own
        /// BindingContext. The default icon is shown until a caller sets another source.
        /// </summary>
        public static readonly BindableProperty IsCobraTableProperty =
             BindableProperty.Create("CobraTableIconSource", typeof(string), typeof(CSTMultiTableTabBar), "IconMainLobby_TableTab.png");

        /// <summary>
        /// The default is 88 source pixels converted by height, and the value is bound to
        /// IconUser's HeightRequest, so setting IconUserHeight resizes the lobby icon.
        /// </summary>
        public static readonly BindableProperty CustomHeightProperty =
         BindableProperty.Create("IconUserHeight", typeof(double), typeof(CSTMultiTableTabBar), App.ConvertHeightPixelsToDp(88f));

        /// <summary>
        /// The default is the same 88 pixels but converted by width, and the value is bound to
        /// IconUser's WidthRequest.
        /// </summary>
        public static readonly BindableProperty CustomWidthProperty =
         BindableProperty.Create("IconUserWidth", typeof(double), typeof(CSTMultiTableTabBar), App.ConvertWidthPixelsToDp(88f));

        /// <summary>
        /// Raised with the TableID of the tapped card, and not raised when that card's
        /// BindingContext is null.
        /// </summary>
        public event TabCardCommandDelegate TabCardCommand;

        Image IconUser, IconClose;
        ScrollView ScrlGameTableList;
        /// <summary>
        /// Holds the repeated card items. It is created in AddListViewControl, so
        /// AddMessaginCenterForTopCards needs that method to have run first.
        /// </summary>
        CSTStackLayout GameTableListHeader;
        DataTemplate ListDataTemplate;
        /// <summary>
        /// Read inside the DataTemplate factory each time a card is built, not when the template is
        /// created, so a change affects only cards built afterwards. False gives seven player-card
        /// images and true gives a table-name label.
        /// </summary>
        public bool IsCobraTable;
        bool disposed;
        /// <summary>
        /// One converter instance is shared by the visibility bindings of all seven card images in
        /// every card.
        /// </summary>
        MultiTableCardConverter ObjMultiTableCardConverter = new MultiTableCardConverter();
        public event EventHandler LobbyClicked;
        public event MultiTabBarClose CloseBtnClicked;

        TapGestureRecognizer HomeIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer CloseIconRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// Each recognizer is subscribed once in AddControl. CardItemRecognizer is added to every
        /// card grid the template builds, so one handler serves all cards and tells them apart by
        /// the sender's BindingContext.
        /// </summary>
        TapGestureRecognizer CardItemRecognizer = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
        /// <summary>
        /// Created with a zero pointer and ownsHandle set to false, so disposing it releases no
        /// native handle; Dispose(bool) is its only user.
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        public string CobraTableIconSource
        {
            get { return (string)GetValue(IsCobraTableProperty); }
            set { SetValue(IsCobraTableProperty, value); }
        }

        public double IconUserHeight
        {
            get { return (double)GetValue(CustomHeightProperty); }
            set { SetValue(CustomHeightProperty, value); }
        }

        public double IconUserWidth
        {
            get { return (double)GetValue(CustomWidthProperty); }
            set { SetValue(CustomWidthProperty, value); }
        }
        /// <summary>
        /// AddControl runs before BindingContext is set, so the icon bindings created there resolve
        /// only once the last line makes the bar its own context. The bound height and width then
        /// replace the initial size requests.
        /// </summary>
        public CSTMultiTableTabBar()
        {
            AddControl();
            RowSpacing = 0;
            ColumnSpacing = 0;
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;
            Padding = (Thickness)0;
            BindingContext = this;
        }

        public void AddControl()
        {
            try
            {
                // One star row and three star columns of 15, 70 and 15 split the width; for a bar
                // 400 dp wide that gives 60, 280 and 60 dp to the lobby icon, card strip and exit
                // icon.
                RowDefinitions.Insert(0, new RowDefinition() { Height = new GridLength(100, GridUnitType.Star) });
                ColumnDefinitions.Insert(0, new ColumnDefinition() { Width = new GridLength(15, GridUnitType.Star) });
                ColumnDefinitions.Insert(1, new ColumnDefinition() { Width = new GridLength(70, GridUnitType.Star) });
                ColumnDefinitions.Insert(2, new ColumnDefinition() { Width = new GridLength(15, GridUnitType.Star) });

                #region User Profile Icon

                // AddControl adds handlers and children each time it runs, so it must run only
                // once per bar, as the constructor does.
                HomeIconRecognizer.Tapped += (sender, e) => OnIconLobby(sender, e);
                IconUser = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0,
                    HeightRequest = App.ConvertHeightPixelsToDp(88),
                    WidthRequest = App.ConvertHeightPixelsToDp(88)
                };
                IconUser.GestureRecognizers.Add(HomeIconRecognizer);
                // Source, height and width come from this bar's own bindable properties through
                // the BindingContext set in the constructor.
                IconUser.SetBinding(Image.SourceProperty, "CobraTableIconSource");
                IconUser.SetBinding(VisualElement.HeightRequestProperty, "IconUserHeight");
                IconUser.SetBinding(VisualElement.WidthRequestProperty, "IconUserWidth");

                SetRow(IconUser, 0);
                SetColumn(IconUser, 0);
                Children.Add(IconUser);

                #endregion

                #region Top Cards

                CardItemRecognizer.Tapped += (sender, e) => CardItemTapped(sender, e);

                // Fills column 1 with the scrolling card strip; where it appears is decided by
                // column placement, not by this call coming between the two icons.
                AddListViewControl();

                #endregion

                #region Close Icon
                CloseIconRecognizer.Tapped += (sender, e) => OnIconClose();
                // Unlike the lobby icon, the exit icon has a fixed source and a fixed 90-pixel
                // size with no bindings.
                IconClose = new Image
                {
                    Source = "Icon_ExitTable.png",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = 0,
                    HeightRequest = App.ConvertHeightPixelsToDp(90),
                    WidthRequest = App.ConvertHeightPixelsToDp(90)
                };
                IconClose.GestureRecognizers.Add(CloseIconRecognizer);
                SetRow(IconClose, 0);
                SetColumn(IconClose, 2);
                Children.Add(IconClose);

                #endregion
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Adds the ListView to Tab Bar
        /// </summary>
        public void AddListViewControl()
        {
            // Scrolls horizontally so that cards beyond the width of the 70-percent middle column
            // can still be reached.
            ScrlGameTableList = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                Padding = (Thickness)0,
            };

            GameTableListHeader = new CSTStackLayout()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                TranslationX = 0,
                TranslationY = 0,
                Padding = (Thickness)0,
            };

            // The factory runs for each item the strip creates. Every view it builds is placed in
            // column 1 of a per-card grid, so the background image, the cards or name label, and
            // the bell overlap in the same cell.
            ListDataTemplate = new DataTemplate(() =>
            {
                Grid ImageTemplateGrid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Padding = (Thickness)0,
                };
                // A fixed 90-pixel row and columns of 5, 208 and 5 pixels make each card 218
                // converted pixels wide, with the 5-pixel columns acting as gaps between
                // neighbouring cards.
                ImageTemplateGrid.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(90), GridUnitType.Absolute) });
                ImageTemplateGrid.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(5), GridUnitType.Absolute) });
                ImageTemplateGrid.ColumnDefinitions.Insert(1, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(208), GridUnitType.Absolute) });
                ImageTemplateGrid.ColumnDefinitions.Insert(2, new ColumnDefinition { Width = new GridLength(App.ConvertWidthPixelsToDp(5), GridUnitType.Absolute) });

                Image imgMain = new Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = App.ConvertHeightPixelsToDp(87),
                    WidthRequest = App.ConvertWidthPixelsToDp(207)
                };
                // HighLightCard supplies the card's background image from the item bound to this
                // grid.
                imgMain.SetBinding(Image.SourceProperty, "HighLightCard", BindingMode.Default);
                ImageTemplateGrid.Children.Add(imgMain, 1, 0);

                #region Player Cards
                if (!IsCobraTable)
                {
                    // Negative spacing makes neighbouring card images overlap. Seven images of
                    // 33.6 pixels with six overlaps of 6 take 235.2 minus 36, or 199.2 pixels (in
                    // the values passed to the converters), which fits within the 208-pixel middle
                    // column.
                    StackLayout StackCards = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = App.ConvertWidthPixelsToDp(6) * -1,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };

                    Image img1 = new Image();
                    img1.HeightRequest = App.ConvertHeightPixelsToDp(57.6f);
                    img1.WidthRequest = App.ConvertWidthPixelsToDp(33.6f);
                    img1.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    img1.VerticalOptions = LayoutOptions.CenterAndExpand;
                    img1.SetBinding(Image.SourceProperty, new Binding("PlayerCard1"));
                    // Visibility comes from the same PlayerCard1 value through the shared
                    // converter, so each of the seven slots is shown or hidden per item by that
                    // converter's result.
                    img1.SetBinding(VisualElement.IsVisibleProperty, new Binding("PlayerCard1", converter: ObjMultiTableCardConverter));
                    StackCards.Children.Add(img1);

                    Image img2 = new Image();
                    img2.HeightRequest = App.ConvertHeightPixelsToDp(57.6f);
                    img2.WidthRequest = App.ConvertWidthPixelsToDp(33.6f);
                    img2.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    img2.VerticalOptions = LayoutOptions.CenterAndExpand;
                    img2.SetBinding(Image.SourceProperty, new Binding("PlayerCard2"));
                    img2.SetBinding(VisualElement.IsVisibleProperty, new Binding("PlayerCard2", converter: ObjMultiTableCardConverter));
                    StackCards.Children.Add(img2);

                    Image img3 = new Image();
                    img3.HeightRequest = App.ConvertHeightPixelsToDp(57.6f);
                    img3.WidthRequest = App.ConvertWidthPixelsToDp(33.6f);
                    img3.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    img3.VerticalOptions = LayoutOptions.CenterAndExpand;
                    img3.SetBinding(Image.SourceProperty, new Binding("PlayerCard3"));
                    img3.SetBinding(VisualElement.IsVisibleProperty, new Binding("PlayerCard3", converter: ObjMultiTableCardConverter));
                    StackCards.Children.Add(img3);

                    Image img4 = new Image();
                    img4.HeightRequest = App.ConvertHeightPixelsToDp(57.6f);
                    img4.WidthRequest = App.ConvertWidthPixelsToDp(33.6f);
                    img4.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    img4.VerticalOptions = LayoutOptions.CenterAndExpand;
                    img4.SetBinding(Image.SourceProperty, new Binding("PlayerCard4"));
                    img4.SetBinding(VisualElement.IsVisibleProperty, new Binding("PlayerCard4", converter: ObjMultiTableCardConverter));
                    StackCards.Children.Add(img4);

                    Image img5 = new Image();
                    img5.HeightRequest = App.ConvertHeightPixelsToDp(57.6f);
                    img5.WidthRequest = App.ConvertWidthPixelsToDp(33.6f);
                    img5.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    img5.VerticalOptions = LayoutOptions.CenterAndExpand;
                    img5.SetBinding(Image.SourceProperty, new Binding("PlayerCard5"));
                    img5.SetBinding(VisualElement.IsVisibleProperty, new Binding("PlayerCard5", converter: ObjMultiTableCardConverter));
                    StackCards.Children.Add(img5);

                    Image img6 = new Image();
                    img6.HeightRequest = App.ConvertHeightPixelsToDp(57.6f);
                    img6.WidthRequest = App.ConvertWidthPixelsToDp(33.6f);
                    img6.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    img6.VerticalOptions = LayoutOptions.CenterAndExpand;
                    img6.SetBinding(Image.SourceProperty, new Binding("PlayerCard6"));
                    img6.SetBinding(VisualElement.IsVisibleProperty, new Binding("PlayerCard6", converter: ObjMultiTableCardConverter));
                    StackCards.Children.Add(img6);

                    Image img7 = new Image();
                    img7.HeightRequest = App.ConvertHeightPixelsToDp(57.6f);
                    img7.WidthRequest = App.ConvertWidthPixelsToDp(33.6f);
                    img7.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    img7.VerticalOptions = LayoutOptions.CenterAndExpand;
                    img7.SetBinding(Image.SourceProperty, new Binding("PlayerCard7"));
                    img7.SetBinding(VisualElement.IsVisibleProperty, new Binding("PlayerCard7", converter: ObjMultiTableCardConverter));
                    StackCards.Children.Add(img7);

                    ImageTemplateGrid.Children.Add(StackCards, 1, 0);
                }
                #endregion
                #region Table Name for Cobra Table
                else
                {
                    // For cobra tables the middle cell shows the item's TableName instead of
                    // cards, truncated at the tail when it is wider than 175 pixels.
                    NativeLabel tableNameLabel = new NativeLabel()
                    {
                        TextColor = Color.White,
                        FontSize = App.DefaultFontSize11,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        WidthRequest = App.ConvertWidthPixelsToDp(175),
                        HeightRequest = App.ConvertHeightPixelsToDp(50),
                        TranslationX = 0,
                        TranslationY = 0,
                        Opacity = 0.9
                    };
                    BiDi.SetHeight(tableNameLabel, 50);
                    BiDi.SetWidth(tableNameLabel, 175);
                    tableNameLabel.SetBinding(Label.TextProperty, new Binding("TableName"));
                    ImageTemplateGrid.Children.Add(tableNameLabel, 1, 0);
                }
                #endregion

                // Two variables are declared here, and the bell loops and plays on its own. Only
                // its visibility changes, following the item's IsSelected value.
                AnimationView BellAnimation, AnimationViewBell = new AnimationView()
                {
                    Animation = "toptablebell3.json",
                    Loop = true,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 40,
                    HeightRequest = 40,
                    AutoPlay = true,
                };
                BellAnimation = AnimationViewBell;
                BellAnimation.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
                ImageTemplateGrid.Children.Add(BellAnimation, 1, 0);

                // The shared recognizer is attached to this grid, so the sender in CardItemTapped
                // is the grid and its BindingContext is the card item.
                ImageTemplateGrid.GestureRecognizers.Add(CardItemRecognizer);

                // The grid is returned wrapped in a ViewCell, which is what the template hands to
                // GameTableListHeader.
                var cell = new ViewCell { View = ImageTemplateGrid };
                return cell;

            });

            // The strip's items are built from this template, and the ScrollView then hosts the
            // stack as its only content.
            GameTableListHeader.ItemContent = ListDataTemplate;
            ScrlGameTableList.Content = GameTableListHeader;

            SetRow(ScrlGameTableList, 0);
            SetColumn(ScrlGameTableList, 1);
            Children.Add(ScrlGameTableList);
        }

        /// <summary>
        /// Custom StackLayout will notifying messagin center for card update
        /// </summary>
        public void AddMessaginCenterForTopCards()
        {
            try
            {
                // GameTableListHeader is created in AddListViewControl, which the constructor
                // runs, so this call is valid at any time after construction. Errors are caught
                // and ignored.
                GameTableListHeader.CreateMessaginCenter();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Close Button Image clicked
        /// </summary>
        async void OnIconClose()
        {
            try
            {
                // The icon dims to 30 percent and back over two 150 ms fades, and the event is
                // raised only after both finish, so handlers run about 300 ms after the tap.
                await IconClose.FadeTo(0.3, 150, Easing.CubicOut);
                await IconClose.FadeTo(1, 150, Easing.CubicIn);
                // Any exception from the fades or from the CloseBtnClicked handlers is caught and
                // logged with this method's name.
                CloseBtnClicked();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTMultiTableTabBar-OnIconClose " + ex.Message);
            }
        }
        /// <summary>
        /// Btn Pressed event of Card
        /// </summary>
        /// <param name="sender">Grid</param>
        /// <param name="args">E</param>
        void CardItemTapped(object sender, EventArgs args)
        {
            try
            {
                // The sender is the card grid that carries the shared recognizer. A BindingContext
                // that is not a PlayerCards throws on the cast and is logged, while a null one is
                // skipped by the check below.
                var ItemCard = (PlayerCards)((Grid)sender).BindingContext;
                if (ItemCard != null)
                {
                    // Only the table ID leaves the bar, and nothing happens when no one has
                    // subscribed.
                    TabCardCommand?.Invoke(ItemCard.TableID);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTMultiTableTabBar-CardItemTapped " + ex.Message);
            }
        }
        /// <summary>
        /// Home Button Image clicked
        /// </summary>
        async void OnIconLobby(object sender, EventArgs args)
        {
            try
            {
                // Plays the same 300 ms fade as the exit icon, then forwards the tap's sender and
                // args to LobbyClicked.
                await IconUser.FadeTo(0.3, 150, Easing.CubicOut);
                await IconUser.FadeTo(1, 150, Easing.CubicIn);
                LobbyClicked(sender, args);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTMultiTableTabBar-OnIconLobby " + ex.Message);
            }
        }

        ~CSTMultiTableTabBar()
        {
            // The finalizer goes through the public Dispose, which ends in Dispose(true).
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after an explicit Dispose keeps the finalizer from running
            // Dispose a second time.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls no-ops, so the handle is disposed at most once.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }
}
