/*
 * Displays a card image with a selection badge on top and turns tap, drag and drop gestures into
 * calls on bindable ICommand properties. The constructor builds one single-cell Grid that stacks
 * the card image, the badge and a transparent Frame. The Grid carries the tap and drag
 * recognizers, and the Frame carries the drop recognizer. Starting a drag stores the bound
 * CobraCard Model under the "DragData" key; a drop on another card reads it back and sends both
 * cards to ItemDropCommand. An IsDragOver flag limits DragOverCommand to one call per hover and is
 * reset by drag start, leave, drop and completion.
 */
using System;
using System.Windows.Input;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.CobraGameTable;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.CobraSubViews
{
    /// <summary>
    /// Card view that is its own BindingContext, so the internal bindings without a Source resolve
    /// to this control's own bindable properties.
    /// </summary>
    public class CSTCobraCard : StackLayout, IDisposable
    {
        #region Variables
        /// <summary>
        /// Root child of the StackLayout; its size requests follow CardImageHeight and
        /// CardImageWidth through UpdateCardHeight and UpdateCardWidth.
        /// </summary>
        Grid grdCardControl;
        Image cardImage;
        /// <summary>
        /// Badge drawn over the card's top-right corner; its visibility is bound to IsSelectedCard.
        /// </summary>
        Image SelectedImage;
        /// <summary>
        /// Added to the grid cell after both images, so it is drawn above them; it carries the drop
        /// recognizer for the whole card.
        /// </summary>
        Frame dropTargetFrame; 
        DragGestureRecognizer dragRecognizer;
        DropGestureRecognizer dropRecognizer;
        TapGestureRecognizer TappedRecognizer;
        /// <summary>
        /// Becomes true once DragOverCommand has run for the current hover, and later DragOver
        /// events are then ignored. DragLeave, DragStarting, Drop and DropCompleted set it back to
        /// false.
        /// </summary>
        private bool IsDragOver=false;
        /// <summary>
        /// Makes Dispose(bool) run its cleanup only once.
        /// </summary>
        private bool isDisposed;

        #endregion

        #region Bindable Property
        /// <summary>
        /// Card face source, bound to cardImage.Source through the control's own BindingContext.
        /// </summary>
        public static readonly BindableProperty ImageSource1Property = BindableProperty.Create("ImageSource1", typeof(string), typeof(CSTCobraCard), "",BindingMode.TwoWay,null, null, null, null, null);
        public string ImageSource1
        {
            get { return (string)GetValue(ImageSource1Property); }
            set { SetValue(ImageSource1Property, value); }
        }

        /// <summary>
        /// Badge source; unless a caller sets another value, it is "Chk_SelectedCard.png".
        /// </summary>
        public static readonly BindableProperty ImageSource2Property = BindableProperty.Create("ImageSource2", typeof(string), typeof(CSTCobraCard), "Chk_SelectedCard.png", BindingMode.TwoWay, null, null, null, null, null);
        public string ImageSource2
        {
            get { return (string)GetValue(ImageSource2Property); }
            set { SetValue(ImageSource2Property, value); }
        }

        /// <summary>
        /// Bound to the drag recognizer's CanDrag and checked again in OnDragStarting before any
        /// drag data is added.
        /// </summary>
        public static readonly BindableProperty IsDraggableProperty = BindableProperty.Create("IsDraggable", typeof(bool), typeof(CSTCobraCard), default(bool), BindingMode.TwoWay, null, null, null, null, null);
        public bool IsDraggable
        {
            get { return (bool)GetValue(IsDraggableProperty); }
            set { SetValue(IsDraggableProperty, value); }
        }

        /// <summary>
        /// Bound to the drop recognizer's AllowDrop and checked again in OnDrop before
        /// ItemDropCommand runs.
        /// </summary>
        public static readonly BindableProperty IsDroppableProperty = BindableProperty.Create("IsDroppable", typeof(bool), typeof(CSTCobraCard), default(bool), BindingMode.TwoWay, null, null, null, null, null);
        public bool IsDroppable
        {
            get { return (bool)GetValue(IsDroppableProperty); }
            set { SetValue(IsDroppableProperty, value); }
        }

        /// <summary>
        /// The default comes from ModCommon once, when the static field is initialised. A value of
        /// -1 is replaced with the deck height in UpdateCardHeight.
        /// </summary>
        public static readonly BindableProperty CardImageHeightProperty = BindableProperty.Create("CardImageHeight", typeof(double), typeof(CSTCobraCard), ModCommon.GetRummyDeckCardHeight(), BindingMode.OneWay, null, OnCardHeightPropertyChanged, null, null, null);
        public double CardImageHeight
        {
            get { return (double)GetValue(CardImageHeightProperty); }
            set { SetValue(CardImageHeightProperty, value); }
        }

        /// <summary>
        /// The default comes from ModCommon once, when the static field is initialised. A value of
        /// -1 is replaced with the deck width in UpdateCardWidth.
        /// </summary>
        public static readonly BindableProperty CardImageWidthProperty = BindableProperty.Create("CardImageWidth", typeof(double), typeof(CSTCobraCard), ModCommon.GetRummyDeckCardWidth(), BindingMode.OneWay, null, OnCardWidthPropertyChanged, null, null, null);
        public double CardImageWidth
        {
            get { return (double)GetValue(CardImageWidthProperty); }
            set { SetValue(CardImageWidthProperty, value); }
        }

        public static readonly BindableProperty IsJokerCardProperty = BindableProperty.Create("IsJokerCard", typeof(bool), typeof(CSTCobraCard), false, BindingMode.TwoWay, null, null, null, null, null);
        public bool IsJokerCard
        {
            get { return (bool)GetValue(IsJokerCardProperty); }
            set { SetValue(IsJokerCardProperty, value); }
        }

        public static readonly BindableProperty CardIDProperty = BindableProperty.Create("CardID", typeof(string), typeof(CSTCobraCard), "", BindingMode.TwoWay, null, null, null, null, null);
        public string CardID
        {
            get { return (string)GetValue(CardIDProperty); }
            set { SetValue(CardIDProperty, value); }
        }

        /// <summary>
        /// Any value other than "REGULARCARD" makes a tap toggle the selection state in OnTapped.
        /// </summary>
        public static readonly BindableProperty CardTypeProperty = BindableProperty.Create("CardType", typeof(string), typeof(CSTCobraCard), "REGULARCARD", BindingMode.TwoWay, null, null, null, null, null);
        public string CardType
        {
            get { return (string)GetValue(CardTypeProperty); }
            set { SetValue(CardTypeProperty, value); }
        }

        /// <summary>
        /// Receives the dragged CobraCard read from the drag data, or null if that entry is not a
        /// CobraCard.
        /// </summary>
        public static readonly BindableProperty DragOverCommandProperty = BindableProperty.Create("DragOverCommand", typeof(ICommand), typeof(CSTCobraCard), null);
        public ICommand DragOverCommand
        {
            get
            {
                return (ICommand)this.GetValue(DragOverCommandProperty);
            }
            set
            {
                SetValue(DragOverCommandProperty, value);
            }
        }

        /// <summary>
        /// Receives a Tuple of the dragged card and this card's Model, in that order.
        /// </summary>
        public static readonly BindableProperty ItemDropCommandProperty = BindableProperty.Create("ItemDropCommand", typeof(ICommand), typeof(CSTCobraCard), null);
        public ICommand ItemDropCommand
        {
            get
            {
                return (ICommand)this.GetValue(ItemDropCommandProperty);
            }
            set
            {
                SetValue(ItemDropCommandProperty, value);
            }
        }

        /// <summary>
        /// Receives the DragStartingEventArgs after the Model has been stored in the drag data.
        /// </summary>
        public static readonly BindableProperty ItemDragStartingProperty = BindableProperty.Create("DragStartingCommand", typeof(ICommand), typeof(CSTCobraCard), null);
        public ICommand DragStartingCommand
        {
            get
            {
                return (ICommand)this.GetValue(ItemDragStartingProperty);
            }
            set
            {
                SetValue(ItemDragStartingProperty, value);
            }
        }

        /// <summary>
        /// Runs on the source card when its drag ends, and receives the DropCompletedEventArgs.
        /// </summary>
        public static readonly BindableProperty ItemDragCompletedProperty = BindableProperty.Create("DragCompletedCommand", typeof(ICommand), typeof(CSTCobraCard), null);
        public ICommand DragCompletedCommand
        {
            get
            {
                return (ICommand)this.GetValue(ItemDragCompletedProperty);
            }
            set
            {
                SetValue(ItemDragCompletedProperty, value);
            }
        }

        /// <summary>
        /// CanExecute is asked with the tap's EventArgs, but Execute is given the Model.
        /// </summary>
        public static readonly BindableProperty ItemTapCommandProperty = BindableProperty.Create("ItemTapCommand", typeof(ICommand), typeof(CSTCobraCard), null);
        public ICommand ItemTapCommand
        {
            get
            {
                return (ICommand)this.GetValue(ItemTapCommandProperty);
            }
            set
            {
                SetValue(ItemTapCommandProperty, value);
            }
        }

        /// <summary>
        /// Card data for this view. It is required for a drag to start, it becomes the drop target
        /// value, and its IsSelectedCard is toggled on taps.
        /// </summary>
        public static readonly BindableProperty ModelProperty = BindableProperty.Create("Model", typeof(CobraCard), typeof(CSTCobraCard), null, BindingMode.TwoWay, null, null, null, null, null);
        public CobraCard Model
        {
            get { return (CobraCard)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        /// <summary>
        /// When true, the card is hidden and moved up and to the left at once; when false, it
        /// becomes visible again at its normal position.
        /// </summary>
        public static readonly BindableProperty InitAnimationProperty = BindableProperty.Create("InitAnimation", typeof(bool), typeof(CSTCobraCard), false, BindingMode.TwoWay, propertyChanged: OnInitAnimationChanged);
        public bool InitAnimation
        {
            get { return (bool)GetValue(InitAnimationProperty); }
            set { SetValue(InitAnimationProperty, value); }
        }

        /// <summary>
        /// Shows or hides the badge through the binding on SelectedImage.IsVisible.
        /// </summary>
        public static readonly BindableProperty IsSelectedCardProperty = BindableProperty.Create("IsSelectedCard", typeof(bool), typeof(CSTCobraCard), false, BindingMode.TwoWay, propertyChanged: OnIsSelectedCardChanged);
        public bool IsSelectedCard
        {
            get { return (bool)GetValue(IsSelectedCardProperty); }
            set { SetValue(IsSelectedCardProperty, value); }
        }

        public static readonly BindableProperty IsTimeOutCardProperty = BindableProperty.Create("IsTimeOutCard", typeof(bool), typeof(CSTCobraCard), false, BindingMode.TwoWay, null, null, null, null, null);
        public bool IsTimeOutCard
        {
            get { return (bool)GetValue(IsTimeOutCardProperty); }
            set { SetValue(IsTimeOutCardProperty, value); }
        }

        /// <summary>
        /// Applied to the grid's Margin through a binding, so it spaces the card without changing
        /// the StackLayout's own zero margin.
        /// </summary>
        public static readonly BindableProperty CardMarginProperty = BindableProperty.Create("CardMargin", typeof(Thickness), typeof(CSTCobraCard), new Thickness(0), BindingMode.TwoWay, null, null, null, null, null);
        public Thickness CardMargin
        {
            get { return (Thickness)GetValue(CardMarginProperty); }
            set { SetValue(CardMarginProperty, value); }
        }
        #endregion
        /// <summary>
        /// Sets the layout to zero padding, margin and spacing, then builds the children before
        /// setting BindingContext to this. Because the control is its own context, a binding placed
        /// on one of its properties from outside resolves against the control unless it names a
        /// Source.
        /// </summary>
        public CSTCobraCard()
        {
            try
            {
                this.Padding = 0;
                this.Margin = 0;
                this.Spacing = 0;
                this.HorizontalOptions = LayoutOptions.FillAndExpand;
                this.VerticalOptions = LayoutOptions.FillAndExpand;
                this.BackgroundColor = Color.Transparent;

                InitializeComponents();
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
            }
        }

        #region  bindable property changed events
        /// <summary>
        /// Badge visibility follows IsSelectedCard through the binding set in InitializeComponents
        /// rather than through this callback.
        /// </summary>
        private static void OnIsSelectedCardChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CSTCobraCard control = (CSTCobraCard)bindable;
            bool isSelected = (bool)newValue;
        }

        /// <summary>
        /// TranslateTo with length 0 moves the card at once. For example, true gives opacity 0 and
        /// an offset of -500 by -300 pixels, converted to dp; false gives opacity 1 and offset (0,
        /// 0).
        /// </summary>
        private static void OnInitAnimationChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                CSTCobraCard control = (CSTCobraCard)bindable;
                bool isAnimation = (bool)newValue;

                if (isAnimation)
                {
                    control.Opacity = 0;

                    control.TranslateTo(App.ConvertWidthPixelsToDp(-500), App.ConvertHeightPixelsToDp(-300), 0);
                }
                else
                {
                    control.Opacity = 1;

                    control.TranslateTo(0, 0, 0);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Forwards height changes to UpdateCardHeight; the cast with as returns early on anything
        /// that is not this control.
        /// </summary>
        private static void OnCardHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                CSTCobraCard control = bindable as CSTCobraCard;
                if (control is null)
                    return;
                control.UpdateCardHeight();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Forwards width changes to UpdateCardWidth in the same way as the height callback.
        /// </summary>
        private static void OnCardWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {

                CSTCobraCard control = bindable as CSTCobraCard;
                if (control is null)
                    return;
                control.UpdateCardWidth();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// A selected card gets opacity 0.65 and any other card gets 1.
        /// </summary>
        private void UpdateOpacity(bool isSelected)
        {
            Opacity = isSelected ? 0.65 : 1;
        }

        /// <summary>
        /// Does nothing until cardImage exists. Trace for -1: the deck height H is written back,
        /// which runs this method again to apply H, and then the outer call applies H once more.
        /// </summary>
        private void UpdateCardHeight()
        {
            try
            {

                if (cardImage != null)
                {
                    if (CardImageHeight == -1)
                    {
                        CardImageHeight = ModCommon.GetRummyDeckCardHeight();
                    }

                    // The control, grid, image and frame all get the same height, so the drop
                    // frame covers the full card.
                    this.HeightRequest = CardImageHeight;
                    if (grdCardControl != null)
                        grdCardControl.HeightRequest = CardImageHeight;

                    if (cardImage != null)
                        cardImage.HeightRequest = CardImageHeight;

                    if (dropTargetFrame != null)
                        dropTargetFrame.HeightRequest = CardImageHeight;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Unlike the height path, this checks each child on its own instead of checking cardImage
        /// first, and it leaves the control's own WidthRequest unchanged. A -1 value is replaced in
        /// the same re-entrant way as the height.
        /// </summary>
        private void UpdateCardWidth()
        {
            try
            {
                if (CardImageWidth == -1)
                {
                    CardImageWidth = ModCommon.GetRummyDeckCardWidth();
                }

                if (cardImage != null)
                    cardImage.WidthRequest = CardImageWidth;

                if (grdCardControl != null)
                    grdCardControl.WidthRequest = CardImageWidth;

                if (dropTargetFrame != null)
                    dropTargetFrame.WidthRequest = CardImageWidth;
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Custom Drag-Drop Implementation
        /// <summary>
        /// Builds the visual tree. Tap and drag recognizers go on the grid, and the drop recognizer
        /// goes on the frame stacked above the images.
        /// </summary>
        void InitializeComponents()
        {
            try
            {
                grdCardControl = new Grid
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing=0,
                    ColumnSpacing=0,
                    Padding=0

                };
                // One Auto row and one Star column, so the card image, badge and frame all share
                // cell (0, 0).
                grdCardControl.RowDefinitions.Insert(0, new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                grdCardControl.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grdCardControl.SetBinding(Grid.MarginProperty, new Binding("CardMargin"));

                cardImage = new Image
                { Aspect=Aspect.AspectFit,
                    VerticalOptions=LayoutOptions.CenterAndExpand,
                    HorizontalOptions=LayoutOptions.StartAndExpand
                };
                cardImage.SetBinding(Image.SourceProperty,new Binding("ImageSource1"));
                // Height and width bind with an explicit source, so they follow the control even
                // before BindingContext is set.
                cardImage.SetBinding(Image.HeightRequestProperty, new Binding("CardImageHeight", source: this));
                cardImage.SetBinding(Image.WidthRequestProperty, new Binding("CardImageWidth", source: this));

                // A 50 by 50 pixel badge, converted to dp, aligned top-right and moved 5 pixels
                // left and 5 pixels down.
                SelectedImage = new Image
                {
                    VerticalOptions=LayoutOptions.StartAndExpand,HorizontalOptions=LayoutOptions.EndAndExpand
                    ,HeightRequest=App.ConvertHeightPixelsToDp( 50),WidthRequest=App.ConvertWidthPixelsToDp(50)
                    ,TranslationX= App.ConvertWidthPixelsToDp(5)*-1, TranslationY= App.ConvertHeightPixelsToDp(5)
                };
                SelectedImage.SetBinding(Image.SourceProperty, new Binding("ImageSource2", source: this));
                SelectedImage.SetBinding(Image.IsVisibleProperty, new Binding("IsSelectedCard", source: this));

                grdCardControl.Children.Add(cardImage, 0, 0);
                grdCardControl.Children.Add(SelectedImage, 0, 0);

                dropTargetFrame = new Frame { BackgroundColor = Color.Transparent,HorizontalOptions=LayoutOptions.FillAndExpand,VerticalOptions=LayoutOptions.FillAndExpand };

                dragRecognizer = new DragGestureRecognizer();
                // CanDrag follows IsDraggable once the constructor sets the BindingContext.
                dragRecognizer.SetBinding(DragGestureRecognizer.CanDragProperty, new Binding("IsDraggable"));
                dragRecognizer.DragStarting += OnDragStarting;
                dragRecognizer.DropCompleted += OnDropCompletedCommand;

                TappedRecognizer = new TapGestureRecognizer();
                TappedRecognizer.Tapped += OnTapped;

                grdCardControl.GestureRecognizers.Add(TappedRecognizer);
                grdCardControl.GestureRecognizers.Add(dragRecognizer);
                // Added after both images so the transparent frame lies on top of them in the
                // shared cell.
                grdCardControl.Children.Add(dropTargetFrame, 0, 0);

                dropRecognizer = new DropGestureRecognizer();
                // AllowDrop follows IsDroppable through the control's own BindingContext.
                dropRecognizer.SetBinding(DropGestureRecognizer.AllowDropProperty,new Binding("IsDroppable"));
                dropRecognizer.Drop += OnDrop;
                dropRecognizer.DragOver += OnDragOver;
                dropRecognizer.DragLeave += OnDragLeave;
                dropTargetFrame.GestureRecognizers.Add(dropRecognizer);

                this.Children.Add(grdCardControl);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// For non-regular cards, Model.IsSelectedCard is set from the current IsSelectedCard
        /// before this property is flipped, so both end with the same value. If Model is null here,
        /// the exception is caught and ItemTapCommand does not run.
        /// </summary>
        private void OnTapped(object sender, EventArgs e)
        {
            try
            {
                if (CardType != "REGULARCARD")
                {
                    Model.IsSelectedCard = !IsSelectedCard;
                    IsSelectedCard = !IsSelectedCard;
                }

                if (null != ItemTapCommand && ItemTapCommand.CanExecute(e))
                {
                    ItemTapCommand.Execute(Model);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads the dragged card from the "DragData" key that OnDragStarting stores on the source
        /// card.
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data != null)
                {
                    // Only the first DragOver of a hover reaches the command.
                    if (IsDragOver)
                    {
                        return;
                    }

                    CobraCard dragData = e.Data.Properties["DragData"] as CobraCard;

                    // The flag is set only when the command exists and accepts the event, so with
                    // no command each DragOver repeats the lookup.
                    if (null != DragOverCommand && DragOverCommand.CanExecute(e))
                    {
                        IsDragOver = true;
                        DragOverCommand.Execute(dragData);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Clears the flag so that hovering over this card again fires DragOverCommand again.
        /// </summary>
        private void OnDragLeave(object sender, DragEventArgs e)
        {
            IsDragOver = false;
        }

        /// <summary>
        /// Clears any stale hover flag and puts the Model into the drag data. A null Model ends the
        /// handler before DragStartingCommand, so the drop target receives no card.
        /// </summary>
        private void OnDragStarting(object sender, DragStartingEventArgs e)
        {
            try
            {
                if (IsDraggable)
                {
                    IsDragOver = false;
                    if (Model != null)
                    {
                        e.Data.Properties.Add("DragData", Model);
                    }
                    else
                    {
                        return;
                    }

                    if (null != DragStartingCommand && DragStartingCommand.CanExecute(e))
                    {
                        DragStartingCommand.Execute(e);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs on the source card when its drag finishes, whether or not a drop took place, and
        /// clears the hover flag there.
        /// </summary>
        private void OnDropCompletedCommand(object sender, DropCompletedEventArgs e)
        {
            try
            {
                IsDragOver = false;

                if (null != DragCompletedCommand && DragCompletedCommand.CanExecute(e))
                {
                    DragCompletedCommand.Execute(e);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs on the target card. For example, dragging card A onto card B sends Tuple(A, B) to
        /// B's ItemDropCommand, and B's Model may be null.
        /// </summary>
        private void OnDrop(object sender, DropEventArgs e)
        {
            try
            {
                IsDragOver = false;
                // The flag is cleared before this check, so a refused drop still ends the hover
                // state.
                if (IsDroppable)
                {
                    var dragData = e.Data.Properties["DragData"] as CobraCard;

                    if (dragData != null)
                    {
                        var dropData = Model;

                        if (null != ItemDropCommand && ItemDropCommand.CanExecute(e))
                        {
                            ItemDropCommand.Execute(new Tuple<CobraCard, CobraCard>(dragData, dropData));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Detaches the drag-start and drop-side handlers, then clears the child recognizers
        /// through Dispose(bool). SuppressFinalize follows the usual dispose pattern.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (dragRecognizer != null)
                    dragRecognizer.DragStarting -= OnDragStarting;
                if (dropRecognizer != null)
                {
                    dropRecognizer.Drop -= OnDrop;
                    dropRecognizer.DragOver -= OnDragOver;
                    dropRecognizer.DragLeave -= OnDragLeave;
                }

                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// After this runs, cardImage is null, so UpdateCardHeight returns at once. UpdateCardWidth
        /// skips the cleared children but still sizes the grid.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (!isDisposed)
                {
                    if (disposing)
                    {
                        if (cardImage != null)
                        {
                            cardImage.GestureRecognizers.Clear();
                            cardImage = null;
                        }

                        if (SelectedImage != null)
                        {
                            SelectedImage.GestureRecognizers.Clear();
                            SelectedImage = null;
                        }

                        if (dropTargetFrame != null)
                        {
                            dropTargetFrame.GestureRecognizers.Clear();
                            dropTargetFrame = null;
                        }
                    }

                    // Set even when disposing is false, so any later call does nothing.
                    isDisposed = true;
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}
