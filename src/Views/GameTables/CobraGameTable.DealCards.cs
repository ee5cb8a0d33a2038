/*
 * Builds the overlay widgets of the game table in code and adds each one to MainGridLayout. Apart
 * from the chat bubble, every widget is placed at row 0 spanning two rows in column 0, so they all
 * share one cell and stack in the order they are added. Most visibility and image sources come
 * from bindings (IsPanelVisible, ActionButtons, TableDealCard, SponserLogo) resolved against each
 * view's BindingContext, so the view model drives what shows. WatcherChatAnimation needs
 * AddWattcherChat to have run first, because it writes to WattcherChatMessageView. Exceptions in
 * these builders are written to ModCommon.TraceLog and swallowed, except in AddWattcherChat.
 */
using BraroDex.Helpers;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels;
using BraroDex.ViewModels.Classes.Cobra;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using BraroDex.Views.GameTables.CobraSubViews;
using BraroDex.Views.GameTables.SubViews;
using BraroDex.Views.POPUPPAGES;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable
    {
        private void AddWattcherChat()
        {
            try
            {
                // The bubble starts hidden and is 800 px wide once converted to dp.
                // WatcherChatAnimation later fills it and makes it visible.
                WattcherChatMessageView = new CSTWattcherBubbleChat
                {
                    WidthRequest = App.ConvertWidthPixelsToDp(800),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    IsVisible = false
                };

                Grid.SetRow(IconChat, 0);
                Grid.SetRowSpan(IconChat, 2);
                Grid.SetColumn(IconChat, 0);
                // Any exception in this method is dropped without logging, so a failed build
                // leaves WattcherChatMessageView unset for later callers.
                MainGridLayout.Children.Add(WattcherChatMessageView);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// values is read by position. Index 2 is a number that decides whether the bubble shows,
        /// and index 1 is a "name&gt;message" string. The method returns an already completed task,
        /// so awaiting it does not wait for the UI update that it queues.
        /// </summary>
        public Task WatcherChatAnimation(string[] values)
        {
            try
            {
                // Only negative values show the bubble; zero and positive values do nothing.
                // Convert.ToInt32 returns 0 for null, so a null entry also does nothing. A
                // non-numeric string throws FormatException, and an array shorter than three
                // throws IndexOutOfRange; both are logged below.
                if (Convert.ToInt32(values[2]) < 0)
                {
                    // Setting view properties must happen on the UI thread. This lambda runs after
                    // the method returns, so the surrounding try/catch does not cover the split or
                    // the index accesses inside it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The text before the first '>' becomes the user name, and the text after
                        // it (up to any second '>') becomes the message. For example, "host>hello"
                        // sets UserName "host" and MessageText "hello".
                        string[] SplitNames = values[1].Split('>');
                        WattcherChatMessageView.UserName = SplitNames[0];
                        WattcherChatMessageView.MessageText = SplitNames[1];
                        WattcherChatMessageView.IsVisible = true;
                    });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PokerPlayer PlayerChatAnimation " + ex.Message + ex.StackTrace);
            }
            return Task.CompletedTask;
        }

        //Cobra
        public void AddDeclarePanel()
        {
            try
            {
                // The panel fills the whole shared cell, unlike the re-entry panel, which is
                // centred. It starts hidden until its binding takes over.
                ObjPlayerDeclarePopup = new CobraDeclarePanel
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                // Commands raised by the panel go to All_PopupCommand, and the lambda passes its
                // return value back to the panel.
                ObjPlayerDeclarePopup.PopupCommand += (obj) => { return All_PopupCommand(obj); };
                // The panel's IsVisible follows IsPanelVisible on whatever BindingContext the
                // panel ends up with, so the initial false holds only until that binding resolves.
                ObjPlayerDeclarePopup.SetBinding(IsVisibleProperty, "IsPanelVisible");
                Grid.SetRow(ObjPlayerDeclarePopup, 0);
                Grid.SetRowSpan(ObjPlayerDeclarePopup, 2);
                Grid.SetColumn(ObjPlayerDeclarePopup, 0);
                MainGridLayout.Children.Add(ObjPlayerDeclarePopup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable AddDeclarePanel :" + ex.Message + ex.StackTrace);
            }
        }

        public void AddReentryPanel()
        {
            try
            {
                // The re-entry panel is centred rather than stretched and drawn at 0.9 opacity, so
                // the table shows faintly behind it.
                ObjReEntryPopup = new CobraReEntryPanel
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Opacity = 0.9
                };
                // This uses the same forwarding to All_PopupCommand as the declare panel, so both
                // panels share one handler.
                ObjReEntryPopup.PopupCommand += (obj) => { return All_PopupCommand(obj); };
                ObjReEntryPopup.SetBinding(IsVisibleProperty, "IsPanelVisible");
                Grid.SetRow(ObjReEntryPopup, 0);
                Grid.SetRowSpan(ObjReEntryPopup, 2);
                Grid.SetColumn(ObjReEntryPopup, 0);
                MainGridLayout.Children.Add(ObjReEntryPopup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable AddReentryPanel :" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Creates ten identical card images, DealCards1 to DealCards10. Each is 32×47 dp, which
        /// are raw values unlike the converted sizes used elsewhere, and each starts fully
        /// transparent. Each is shifted up by 310 px (converted to dp) from the centre of the
        /// shared cell. Because opacity is 0, they take part in layout but are not seen.
        /// </summary>
        public void DealCards()
        {
            try
            {
                DealCards1 = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 47,
                    WidthRequest = 32,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(310) * -1
                };
                // All ten images bind to the same TableDealCard source, so changing that one
                // property changes the image on every card.
                DealCards1.SetBinding(Image.SourceProperty, "TableDealCard");
                Grid.SetRow(DealCards1, 0);
                Grid.SetRowSpan(DealCards1, 2);
                Grid.SetColumn(DealCards1, 0);
                // Children added later in this method are drawn above earlier ones in the same
                // cell, so DealCards10 ends up on top.
                MainGridLayout.Children.Add(DealCards1);


                DealCards2 = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 47,
                    WidthRequest = 32,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(310) * -1
                };
                DealCards2.SetBinding(Image.SourceProperty, "TableDealCard");
                Grid.SetRow(DealCards2, 0);
                Grid.SetRowSpan(DealCards2, 2);
                Grid.SetColumn(DealCards2, 0);
                MainGridLayout.Children.Add(DealCards2);


                DealCards3 = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 47,
                    WidthRequest = 32,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(310) * -1
                };
                DealCards3.SetBinding(Image.SourceProperty, "TableDealCard");
                Grid.SetRow(DealCards3, 0);
                Grid.SetRowSpan(DealCards3, 2);
                Grid.SetColumn(DealCards3, 0);
                MainGridLayout.Children.Add(DealCards3);


                DealCards4 = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 47,
                    WidthRequest = 32,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(310) * -1
                };
                DealCards4.SetBinding(Image.SourceProperty, "TableDealCard");
                Grid.SetRow(DealCards4, 0);
                Grid.SetRowSpan(DealCards4, 2);
                Grid.SetColumn(DealCards4, 0);
                MainGridLayout.Children.Add(DealCards4);


                DealCards5 = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 47,
                    WidthRequest = 32,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(310) * -1
                };
                DealCards5.SetBinding(Image.SourceProperty, "TableDealCard");
                Grid.SetRow(DealCards5, 0);
                Grid.SetRowSpan(DealCards5, 2);
                Grid.SetColumn(DealCards5, 0);
                MainGridLayout.Children.Add(DealCards5);


                DealCards6 = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 47,
                    WidthRequest = 32,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(310) * -1
                };
                DealCards6.SetBinding(Image.SourceProperty, "TableDealCard");
                Grid.SetRow(DealCards6, 0);
                Grid.SetRowSpan(DealCards6, 2);
                Grid.SetColumn(DealCards6, 0);
                MainGridLayout.Children.Add(DealCards6);


                DealCards7 = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 47,
                    WidthRequest = 32,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(310) * -1
                };
                DealCards7.SetBinding(Image.SourceProperty, "TableDealCard");
                Grid.SetRow(DealCards7, 0);
                Grid.SetRowSpan(DealCards7, 2);
                Grid.SetColumn(DealCards7, 0);
                MainGridLayout.Children.Add(DealCards7);


                DealCards8 = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 47,
                    WidthRequest = 32,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(310) * -1
                };
                DealCards8.SetBinding(Image.SourceProperty, "TableDealCard");
                Grid.SetRow(DealCards8, 0);
                Grid.SetRowSpan(DealCards8, 2);
                Grid.SetColumn(DealCards8, 0);
                MainGridLayout.Children.Add(DealCards8);


                DealCards9 = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 47,
                    WidthRequest = 32,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(310) * -1
                };
                DealCards9.SetBinding(Image.SourceProperty, "TableDealCard");
                Grid.SetRow(DealCards9, 0);
                Grid.SetRowSpan(DealCards9, 2);
                Grid.SetColumn(DealCards9, 0);
                MainGridLayout.Children.Add(DealCards9);


                DealCards10 = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 47,
                    WidthRequest = 32,
                    Opacity = 0,
                    TranslationX = 0,
                    TranslationY = App.ConvertHeightPixelsToDp(310) * -1
                };
                DealCards10.SetBinding(Image.SourceProperty, "TableDealCard");
                Grid.SetRow(DealCards10, 0);
                Grid.SetRowSpan(DealCards10, 2);
                Grid.SetColumn(DealCards10, 0);
                MainGridLayout.Children.Add(DealCards10);
            }
            catch (Exception ex)
            {
                // One catch covers all ten cards. If creating a card throws, the cards after it
                // are never added, while the ones before it stay in the grid.
                ModCommon.TraceLog("Error CobraGameTable DealCards :" + ex.Message + ex.StackTrace);
            }
        }
        private void AddCollectionFooter()
        {
         
        }

        private void AddActionButtons()
        {
            try
            {
                // The Declare button is anchored bottom-left and moved 70 px right and 270 px up,
                // converted to dp. Its ActionType and ButtonType are both "DECLARE".
                BtnDeclare = new CSTCustomButton
                {
                    ActionFontSize = App.DefaultFontSize14,
                    ImageSource = "ActionBtn_Declare",
                    ButtonType = "DECLARE",
                    WidthRequest = App.ConvertWidthPixelsToDp(260),
                    HeightRequest = App.ConvertHeightPixelsToDp(87),
                    TranslationX = App.ConvertWidthPixelsToDp(70),
                    TranslationY = App.ConvertHeightPixelsToDp(270) * -1,
                    ActionType = "DECLARE",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.End
                };
                // All the buttons created here share OnCustomActionBtnsClick as their click
                // handler.
                BtnDeclare.OnButtonClickClicked += OnCustomActionBtnsClick;
                // Visibility comes from ActionButtons passed through ObjConverter with parameter
                // "E". The Discard button uses the same property with "D", so each button reads
                // its own part of one value.
                BtnDeclare.SetBinding(IsVisibleProperty, new Binding("ActionButtons", BindingMode.Default, ObjConverter, "E"));
                Grid.SetRow(BtnDeclare, 0);
                Grid.SetRowSpan(BtnDeclare, 2);
                Grid.SetColumn(BtnDeclare, 0);
                MainGridLayout.Children.Add(BtnDeclare);

                // The Discard button mirrors Declare at the bottom-right, shifted left by 70 px
                // and up by 270 px.
                BtnDiscard = new CSTCustomButton
                {
                    ActionFontSize = App.DefaultFontSize14,
                    ImageSource = "ActionBtn_Discard",
                    ButtonType = "DISCARD",
                    WidthRequest = App.ConvertWidthPixelsToDp(260),
                    HeightRequest = App.ConvertHeightPixelsToDp(87),
                    TranslationX = App.ConvertHeightPixelsToDp(70) * -1,
                    TranslationY = App.ConvertHeightPixelsToDp(270) * -1,
                    ActionType = "DISCARD",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End
                };
                BtnDiscard.OnButtonClickClicked += OnCustomActionBtnsClick;
                BtnDiscard.SetBinding(IsVisibleProperty, new Binding("ActionButtons", BindingMode.Default, ObjConverter, "D"));
                Grid.SetRow(BtnDiscard, 0);
                Grid.SetRowSpan(BtnDiscard, 2);
                Grid.SetColumn(BtnDiscard, 0);
                MainGridLayout.Children.Add(BtnDiscard);

                // The restart button is created only when the current user is an admin. It has no
                // visibility binding, so for an admin it stays visible whatever ActionButtons
                // holds.
                if (App.objMainUserViewModel.IsAdmin)
                {
                    // The restart button is larger than the action buttons (300×115 px) and
                    // centred at the bottom, 75 px up. It uses explicit ButtonText where the other
                    // buttons rely only on an image.
                    AdminRestartTable = new CSTCustomButton
                    {
                        ActionFontSize = App.DefaultFontSize14,
                        ImageSource = "ActionBtn_Orange",
                        ButtonText = "Restart Table",
                        ButtonType = "RESTARTTABLE",
                        WidthRequest = App.ConvertWidthPixelsToDp(300),
                        HeightRequest = App.ConvertHeightPixelsToDp(115),
                        TranslationY = App.ConvertHeightPixelsToDp(75) * -1,
                        ActionType = "RESTARTTABLE",
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.End
                    };
                    AdminRestartTable.OnButtonClickClicked += OnCustomActionBtnsClick;
                    Grid.SetRow(AdminRestartTable, 0);
                    Grid.SetRowSpan(AdminRestartTable, 2);
                    Grid.SetColumn(AdminRestartTable, 0);
                    MainGridLayout.Children.Add(AdminRestartTable);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable AddActionButtons :" + ex.Message + ex.StackTrace);
            }
        }


        /// <summary>
        /// Being async void, callers cannot await or observe this method. That is why the exception
        /// from SpeakAsync is caught and logged here instead of propagating.
        /// </summary>
        async void SpeekFrommethodAsync(string SpeechText)
        {
            try
            {
                // Xamarin.Essentials takes a speech volume from 0 to 1, so 1f requests full
                // volume. Pitch and locale are left at their defaults.
                var settings = new SpeechOptions()
                {
                    
                    Volume = 1f
                };
                await TextToSpeech.SpeakAsync(SpeechText, settings);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable SpeekFrommethodAsync :" + ex.Message + ex.StackTrace);
            }
        }


        /// <summary>
        /// Creates a transparent, centred image for the table's logo. It is added last among these
        /// widgets, so it draws above anything added earlier in the shared cell.
        /// </summary>
        void AddTableSponcerLogo()
        {
            try
            {
                SponserLogo = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                BiDi.SetHeight(SponserLogo, 140);
                BiDi.SetWidth(SponserLogo, 340);
                BiDi.SetTranslationY(SponserLogo, 20);
                // The image source comes from the SponserLogo property through the
                // SetTableSponserLogo converter, so it tracks changes to that property.
                SponserLogo.SetBinding(Image.SourceProperty, new Binding("SponserLogo", BindingMode.Default, SetTableSponserLogo));
                Grid.SetRow(SponserLogo, 0);
                Grid.SetRowSpan(SponserLogo, 2);
                Grid.SetColumn(SponserLogo, 0);
                MainGridLayout.Children.Add(SponserLogo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraGameTable AddTableSponcerLogo :" + ex.Message + ex.StackTrace);
            }
        }
    }
}
