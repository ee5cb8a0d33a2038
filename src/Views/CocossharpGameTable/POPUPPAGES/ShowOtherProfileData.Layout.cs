/*
 * Builds, in code, a popup that shows another player's profile and lets the user color-tag and
 * annotate that player, mute them, or open an abuse report. InitializeComponent creates the
 * control tree and keeps the controls that later code changes in fields. SetValuesToControls then
 * copies values from objPlayers into those controls on the main thread. Color taps, the mute
 * checkbox and the report button get their handlers during construction, and EntryUnfocused turns
 * the chosen frame color and note text into an entry in the shared GSPlayerNotes list.
 */
using BraroDex.Helpers.APICall;
using BraroDex.UtilityClasses;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect.Forms;
using BraroDex.Views.GameTables.SubViews;
using Plugin.Share;
using BraroDex.Helpers;
using BraroDex.Views.CommanPages.SharedPopupPages;
using Xamarin.Essentials;
using BraroDex.NativeControls;
using BraroDex.LanguageHelpers;
using BraroDex.Views.ActionButton;
using DLToolkit.Forms.Controls;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileData : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        #region Controls
        /// <summary>
        /// Kept as fields because SetValuesToControls and the event handlers change them after the
        /// layout is built; other controls stay local to InitializeComponent and are reached
        /// through bindings.
        /// </summary>
        private Xamarin.Forms.Image ImgClosePopup;
        private Xamarin.Forms.Image BG_PlayerAvatar;
        private Xamarin.Forms.Image ImgPlayerAvatar;
        private NativeEntry ColorNote;
        /// <summary>
        /// Tick overlays returned by AddNoteColor, all starting at opacity 0; SetValuesToControls
        /// reveals the one whose number equals the player's NoteColorID.
        /// </summary>
        private Xamarin.Forms.Image Tick1;
        private Xamarin.Forms.Image Tick2;
        private Xamarin.Forms.Image Tick3;
        private Xamarin.Forms.Image Tick4;
        private Xamarin.Forms.Image Tick5;
        private Xamarin.Forms.Image Tick6;
        private CSTCheckBox chkMutePlayer;
        private FlowListView EmojiItemList;
        #endregion Controls


        /// <summary>
        /// Turns off background-tap closing and keyboard offset, sets a 200 ms center scale
        /// animation, then builds the view tree. The outer grid's 5/90/5 columns and 10/80/10 rows
        /// put profileGrid in the center cell, so on a 1000-wide page it gets 900. profileGrid has
        /// a fixed 125-unit header row, then nine star rows; columns 0 and 4 are 2-star margins and
        /// content uses columns 1 to 3. The grid sits in a parent-sized RelativeLayout inside a
        /// ScrollView.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("SetProfileImage", new ProfileImageFromURL());
            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Xamarin.Forms.Color.FromHex("#9907080A");
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            #region Outer layout
            Grid mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            Grid profileGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(profileGrid, 1);
            Grid.SetColumn(profileGrid, 1);
            foreach (double width in new double[] { 2, 32, 32, 32, 2 })
                profileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            profileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(125) });
            foreach (double height in new double[] { 2, 12, 6, 8, 10, 11, 9, 10, 30 })
                profileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Star) });
            #endregion Outer layout

            #region Header
            Xamarin.Forms.Image imgBackground = new Xamarin.Forms.Image { Aspect = Aspect.Fill };
            imgBackground.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            AddToGrid(profileGrid, imgBackground, 0, 0, 10, 5);

            Xamarin.Forms.Image imgHeader = new Xamarin.Forms.Image { Aspect = Aspect.Fill };
            imgHeader.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            AddToGrid(profileGrid, imgHeader, 0, 0, 1, 5);

            Label lblTitle = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Xamarin.Forms.Color.FromHex("#B9B9B9"),
                Text = Translate("TabProfile"),
                FontSize = App.DefaultFontSize20
            };
            AddToGrid(profileGrid, lblTitle, 0, 1, 1, 3);

            ImgClosePopup = new Xamarin.Forms.Image
            {
                WidthRequest = 78,
                HeightRequest = 78,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            ImgClosePopup.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            TapGestureRecognizer closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            AddToGrid(profileGrid, ImgClosePopup, 0, 3, 1, 2);
            #endregion Header

            #region Avatar and name
            BG_PlayerAvatar = new Xamarin.Forms.Image
            {
                Source = "AvatarBlack",
                HeightRequest = 190,
                WidthRequest = 190,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AddToGrid(profileGrid, BG_PlayerAvatar, 1, 1, 2, 3);

            ImgPlayerAvatar = new Xamarin.Forms.Image
            {
                HeightRequest = 163,
                WidthRequest = 163,
                Margin = new Thickness(0, 0, 0, -1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            ImgPlayerAvatar.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding("PlayerImageURL", converter: (IValueConverter)Resources["SetProfileImage"]));
            AddToGrid(profileGrid, ImgPlayerAvatar, 1, 1, 2, 3);

            Label lblName = new Label
            {
                TextColor = Xamarin.Forms.Color.White,
                FontSize = 16,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            lblName.SetBinding(Label.TextProperty, "lblUserName");
            AddToGrid(profileGrid, lblName, 3, 1, 1, 3);

            Label lblId = new Label
            {
                Opacity = 0,
                TextColor = Xamarin.Forms.Color.White,
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(-15, 15, 0, -10)
            };
            lblId.SetBinding(Label.TextProperty, new Binding("lblUserId", stringFormat: "User ID : {0}"));
            AddToGrid(profileGrid, lblId, 2, 2, 1, 3);
            #endregion Avatar and name

            #region Player note
            ColorNote = new NativeEntry();
            ColorNote.SetBinding(Entry.TextProperty, "TagText");
            ColorNote.Placeholder = Translate("lblTagText");
            ColorNote.HorizontalOptions = LayoutOptions.FillAndExpand;
            ColorNote.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            ColorNote.FontSize = 14;
            ColorNote.IsPlayerEntry = true;
            ColorNote.VerticalOptions = LayoutOptions.FillAndExpand;
            AddToGrid(profileGrid, ColorNote, 4, 1, 1, 3);

            Grid notesGrid = new Grid
            {
                BackgroundColor = Xamarin.Forms.Color.Transparent,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            notesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < 6; i++)
                notesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
            notesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            notesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            Tick1 = AddNoteColor(notesGrid, 1, "FNoteColor", FirstTap);
            Tick2 = AddNoteColor(notesGrid, 2, "SNoteColor", SecondTap);
            Tick3 = AddNoteColor(notesGrid, 3, "TNoteColor", ThirdTap);
            Tick4 = AddNoteColor(notesGrid, 4, "FourNoteColor", FourthTap);
            Tick5 = AddNoteColor(notesGrid, 5, "FifthNoteColor", FifthTap);
            Tick6 = AddNoteColor(notesGrid, 6, "SixNoteColor", SixthTap);
            AddToGrid(profileGrid, notesGrid, 5, 1, 1, 3);
            #endregion Player note

            #region Statistics
            Xamarin.Forms.Image topLine = new Xamarin.Forms.Image
            {
                Source = "line",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            AddToGrid(profileGrid, topLine, 6, 0, 1, 5);

            Label lblVpipValue = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Xamarin.Forms.Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 10)
            };
            lblVpipValue.SetBinding(Label.TextProperty, new Binding("Career_VIPI", stringFormat: "{0} %"));
            AddToGrid(profileGrid, lblVpipValue, 6, 1);

            Label lblVpipCaption = new Label
            {
                Text = Translate("lblVPIP"),
                FontSize = App.DefaultFontSize12,
                TextColor = Xamarin.Forms.Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 5)
            };
            AddToGrid(profileGrid, lblVpipCaption, 6, 1);

            Xamarin.Forms.Image firstDivider = new Xamarin.Forms.Image
            {
                Source = "ImageDivider",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AddToGrid(profileGrid, firstDivider, 6, 1);

            Label lblHandsValue = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Xamarin.Forms.Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 10)
            };
            lblHandsValue.SetBinding(Label.TextProperty, "Career_TotalHands");
            AddToGrid(profileGrid, lblHandsValue, 6, 2);

            Label lblHandsCaption = new Label
            {
                Text = Translate("lblHands"),
                FontSize = App.DefaultFontSize12,
                TextColor = Xamarin.Forms.Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 5)
            };
            AddToGrid(profileGrid, lblHandsCaption, 6, 2);

            Xamarin.Forms.Image secondDivider = new Xamarin.Forms.Image
            {
                Source = "ImageDivider",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AddToGrid(profileGrid, secondDivider, 6, 2);

            Label lblGamesValue = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Xamarin.Forms.Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 10)
            };
            lblGamesValue.SetBinding(Label.TextProperty, "Career_TotalGames");
            AddToGrid(profileGrid, lblGamesValue, 6, 3);

            Label lblGamesCaption = new Label
            {
                Text = Translate("lblGames"),
                FontSize = App.DefaultFontSize12,
                TextColor = Xamarin.Forms.Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 5)
            };
            AddToGrid(profileGrid, lblGamesCaption, 6, 3);

            Xamarin.Forms.Image bottomLine = new Xamarin.Forms.Image
            {
                Source = "line",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            AddToGrid(profileGrid, bottomLine, 6, 0, 1, 5);
            #endregion Statistics

            #region Mute and report
            chkMutePlayer = new CSTCheckBox();
            chkMutePlayer.SetValue(CSTCheckBox.CheckIDProperty, "MutePlayer");
            chkMutePlayer.OnCheckedChanged += CSTCheckBox_OnCheckedChanged;
            chkMutePlayer.CheckText = Translate("lblMutePlayer");
            chkMutePlayer.VerticalOptions = LayoutOptions.Start;
            chkMutePlayer.HorizontalOptions = LayoutOptions.Start;
            AddToGrid(profileGrid, chkMutePlayer, 7, 1, 1, 2);

            SubmitImage btnReportPlayer = new SubmitImage();
            btnReportPlayer.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnMinBuyIn"));
            btnReportPlayer.LabelText = Translate("lblReportPlayer");
            btnReportPlayer.SetValue(SubmitImage.LabelFontSizeProperty, "13");
            btnReportPlayer.HeightRequest = 80;
            btnReportPlayer.WidthRequest = 310;
            btnReportPlayer.HorizontalOptions = LayoutOptions.End;
            btnReportPlayer.VerticalOptions = LayoutOptions.Center;
            btnReportPlayer.SetValue(SubmitImage.RegularScaleProperty, 1d);
            btnReportPlayer.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            btnReportPlayer.Completed += OnReportAbuse;
            AddToGrid(profileGrid, btnReportPlayer, 7, 3);
            #endregion Mute and report

            #region Taglines
            EmojiItemList = new FlowListView
            {
                BackgroundColor = Xamarin.Forms.Color.Transparent,
                Margin = new Thickness(0, 10, 0, 10),
                SeparatorVisibility = SeparatorVisibility.Default,
                HorizontalOptions = LayoutOptions.Center,
                HasUnevenRows = true,
                FlowColumnCount = 4
            };
            EmojiItemList.FlowItemTapped += Handle_EmojiItemTapped;
            EmojiItemList.FlowColumnTemplate = CreateEmojiItemTemplate();
            AddToGrid(profileGrid, EmojiItemList, 8, 1, 2, 3);
            #endregion Taglines

            mainGrid.Children.Add(profileGrid);
            RelativeLayout relativeLayout = new RelativeLayout();
            relativeLayout.Children.Add(mainGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
            Content = new ScrollView { Content = relativeLayout };
        }

        /// <summary>
        /// Sets all four attached grid properties before adding the view, so it is laid out in its
        /// cell from the start; spans default to 1, meaning one cell.
        /// </summary>
        private static void AddToGrid(Grid grid, View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }

        /// <summary>
        /// Adds one color cell: a 75-unit rounded box whose background binds to colorPath on the
        /// BindingContext, then a hidden tick in the same cell. The tick is added second so it
        /// draws on top, and both share onTapped, so a tap on either reaches the handler. The tick
        /// is returned so the caller can show it later.
        /// </summary>
        private static Xamarin.Forms.Image AddNoteColor(Grid grid, int column, string colorPath, EventHandler onTapped)
        {
            RoundedBox colorBox = new RoundedBox
            {
                HeightRequest = 75,
                WidthRequest = 75,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            colorBox.SetBinding(VisualElement.BackgroundColorProperty, colorPath);
            colorBox.SetValue(RoundedBox.CornerRadiusProperty, 2d);
            TapGestureRecognizer boxTap = new TapGestureRecognizer();
            boxTap.Tapped += onTapped;
            colorBox.GestureRecognizers.Add(boxTap);
            AddToGrid(grid, colorBox, 0, column);

            Xamarin.Forms.Image tick = new Xamarin.Forms.Image
            {
                HeightRequest = 44,
                WidthRequest = 44,
                Source = "IconTick3",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0
            };
            TapGestureRecognizer tickTap = new TapGestureRecognizer();
            tickTap.Tapped += onTapped;
            tick.GestureRecognizers.Add(tickTap);
            AddToGrid(grid, tick, 0, column);
            return tick;
        }

        /// <summary>
        /// Calls TranslateExtension directly with no service provider and casts its result to
        /// string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
        
        private void SetValuesToControls()
        {
            #region Variables
            //List Size should be from 1 to 6
            List<string> lstTag = new List<string>();
            int colorID = -1;
            Xamarin.Forms.Color colorCode = new Xamarin.Forms.Color();
            #endregion
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The lambda runs later on the main thread, so objPlayers is checked here
                    // rather than before queueing.
                    if (objPlayers == null)
                        return;
                    #region Profile Picture
                    ImgPlayerAvatar.Source = Singleton<GSCommanMethods>.Instance.GetProfileImageWithoutURLChecking(objPlayers.ProfilePhoto, App.SelectedPlayerID);
                    #endregion Profile Picture
                    #region Taglines
                    lstTag.Clear();
                    if (objPlayers != null)
                    {
                        // Taglines are collected in order 1 to 6, skipping nulls; with only
                        // TagLine1 and TagLine3 set, lstTag holds those two in that order.
                        if (objPlayers.TagLine1 != null)
                            lstTag.Add(objPlayers.TagLine1);
                        if (objPlayers.TagLine2 != null)
                            lstTag.Add(objPlayers.TagLine2);
                        if (objPlayers.TagLine3 != null)
                            lstTag.Add(objPlayers.TagLine3);
                        if (objPlayers.TagLine4 != null)
                            lstTag.Add(objPlayers.TagLine4);
                        if (objPlayers.TagLine5 != null)
                            lstTag.Add(objPlayers.TagLine5);
                        if (objPlayers.TagLine6 != null)
                            lstTag.Add(objPlayers.TagLine6);

                    }
                    // Column count equals the tagline count, so all collected taglines sit on one
                    // row; two taglines give two columns.
                    EmojiItemList.FlowColumnCount = lstTag.Count;
                    EmojiItemList.FlowItemsSource = lstTag;
                    #endregion Taglines
                    #region Call OtherPlayerInforamtion
                    colorID = objPlayers.NoteColorID;
                    colorCode = Singleton<GSPlayerNotes>.Instance.GetColorForEditNote(colorID, true);
                    lblHands.Text = "Hands";
                    ColorNote.Text = objPlayers.Note;
                    ColorNote.PlayerNote = objPlayers.Note;
                    // IDs 1 to 6 each color ToppmostFrame and show the matching tick; any other ID
                    // leaves the frame color and all ticks unchanged.
                    if (colorID == 1)
                    {
                        ToppmostFrame.BackgroundColor = colorCode;
                        Tick1.Opacity = 100;
                    }
                    else if (colorID == 2)
                    {
                        ToppmostFrame.BackgroundColor = colorCode;
                        Tick2.Opacity = 100;
                    }
                    else if (colorID == 3)
                    {
                        ToppmostFrame.BackgroundColor = colorCode;
                        Tick3.Opacity = 100;
                    }
                    else if (colorID == 4)
                    {
                        ToppmostFrame.BackgroundColor = colorCode;
                        Tick4.Opacity = 100;
                    }
                    else if (colorID == 5)
                    {
                        ToppmostFrame.BackgroundColor = colorCode;
                        Tick5.Opacity = 100;
                    }
                    else if (colorID == 6)
                    {
                        ToppmostFrame.BackgroundColor = colorCode;
                        Tick6.Opacity = 100;
                    }
                    ImgCountryFlag.File = objPlayers.CountryShortCode + ".svg";
                    lblUserName.Text = objPlayers.PlayerName;
                    lblUserId.Text ="ID : "+ objPlayers.PlayerID;
                    // The invariant "F" format gives two decimals with a period, so a VPIP of 23.5
                    // shows as 23.50 %.
                    lblVPIP.Text = Convert.ToDouble(objPlayers.VPIP).ToString("F", System.Globalization.CultureInfo.InvariantCulture) + " %";
                    lblHands.Text = objPlayers.Career_TotalHands.ToString();
                    lblGames.Text = objPlayers.Career_TotalGames.ToString();
                    // Mute state comes from searching the values, not the keys, of
                    // Dict_MutePlayersList for the selected player ID.
                    lblMutePlayer.Text = GSPlayMusic.Dict_MutePlayersList.ContainsValue(App.SelectedPlayerID) ? "Unmute" : "Mute";
                    chkMutePlayer.CheckText = GSPlayMusic.Dict_MutePlayersList.ContainsValue(App.SelectedPlayerID)? "Unmute": "Mute";
                    #endregion Call OtherPlayerInforamtion
                });
            }
            catch (Exception ex)
            {
                App.ErrLog("ShowOtherProfileData() - SISPLAYERSLIST()" + ex.StackTrace, ex);
            }
        }






        public void StopEverything()
        {
        }

        #region STransition

        public SadsTransitionData objSTAdsData;
        bool SentTransitionURLTask;

        #endregion STransition


        /// <summary>
        /// Works only when GSPopUpPopUps already holds a page under "ReportAbuse". That stored page
        /// is reused, retitled with this player's name and ID, put into its loading state and
        /// pushed with animation; the push is not awaited.
        /// </summary>
        private void OnReportAbuse(object sender, TouchEffect.Forms.TouchCompletedEventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Singleton<GSPopUpPopUps>.Instance.POPUPPAGES.ContainsKey("ReportAbuse"))
                    {
                        OtherUserComplaintData objPopupReportAbuse = (OtherUserComplaintData)Singleton<GSPopUpPopUps>.Instance.POPUPPAGES["ReportAbuse"];
                        objPopupReportAbuse.ReportTitle.Text = "Report Abuse of "+objPlayers.PlayerName+" (ID : "+objPlayers.PlayerID+")";
                        objPopupReportAbuse.ShowLoading(Singleton<GSPopUpPopUps>.Instance.GetTranslationByKey("lblLoading"));
                        App.PopupNavigation.PushAsync(objPopupReportAbuse, true);
                    }
                });
            }
            catch (Exception ex)
            {

            }
        }

        private void EntryUnfocused(string id, string Text)
        {
            try
            {
                int colorID = 0;
                // The color ID is recovered by comparing ToppmostFrame's background with
                // GetColorForEditNote(n, false) for n from 1 to 6; the first match wins and no
                // match leaves 0.
                if(ToppmostFrame.BackgroundColor== Singleton<GSPlayerNotes>.Instance.GetColorForEditNote(1, false))
                    colorID = 1;
                else if (ToppmostFrame.BackgroundColor == Singleton<GSPlayerNotes>.Instance.GetColorForEditNote(2, false))
                    colorID = 2;
                else if (ToppmostFrame.BackgroundColor == Singleton<GSPlayerNotes>.Instance.GetColorForEditNote(3, false))
                    colorID = 3;
                else if (ToppmostFrame.BackgroundColor == Singleton<GSPlayerNotes>.Instance.GetColorForEditNote(4, false))
                    colorID = 4;
                else if (ToppmostFrame.BackgroundColor == Singleton<GSPlayerNotes>.Instance.GetColorForEditNote(5, false))
                    colorID = 5;
                else if (ToppmostFrame.BackgroundColor == Singleton<GSPlayerNotes>.Instance.GetColorForEditNote(6, false))
                    colorID = 6;

                GSPlayerNotes.playerNoteList _player = Singleton<GSPlayerNotes>.Instance.lstPlayerInfo.FirstOrDefault(x => x.PlayerID == App.SelectedPlayerID);
                // An existing entry for App.SelectedPlayerID is updated in place; otherwise a new
                // entry is appended and RefreshNotes is called, which happens only in that branch.
                if (_player != null)
                {
                    _player.PlayerColorNoteID = colorID;
                    _player.PlayerNote = Text;
                    _player.SendNote = Text;
                    ColorNote.Text = Text;
                }
                else
                {
                    GSPlayerNotes.playerNoteList lstPlayerInfo = new GSPlayerNotes.playerNoteList();
                    lstPlayerInfo.PlayerID = App.SelectedPlayerID;
                    lstPlayerInfo.PlayerColorNoteID = colorID;
                    lstPlayerInfo.PlayerNote = Text;
                    lstPlayerInfo.SendNote = Text;
                    Singleton<GSPlayerNotes>.Instance.lstPlayerInfo.Add(lstPlayerInfo);
                    
                    Singleton<GSPlayerNotes>.Instance.RefreshNotes();
                    ColorNote.Text = Text;
                }
                // UpdateNotes runs after either branch, once the list holds the new color and
                // text.
                Singleton<GSPlayerNotes>.Instance.UpdateNotes();
            }catch(Exception ex)
            {

            }
        }
    }
}
