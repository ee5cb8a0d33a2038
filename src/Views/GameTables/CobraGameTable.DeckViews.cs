/*
 * Builds the deck area of the Cobra table page: the closed deck label and card, a notification
 * label, a countdown label, a discarded-cards label above a horizontal row of seven discard slots,
 * a table message label, and a pick card. Every element goes into the same cell of MainGridLayout
 * and is centred there, so elements are placed only by their TranslationY offset from the centre;
 * negative values move them up. Each binding takes as its source the object in the page's
 * BindingContext at the moment this runs, so BindingContext must be set before the call. Replacing
 * BindingContext afterwards does not retarget these bindings.
 */
using System;
using Xamarin.Forms;
using BraroDex.NativeControls;
using BraroDex.Views.GameTables;
using BraroDex.Views.GameTables.CobraSubViews;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.GameTables
{

    public partial class CobraGameTable : ContentPage, IDisposable
    {
        #region Add CloseDeck And DiscardedCards
        /// <summary>
        /// Creates the controls, assigns them to the page fields, and adds them to MainGridLayout.
        /// The order of the Children.Add calls sets the stacking order, since later children of a
        /// Grid are drawn above earlier ones in the same cell. PickCard is added last and sits at
        /// the same offset as CloseDeckCard, so it covers the closed deck whenever both are
        /// visible.
        /// </summary>
        void AddCloseDeckAndDiscardedCards()
        {
            // One try block covers the whole build. If any step throws, the controls already added
            // stay in the grid, and the fields assigned after the failing step keep their previous
            // values.
            try
            {
                // Caption above the closed deck card. Sizes and offsets are given in pixels and
                // converted to dp by the App helpers. For example, the offset of 165 px becomes a
                // dp value that is then negated to lift the label above the centre. The 8-digit
                // hex colour is ARGB, which makes the background a faint translucent black behind
                // the white text.
                lblClosedDeck = new NativeLabel()
                {
                    Text = "CLOSED DECK",
                    TextColor = Color.White,
                    FontSize = App.DefaultFontSize14,
                    BackgroundColor = Color.FromHex("#2B000000"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(300),
                    HeightRequest = App.ConvertHeightPixelsToDp(60),
                    TranslationX = 0,
                    TranslationY = (App.ConvertHeightPixelsToDp(165)) * -1,
                    Opacity = 0.6,
                };
                // Row 0 with a span of 2 and column 0 is the shared cell used by every element
                // built here. The controls overlap by design and are separated only by their
                // translations, so giving one of them a different row or span would move it out of
                // that common reference point.
                Grid.SetRow(lblClosedDeck, 0);
                Grid.SetRowSpan(lblClosedDeck, 2);
                Grid.SetColumn(lblClosedDeck, 0);
                // The Binding arguments are path, mode, converter, converter parameter, string
                // format and source. Passing BindingContext as the source fixes the binding to the
                // current view model instead of letting it follow the label's inherited context.
                lblClosedDeck.SetBinding(IsVisibleProperty, new Binding("IsClosedDeckVisible", BindingMode.Default, null, null, null, BindingContext));
                MainGridLayout.Children.Add(lblClosedDeck);

                // The closed deck card cannot be dragged or dropped onto. Its CardID and its
                // Model's CardID are both set to the same literal, so anything reading either one
                // sees the same identifier. It sits 310 px (converted) above the centre, higher
                // than its caption at 165 px.
                CloseDeckCard = new CSTCobraCard()
                {
                    IsDraggable = false,
                    IsDroppable = false,
                    CardID = "CLOSEDDECK",
                    ImageSource1 = "backcard3.png",
                    InitAnimation = false,
                    TranslationX = 0,
                    TranslationY = (App.ConvertHeightPixelsToDp(310)) * -1,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Model = new ViewModels.CobraGameTable.CobraCard()
                    {
                        CardID = "CLOSEDDECK",
                    },
                };
                // A tap on the closed deck goes to the view model's shared ItemTappedCommand. The
                // discard slots bind the same command, so it must tell the cards apart, for
                // example by their CardID values.
                CloseDeckCard.SetBinding(CSTCobraCard.ItemTapCommandProperty, new Binding("ItemTappedCommand", BindingMode.Default, null, null, null, BindingContext));
                // The card size follows the view model's CollectionCardImageHeight and
                // CollectionCardImageWidth. No fixed size is set in the initializer, so the card's
                // size comes only from these bindings.
                CloseDeckCard.SetBinding(CSTCobraCard.CardImageHeightProperty, new Binding("CollectionCardImageHeight", BindingMode.Default, null, null, null, BindingContext));
                CloseDeckCard.SetBinding(CSTCobraCard.CardImageWidthProperty, new Binding("CollectionCardImageWidth", BindingMode.Default, null, null, null, BindingContext));
                // The card and its caption both bind to IsClosedDeckVisible, so the two always
                // appear and disappear together.
                CloseDeckCard.SetBinding(CSTCobraCard.IsVisibleProperty, new Binding("IsClosedDeckVisible", BindingMode.Default, null, null, null, BindingContext));
                // Binding ImageSource1 to TableDealCard replaces the initial back image with the
                // bound value once the binding supplies one. The initial back image is only what
                // the card shows before that happens.
                CloseDeckCard.SetBinding(CSTCobraCard.ImageSource1Property, new Binding("TableDealCard", BindingMode.Default, null, null, null, BindingContext));
                Grid.SetRow(CloseDeckCard, 0);
                Grid.SetRowSpan(CloseDeckCard, 2);
                Grid.SetColumn(CloseDeckCard, 0);
                MainGridLayout.Children.Add(CloseDeckCard);

                // Notification label, up to three lines with tail truncation and no fixed text.
                // Its box is 200 px tall and centred 80 px above the middle, so it overlaps the
                // area used by lblTableMessage, which is added later and therefore drawn on top.
                lblNotificationMessage = new NativeLabel()
                {
                    TextColor = Color.FromHex("#F0F0F0"),
                    FontSize = App.DefaultFontSize14,
                    BackgroundColor = Color.FromHex("#2B000000"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(650),
                    HeightRequest = App.ConvertHeightPixelsToDp(200),
                    TranslationX = 0,
                    TranslationY = (App.ConvertHeightPixelsToDp(80)) * -1,
                    Opacity = 0.8,
                    MaxLines = 3,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                Grid.SetRow(lblNotificationMessage, 0);
                Grid.SetRowSpan(lblNotificationMessage, 2);
                Grid.SetColumn(lblNotificationMessage, 0);
                // Visibility and text come from separate view-model properties. Setting the
                // message text alone does not show the label; IsVisibleTableNotificationMessage
                // must also be true.
                lblNotificationMessage.SetBinding(IsVisibleProperty, new Binding("IsVisibleTableNotificationMessage", BindingMode.Default, null, null, null, BindingContext));
                lblNotificationMessage.SetBinding(Label.TextProperty, new Binding("TableNotificationmessages", BindingMode.Default, null, null, null, BindingContext));
                MainGridLayout.Children.Add(lblNotificationMessage);


                // Countdown label drawn below the centre (positive offset of 175 px) in a large
                // bold yellow font. The font is selected through the NativeLabel CustomeFontName
                // property. The label has a transparent background and no visibility binding.
                lblTimerOntable = new NativeLabel()
                {
                    TextColor = Color.FromHex("#EBC40A"),
                    FontSize = App.DefaultFontSize45,
                    BackgroundColor = Color.Transparent,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(500),
                    HeightRequest = App.ConvertHeightPixelsToDp(115),
                    TranslationX = 0,
                    TranslationY = (App.ConvertHeightPixelsToDp(175)),
                    CustomeFontName = "digital-7",
                    FontAttributes = FontAttributes.Bold,
                    Opacity = 0.9,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                Grid.SetRow(lblTimerOntable, 0);
                Grid.SetRowSpan(lblTimerOntable, 2);
                Grid.SetColumn(lblTimerOntable, 0);
                // Only the text is bound. The label stays visible at all times and looks empty
                // whenever TableWattingTimeText is empty or null.
                lblTimerOntable.SetBinding(Label.TextProperty, new Binding("TableWattingTimeText", BindingMode.Default, null, null, null, BindingContext));
                MainGridLayout.Children.Add(lblTimerOntable);

                // Caption for the discard row, placed at 345 px below the centre. That is lower
                // than the discard stack at 185 px, so the caption sits under the cards.
                lblDiscardedCards = new NativeLabel()
                {
                    Text = "DISCARDED CARDS",
                    FontSize = App.DefaultFontSize14,
                    TextColor = Color.White,
                    BackgroundColor = Color.FromHex("#2B000000"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(400),
                    HeightRequest = App.ConvertHeightPixelsToDp(60),
                    TranslationX = 0,
                    TranslationY = (App.ConvertHeightPixelsToDp(345)),
                    Opacity = 0.6,
                };
                // Same shared cell as the other controls; only the translation separates this
                // caption from the discard row.
                Grid.SetRow(lblDiscardedCards, 0);
                Grid.SetRowSpan(lblDiscardedCards, 2);
                Grid.SetColumn(lblDiscardedCards, 0);
                // Uses the same visibility property as StackDiscardedCards, so the caption and the
                // row of slots show and hide together.
                lblDiscardedCards.SetBinding(IsVisibleProperty, new Binding("IsStackDiscardedCardsVisible", BindingMode.Default, null, null, null, BindingContext));
                MainGridLayout.Children.Add(lblDiscardedCards);

                // Horizontal row that holds the seven discard slots, 15 px (converted) apart. Its
                // height is the rummy deck card height plus 10 px converted to dp, which leaves a
                // small margin above the card image. Its width is not set here and is bound later
                // to StackDiscardedCardsWidth.
                StackDiscardedCards = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = App.ConvertWidthPixelsToDp(15),
                    HeightRequest = ModCommon.GetRummyDeckCardHeight() + App.ConvertHeightPixelsToDp(10),
                    Padding = new Thickness(0, 0),
                    Margin = new Thickness(0, 0, 0, 0),
                    TranslationX = 0,
                    TranslationY = (App.ConvertHeightPixelsToDp(185)),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };

                // First of seven identical discard slots, which differ only in the digit used in
                // their CardID and binding paths. Each slot starts hidden with an empty image and
                // is sized from the ModCommon deck card dimensions. Those starting values apply
                // only until the bindings below supply their own.
                DiscardedCard1 = new CSTCobraCard
                {
                    IsDraggable = false,
                    IsDroppable = false,
                    CardID = "DISCARDEDCARD1",
                    ImageSource1 = "",
                    IsVisible = false,
                    InitAnimation = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    CardImageHeight = ModCommon.GetRummyDeckCardHeight(),
                    CardImageWidth = ModCommon.GetRummyDeckCardWidth(),
                };
                // The slot's Model comes from DiscardedCardModel1, and its visibility is
                // controlled separately by DiscardedCard1Visible. The view model can therefore
                // hide a slot without clearing its model.
                DiscardedCard1.SetBinding(CSTCobraCard.ModelProperty, new Binding("DiscardedCardModel1", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard1.SetBinding(CSTCobraCard.IsVisibleProperty, new Binding("DiscardedCard1Visible", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard1.SetBinding(CSTCobraCard.ItemTapCommandProperty, new Binding("ItemTappedCommand", BindingMode.Default, null, null, null, BindingContext));
                // These size bindings override the CardImageHeight and CardImageWidth given in the
                // initializer. The stack height, however, is still derived from
                // GetRummyDeckCardHeight.
                DiscardedCard1.SetBinding(CSTCobraCard.CardImageHeightProperty, new Binding("CollectionCardImageHeight", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard1.SetBinding(CSTCobraCard.CardImageWidthProperty, new Binding("CollectionCardImageWidth", BindingMode.Default, null, null, null, BindingContext));
                // The image path goes through the model: DiscardedCardModel1.ImageSource1.
                // Replacing the model object, or changing that model's ImageSource1, can both
                // update the picture, as long as the objects involved raise change notifications.
                DiscardedCard1.SetBinding(CSTCobraCard.ImageSource1Property, new Binding("DiscardedCardModel1.ImageSource1", BindingMode.Default, null, null, null, BindingContext));
                StackDiscardedCards.Children.Add(DiscardedCard1);

                // Second slot, built the same way as the first; its paths end in 2 and its CardID
                // is DISCARDEDCARD2.
                DiscardedCard2 = new CSTCobraCard
                {
                    IsDraggable = false,
                    IsDroppable = false,
                    CardID = "DISCARDEDCARD2",
                    ImageSource1 = "",
                    IsVisible = false,
                    InitAnimation = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    CardImageHeight = ModCommon.GetRummyDeckCardHeight(),
                    CardImageWidth = ModCommon.GetRummyDeckCardWidth(),
                };
                // Same binding set as slot one, pointed at the model and visibility properties
                // numbered 2.
                DiscardedCard2.SetBinding(CSTCobraCard.ModelProperty, new Binding("DiscardedCardModel2", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard2.SetBinding(CSTCobraCard.IsVisibleProperty, new Binding("DiscardedCard2Visible", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard2.SetBinding(CSTCobraCard.ItemTapCommandProperty, new Binding("ItemTappedCommand", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard2.SetBinding(CSTCobraCard.CardImageHeightProperty, new Binding("CollectionCardImageHeight", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard2.SetBinding(CSTCobraCard.CardImageWidthProperty, new Binding("CollectionCardImageWidth", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard2.SetBinding(CSTCobraCard.ImageSource1Property, new Binding("DiscardedCardModel2.ImageSource1", BindingMode.Default, null, null, null, BindingContext));
                StackDiscardedCards.Children.Add(DiscardedCard2);

                // Third slot. Its layout values are the same as the earlier slots, so the row
                // spacing stays even.
                DiscardedCard3 = new CSTCobraCard
                {
                    IsDraggable = false,
                    IsDroppable = false,
                    CardID = "DISCARDEDCARD3",
                    ImageSource1 = "",
                    IsVisible = false,
                    InitAnimation = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    CardImageHeight = ModCommon.GetRummyDeckCardHeight(),
                    CardImageWidth = ModCommon.GetRummyDeckCardWidth()
                };
                // Model, visibility, tap command, size and image bindings for slot three,
                // following the same pattern.
                DiscardedCard3.SetBinding(CSTCobraCard.ModelProperty, new Binding("DiscardedCardModel3", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard3.SetBinding(CSTCobraCard.IsVisibleProperty, new Binding("DiscardedCard3Visible", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard3.SetBinding(CSTCobraCard.ItemTapCommandProperty, new Binding("ItemTappedCommand", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard3.SetBinding(CSTCobraCard.CardImageHeightProperty, new Binding("CollectionCardImageHeight", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard3.SetBinding(CSTCobraCard.CardImageWidthProperty, new Binding("CollectionCardImageWidth", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard3.SetBinding(CSTCobraCard.ImageSource1Property, new Binding("DiscardedCardModel3.ImageSource1", BindingMode.Default, null, null, null, BindingContext));
                StackDiscardedCards.Children.Add(DiscardedCard3);

                // Fourth slot. Stack children are laid out in the order they are added, so this
                // slot appears after slots one to three from left to right.
                DiscardedCard4 = new CSTCobraCard
                {
                    IsDraggable = false,
                    IsDroppable = false,
                    CardID = "DISCARDEDCARD4",
                    ImageSource1 = "",
                    IsVisible = false,
                    InitAnimation = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    CardImageHeight = ModCommon.GetRummyDeckCardHeight(),
                    CardImageWidth = ModCommon.GetRummyDeckCardWidth(),
                };
                // Binds slot four to DiscardedCardModel4 and DiscardedCard4Visible, with the same
                // command and size paths as the other slots.
                DiscardedCard4.SetBinding(CSTCobraCard.ModelProperty, new Binding("DiscardedCardModel4", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard4.SetBinding(CSTCobraCard.IsVisibleProperty, new Binding("DiscardedCard4Visible", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard4.SetBinding(CSTCobraCard.ItemTapCommandProperty, new Binding("ItemTappedCommand", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard4.SetBinding(CSTCobraCard.CardImageHeightProperty, new Binding("CollectionCardImageHeight", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard4.SetBinding(CSTCobraCard.CardImageWidthProperty, new Binding("CollectionCardImageWidth", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard4.SetBinding(CSTCobraCard.ImageSource1Property, new Binding("DiscardedCardModel4.ImageSource1", BindingMode.Default, null, null, null, BindingContext));
                StackDiscardedCards.Children.Add(DiscardedCard4);

                // Fifth slot, identical to the others apart from its number.
                DiscardedCard5 = new CSTCobraCard
                {
                    IsDraggable = false,
                    IsDroppable = false,
                    CardID = "DISCARDEDCARD5",
                    ImageSource1 = "",
                    IsVisible = false,
                    InitAnimation = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    CardImageHeight = ModCommon.GetRummyDeckCardHeight(),
                    CardImageWidth = ModCommon.GetRummyDeckCardWidth(),
                };
                // Slot five uses the same bindings with its own numbered model, visibility and
                // image paths.
                DiscardedCard5.SetBinding(CSTCobraCard.ModelProperty, new Binding("DiscardedCardModel5", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard5.SetBinding(CSTCobraCard.IsVisibleProperty, new Binding("DiscardedCard5Visible", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard5.SetBinding(CSTCobraCard.ItemTapCommandProperty, new Binding("ItemTappedCommand", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard5.SetBinding(CSTCobraCard.CardImageHeightProperty, new Binding("CollectionCardImageHeight", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard5.SetBinding(CSTCobraCard.CardImageWidthProperty, new Binding("CollectionCardImageWidth", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard5.SetBinding(CSTCobraCard.ImageSource1Property, new Binding("DiscardedCardModel5.ImageSource1", BindingMode.Default, null, null, null, BindingContext));
                StackDiscardedCards.Children.Add(DiscardedCard5);

                // Sixth slot. Only the property order in the initializer differs from the earlier
                // slots; the values are the same.
                DiscardedCard6 = new CSTCobraCard
                {
                    IsDraggable = false,
                    IsDroppable = false,
                    CardID = "DISCARDEDCARD6",
                    ImageSource1 = "",
                    IsVisible = false,
                    CardImageHeight = ModCommon.GetRummyDeckCardHeight(),
                    CardImageWidth = ModCommon.GetRummyDeckCardWidth(),
                    InitAnimation = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };
                // Binds slot six to its numbered model and visibility properties, and to the
                // shared command and size paths.
                DiscardedCard6.SetBinding(CSTCobraCard.ModelProperty, new Binding("DiscardedCardModel6", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard6.SetBinding(CSTCobraCard.IsVisibleProperty, new Binding("DiscardedCard6Visible", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard6.SetBinding(CSTCobraCard.ItemTapCommandProperty, new Binding("ItemTappedCommand", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard6.SetBinding(CSTCobraCard.CardImageHeightProperty, new Binding("CollectionCardImageHeight", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard6.SetBinding(CSTCobraCard.CardImageWidthProperty, new Binding("CollectionCardImageWidth", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard6.SetBinding(CSTCobraCard.ImageSource1Property, new Binding("DiscardedCardModel6.ImageSource1", BindingMode.Default, null, null, null, BindingContext));
                StackDiscardedCards.Children.Add(DiscardedCard6);

                // Seventh and last slot. The view model exposes exactly seven numbered model and
                // visibility properties, so the row can show at most seven discarded cards.
                DiscardedCard7 = new CSTCobraCard
                {
                    IsDraggable = false,
                    IsDroppable = false,
                    CardID = "DISCARDEDCARD7",
                    ImageSource1 = "",
                    IsVisible = false,
                    CardImageHeight = ModCommon.GetRummyDeckCardHeight(),
                    CardImageWidth = ModCommon.GetRummyDeckCardWidth(),
                    InitAnimation = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };
                // Bindings for slot seven, which complete the row.
                DiscardedCard7.SetBinding(CSTCobraCard.ModelProperty, new Binding("DiscardedCardModel7", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard7.SetBinding(CSTCobraCard.IsVisibleProperty, new Binding("DiscardedCard7Visible", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard7.SetBinding(CSTCobraCard.ItemTapCommandProperty, new Binding("ItemTappedCommand", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard7.SetBinding(CSTCobraCard.CardImageHeightProperty, new Binding("CollectionCardImageHeight", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard7.SetBinding(CSTCobraCard.CardImageWidthProperty, new Binding("CollectionCardImageWidth", BindingMode.Default, null, null, null, BindingContext));
                DiscardedCard7.SetBinding(CSTCobraCard.ImageSource1Property, new Binding("DiscardedCardModel7.ImageSource1", BindingMode.Default, null, null, null, BindingContext));
                StackDiscardedCards.Children.Add(DiscardedCard7);

                // Visibility and width of the whole row come from the view model.
                // HorizontalOptions Center keeps the row centred in the cell whatever width is
                // bound.
                StackDiscardedCards.SetBinding(IsVisibleProperty, new Binding("IsStackDiscardedCardsVisible", BindingMode.Default, null, null, null, BindingContext));
                StackDiscardedCards.SetBinding(StackLayout.WidthRequestProperty, new Binding("StackDiscardedCardsWidth", BindingMode.Default, null, null, null, BindingContext));
                // The stack joins the shared cell only after all seven slots have been added to
                // it.
                Grid.SetRow(StackDiscardedCards, 0);
                Grid.SetRowSpan(StackDiscardedCards, 2);
                Grid.SetColumn(StackDiscardedCards, 0);
                MainGridLayout.Children.Add(StackDiscardedCards);

                // Table message label, up to two lines in a gold colour, centred 75 px above the
                // middle. It is added after lblNotificationMessage, so where the two overlap this
                // one is drawn on top.
                lblTableMessage = new NativeLabel()
                {
                    TextColor = Color.FromHex("#FAD05A"),
                    FontSize = App.DefaultFontSize14,
                    BackgroundColor = Color.FromHex("#2B000000"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(650),
                    HeightRequest = App.ConvertHeightPixelsToDp(100),
                    TranslationX = 0,
                    TranslationY = (App.ConvertHeightPixelsToDp(75)) * -1,
                    Opacity = 0.8,
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                Grid.SetRow(lblTableMessage, 0);
                Grid.SetRowSpan(lblTableMessage, 2);
                Grid.SetColumn(lblTableMessage, 0);
                // As with the notification label, visibility and text are bound separately. Both
                // IsVisibleTableMessage and Tablemessages must be set for a message to appear.
                lblTableMessage.SetBinding(IsVisibleProperty, new Binding("IsVisibleTableMessage", BindingMode.Default, null, null, null, BindingContext));
                lblTableMessage.SetBinding(Label.TextProperty, new Binding("Tablemessages", BindingMode.Default, null, null, null, BindingContext));
                MainGridLayout.Children.Add(lblTableMessage);

                // Pick card at the same 310 px upward offset as CloseDeckCard. Because it is added
                // last, it covers the closed deck card when both are visible. Its CardID and its
                // Model's CardID are set to the same literal.
                PickCard = new CSTCobraCard()
                {
                    IsDraggable = false,
                    IsDroppable = false,
                    CardID = "PICKCARD",
                    ImageSource1 = "backcard3.png",
                    TranslationX = 0,
                    TranslationY = (App.ConvertHeightPixelsToDp(310)) * -1,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    InitAnimation = false,
                    Model = new ViewModels.CobraGameTable.CobraCard()
                    {
                        CardID = "PICKCARD",
                    },
                };
                // Uses the same size and image bindings as CloseDeckCard, so the two cards match
                // exactly when they overlap. Unlike CloseDeckCard, no ItemTapCommand binding is
                // set on it.
                PickCard.SetBinding(CSTCobraCard.CardImageHeightProperty, new Binding("CollectionCardImageHeight", BindingMode.Default, null, null, null, BindingContext));
                PickCard.SetBinding(CSTCobraCard.CardImageWidthProperty, new Binding("CollectionCardImageWidth", BindingMode.Default, null, null, null, BindingContext));
                // Visibility is controlled only by IsVisiblePickCardAnimation, which is separate
                // from IsClosedDeckVisible.
                PickCard.SetBinding(CSTCobraCard.IsVisibleProperty, new Binding("IsVisiblePickCardAnimation", BindingMode.Default, null, null, null, BindingContext));
                PickCard.SetBinding(CSTCobraCard.ImageSource1Property, new Binding("TableDealCard", BindingMode.Default, null, null, null, BindingContext));
                // The last element placed in the shared cell, which makes it the topmost control
                // built by this method.
                Grid.SetRow(PickCard, 0);
                Grid.SetRowSpan(PickCard, 2);
                Grid.SetColumn(PickCard, 0);
                MainGridLayout.Children.Add(PickCard);

                
            }
            catch (Exception ex)
            {
                // Only the exception message is logged and the exception is not rethrown. The
                // caller continues as if the build succeeded, with whatever controls were added
                // before the failure.
                ModCommon.TraceLog("Error CobraGameTable AddCloseDeckAndDiscardedCards : " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
