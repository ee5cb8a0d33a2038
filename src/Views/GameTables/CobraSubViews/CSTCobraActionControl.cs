/*
 * A Xamarin.Forms grid that stacks four action panels (invite friend, new game, confirm, waiting
 * for players) in the same cell and lets the bound ControlPNLType value decide, through a
 * string-to-boolean converter, which of them is visible. Each panel's message and timer labels
 * bind to this control's own bindable text properties, because the constructor makes the control
 * its own BindingContext. Every button click in every panel is funnelled into one
 * OnButtonClickEvent carrying the action type and value. The invite panel can also be greyed out
 * and disabled, and it re-enables itself sixty seconds later.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using DLToolkit.Forms.Controls;
using Microsoft.Win32.SafeHandles;
using BraroDex.NativeControls;
using BraroDex.UtilityClasses;
using BraroDex.Views.GameTables.SubViews;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.CobraSubViews
{
    /// <summary>
    /// Used as the table's action area: the parent sets ControlPNLType and the text properties, and
    /// it subscribes to OnButtonClickEvent to react to the user's choice.
    /// </summary>
    public class CSTCobraActionControl : Grid, IDisposable
    {
        private StackLayout INVITEFRNDPANEL;
        private CSTCustomButton btnInviteFriend;
        private Grid NEWGAMEPANEL, CONFORMPANEL;
        private CSTCustomButton btnStartNewgame, btnCancleNewgame;
        private NativeLabel lblTimerOntable;
        private Label lblNewgamestartmessage;
        private CSTCustomButton btnConformpanelYes, btnConformpanelNo;
        private NativeLabel lblTimerOnConformPanel;
        private Label lblNewConformPanelmessage;

        private CSTCustomButton btnStartWaitgame, btnCancleWaitgame;
        private Grid WATTINGPLAYERSPANEL;
        private Label lblWaitGameStartmessage;
        private bool disposed;
        public event ButtonClickDelegate OnButtonClickEvent;
        /// <summary>
        /// This one converter instance is shared by all four visibility bindings. Each binding
        /// passes a different GameActionPanel name as the converter parameter.
        /// </summary>
        StringToBooleanConverter ObjStringToBoolConverter = new StringToBooleanConverter();
        /// <summary>
        /// The handle is built over IntPtr.Zero with ownsHandle set to false, so disposing it
        /// closes no operating-system handle.
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        /// <summary>
        /// The property is registered under the name "TableNewGameWattingTimeText", which matches
        /// the CLR property below. The timer label's nameof binding therefore resolves to it. The
        /// default is an empty string and the binding mode is two-way.
        /// </summary>
        public static readonly BindableProperty TableWattingPlayerTimeTextType = BindableProperty.Create("TableNewGameWattingTimeText", typeof(string), typeof(CSTCobraActionControl), "", BindingMode.TwoWay);
        public string TableNewGameWattingTimeText
        {
            get { return (string)GetValue(TableWattingPlayerTimeTextType); }
            set { SetValue(TableWattingPlayerTimeTextType, value); }
        }

        /// <summary>
        /// Holds the message for the top row of the new-game panel. It defaults to an empty string.
        /// </summary>
        public static readonly BindableProperty NewgamestartTextType = BindableProperty.Create("NewgamestartText", typeof(string), typeof(CSTCobraActionControl), "", BindingMode.TwoWay);
        public string NewgamestartText
        {
            get { return (string)GetValue(NewgamestartTextType); }
            set { SetValue(NewgamestartTextType, value); }
        }

        /// <summary>
        /// Holds the message for the top row of the waiting-players panel.
        /// </summary>
        public static readonly BindableProperty WattingPlayersgamestartTextType = BindableProperty.Create("WattingPlayersgamestartText", typeof(string), typeof(CSTCobraActionControl), "", BindingMode.TwoWay);
        public string WattingPlayersgamestartText
        {
            get { return (string)GetValue(WattingPlayersgamestartTextType); }
            set { SetValue(WattingPlayersgamestartTextType, value); }
        }

        /// <summary>
        /// Holds the message for the top row of the confirm panel. It defaults to an empty string.
        /// </summary>
        public static readonly BindableProperty ConformPanelTextType = BindableProperty.Create("ConformPanelText", typeof(string), typeof(CSTCobraActionControl), "", BindingMode.TwoWay);
        public string ConformPanelText
        {
            get { return (string)GetValue(ConformPanelTextType); }
            set { SetValue(ConformPanelTextType, value); }
        }

        /// <summary>
        /// Holds the countdown text shown between the Yes and No buttons of the confirm panel.
        /// </summary>
        public static readonly BindableProperty ConformPanelTimeTextType = BindableProperty.Create("ConformPanelTimeText", typeof(string), typeof(CSTCobraActionControl), "", BindingMode.TwoWay);
        public string ConformPanelTimeText
        {
            get { return (string)GetValue(ConformPanelTimeTextType); }
            set { SetValue(ConformPanelTimeTextType, value); }
        }


        /// <summary>
        /// The default is HIDEPANEL. The propertyChanged callback does nothing, so switching panels
        /// works only through the IsVisible bindings that each panel sets on this property.
        /// </summary>
        public static readonly BindableProperty ActionControlPNLType = BindableProperty.Create("ControlPNLType", typeof(GameActionPanel), typeof(CSTCobraActionControl), GameActionPanel.HIDEPANEL, BindingMode.TwoWay, propertyChanged: OnPropertyChanged);
        public GameActionPanel ControlPNLType
        {
            get { return (GameActionPanel)GetValue(ActionControlPNLType); }
            set { SetValue(ActionControlPNLType, value); }
        }

        public bool IsPlayerSitout { get; set; } = false;

        /// <summary>
        /// The panels are added in the order invite, new game, confirm, waiting. They share the
        /// grid's cell, so a panel added later draws above the earlier ones wherever two are
        /// visible at once.
        /// </summary>
        public CSTCobraActionControl()
        {
            // Bindings set up in the panel builders below use bare property paths such as
            // nameof(ControlPNLType). Those paths only resolve against this control because it is
            // its own BindingContext, and child panels inherit that context when they are added.
            BindingContext = this;
            INVITEFRNDPanel();
            AddNewGamePanel();
            ConformGamePanel();
            AddWaittingPlayersGamePanel();
            this.HorizontalOptions = LayoutOptions.CenterAndExpand;
        }

        /// <summary>
        /// Every button in every panel routes its click through here. A handler must be attached to
        /// OnButtonClickEvent before any button is pressed, because the event is invoked without
        /// checking for subscribers.
        /// </summary>
        private void btn_OnButtonClickClicked(string ActionType, double ActionValue)
        {
            OnButtonClickEvent.Invoke(ActionType, ActionValue);
        }

        /// <summary>
        /// Builds a horizontal stack holding the single invite button and adds it to this grid. No
        /// row or column is set, so the stack sits in cell 0,0 together with the other panels.
        /// </summary>
        public void INVITEFRNDPanel()
        {
            INVITEFRNDPANEL = new StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            // The caption is looked up through the app's translation extension. The width and
            // height are given in pixels (350 by 110) and converted to device-independent units.
            btnInviteFriend = new CSTCustomButton()
            {
                ImageSource = "ActionBtn_Blue.png",
                ButtonText = App.translateExtension.TranslateTextValue("lblInvitefriend"),
                ButtonType = "INVITEFRIEND",
                WidthRequest = App.ConvertWidthPixelsToDp(350),
                HeightRequest = App.ConvertHeightPixelsToDp(110),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            // Forwards the button's two click arguments unchanged to the shared event.
            btnInviteFriend.OnButtonClickClicked += (obj, obj2) =>
            {
                btn_OnButtonClickClicked(obj, obj2);
            };
            INVITEFRNDPANEL.Children.Add(btnInviteFriend);
            // Visibility comes from ControlPNLType passed through the shared converter, with
            // "INVITEFRIENDPANEL" as the converter parameter.
            INVITEFRNDPANEL.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ControlPNLType), BindingMode.Default, ObjStringToBoolConverter, GameActionPanel.INVITEFRIENDPANEL.ToString()));
            this.Children.Add(INVITEFRNDPANEL);
        }

        /// <summary>
        /// Passing true greys the invite panel to 60% opacity, disables it, and schedules
        /// SetInviteAll to restore it after 60 seconds. Passing false restores it at once.
        /// Exceptions are written to the trace log instead of being rethrown.
        /// </summary>
        public void OnDisableInviteFriendPanel(bool IsDisable)
        {
            try
            {
                if (IsDisable)
                {
                    // Start 0, end 1, rate 1 and length 1 make this a one-millisecond animation.
                    // Its callback ignores the animated value and simply assigns the fixed
                    // opacity, so the effect is an immediate change made through the animation
                    // system.
                    INVITEFRNDPANEL.Animate("INVITEALLOPACITY", v => INVITEFRNDPANEL.Opacity = 0.6, 0, 1, 1, 1, Easing.Linear);
                    INVITEFRNDPANEL.Animate("DISABLEINVITEALL", v => INVITEFRNDPANEL.IsEnabled = false, 0, 1, 1, 1, Easing.Linear);
                    // The delay task is not awaited, so this method returns at once. Each call
                    // with true schedules its own SetInviteAll, and a later call with false does
                    // not cancel one that is already pending.
                    Task.Delay(60000).ContinueWith(t => { SetInviteAll(); });
                }
                else
                {
                    // The animation name is the same "INVITEALLOPACITY" handle used on the disable
                    // path. Starting it again under that name replaces a running opacity animation
                    // of the same name.
                    INVITEFRNDPANEL.Animate("INVITEALLOPACITY", v => INVITEFRNDPANEL.Opacity = 1, 0, 1, 1, 1, Easing.Linear);
                    INVITEFRNDPANEL.Animate("ENABLEINVITEALL", v => INVITEFRNDPANEL.IsEnabled = true, 0, 1, 1, 1, Easing.Linear);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCobraActionControl OnDisableInviteFriendPanel " + ex.Message.ToString() + ex.StackTrace);
            }
        }


        /// <summary>
        /// Restores full opacity and enables the invite panel, using the same one-millisecond
        /// animations as OnDisableInviteFriendPanel. Any exception here is swallowed without being
        /// logged.
        /// </summary>
        public void SetInviteAll()
        {
            try
            {
                INVITEFRNDPANEL.Animate("INVITEALLOPACITY", v =>
                                                             {
                                                                 INVITEFRNDPANEL.Opacity = 1;
                                                             }, 0, 1, 1, 1, Easing.Linear);

                INVITEFRNDPANEL.Animate("ENABLEINVITEALL", v =>
                                                            {
                                                                INVITEFRNDPANEL.IsEnabled = true;
                                                            }, 0, 1, 1, 1, Easing.Linear);

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds the Yes/No confirm panel: a message across the top row, with the Yes button, a
        /// countdown and the No button sharing the bottom row. The panel is then added to this
        /// grid, bound to show for CONFIRMPANEL.
        /// </summary>
        public void ConformGamePanel()
        {
            try
            {
                // FillAndExpand lets this inner grid take the whole outer cell, so its two star
                // columns split the full width.
                CONFORMPANEL = new Grid
                {
                    Margin = 0,
                    Padding = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                #region "RowDefination"
                // The row heights are 160 and 110 pixels, converted to device-independent units.
                // The panel's height is therefore fixed whatever the text length.
                CONFORMPANEL.RowDefinitions.Insert(0, new RowDefinition
                {
                    Height =
                        new GridLength(App.ConvertHeightPixelsToDp(160),
                                       GridUnitType.Absolute)
                });
                CONFORMPANEL.RowDefinitions.Insert(1, new RowDefinition
                {
                    Height =
                        new GridLength(App.ConvertHeightPixelsToDp(110),
                                       GridUnitType.Absolute)
                });
                #endregion
                #region "ColumnDefinitions"
                // Two star columns weighted 50 and 50 divide the width equally. Only the ratio
                // matters, so 1 and 1 would lay out the same way.
                CONFORMPANEL.ColumnDefinitions.Insert(0, new ColumnDefinition
                {
                    Width =
                        new GridLength(50,
                                       GridUnitType.Star)
                });
                CONFORMPANEL.ColumnDefinitions.Insert(1, new ColumnDefinition
                {
                    Width =
                        new GridLength(50,
                                       GridUnitType.Star)
                });
                #endregion

                // The message label binds to ConformPanelText and spans both columns of row 0,
                // which keeps it centred over the whole panel.
                lblNewConformPanelmessage = new Label
                {
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = App.DefaultFontSize14,
                };
                lblNewConformPanelmessage.SetBinding(Label.TextProperty, nameof(ConformPanelText));
                Grid.SetRow(lblNewConformPanelmessage, 0);
                Grid.SetColumn(lblNewConformPanelmessage, 0);
                Grid.SetColumnSpan(lblNewConformPanelmessage, 2);
                CONFORMPANEL.Children.Add(lblNewConformPanelmessage);

                // The Yes button sits in row 1, column 0. Its click reaches the shared event the
                // same way as every other button.
                btnConformpanelYes = new CSTCustomButton
                {
                    ImageSource = "ActionBtn_Blue.png",
                    ButtonText = "Yes",
                    ButtonType = "CONFORMPANELYES",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(260),
                    HeightRequest = App.ConvertHeightPixelsToDp(110),
                };
                btnConformpanelYes.OnButtonClickClicked += (obj, obj2) =>
                {
                    btn_OnButtonClickClicked(obj, obj2);
                };
                Grid.SetRow(btnConformpanelYes, 1);
                Grid.SetColumn(btnConformpanelYes, 0);
                CONFORMPANEL.Children.Add(btnConformpanelYes);

                // The countdown label uses a custom digital-style font and a fixed 125 by 100
                // pixel box. Tail truncation clips text that does not fit that width.
                lblTimerOnConformPanel = new NativeLabel
                {
                    TextColor = Color.FromHex("#EBC40A"),
                           FontSize = App.DefaultFontSize18,
                    BackgroundColor = Color.Transparent,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(125),
                    HeightRequest = App.ConvertHeightPixelsToDp(100),
                    CustomeFontName = "digital-7",
                    FontAttributes = FontAttributes.Bold,
                    Opacity = 0.9,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetRow(lblTimerOnConformPanel, 1);
                Grid.SetColumn(lblTimerOnConformPanel, 0);
                // The timer spans both columns of row 1, so it is centred across the panel. It
                // overlaps the row the two buttons occupy and sits in the middle, between the Yes
                // and No buttons.
                Grid.SetColumnSpan(lblTimerOnConformPanel, 2);
                lblTimerOnConformPanel.SetBinding(Label.TextProperty, nameof(ConformPanelTimeText));
                CONFORMPANEL.Children.Add(lblTimerOnConformPanel);

                // The No button is in column 1. It is requested at 100 pixels high while Yes is at
                // 110, and both are centred vertically in the 110-pixel row.
                btnConformpanelNo = new CSTCustomButton
                {
                    ImageSource = "ActionBtn_Blue.png",
                    ButtonText = "No",
                    ButtonType = "CONFORMPANELNO",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(260),
                    HeightRequest = App.ConvertHeightPixelsToDp(100),
                };
                btnConformpanelNo.OnButtonClickClicked += (obj, obj2) =>
                {
                    btn_OnButtonClickClicked(obj, obj2);
                };
                Grid.SetRow(btnConformpanelNo, 1);
                Grid.SetColumn(btnConformpanelNo, 1);
                CONFORMPANEL.Children.Add(btnConformpanelNo);

                // The converter parameter is "CONFIRMPANEL", the enum value's name, so this
                // panel's visibility follows that value of ControlPNLType.
                CONFORMPANEL.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ControlPNLType), BindingMode.Default, ObjStringToBoolConverter, GameActionPanel.CONFIRMPANEL.ToString()));
                this.Children.Add(CONFORMPANEL);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCobraActionControl AddNewGamePanel " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the new-game panel with the same two-row, two-column layout as the confirm panel.
        /// The Yes button raises RESTARTGAME and the No button raises EXITGAME. The message binds
        /// to NewgamestartText and the timer binds to TableNewGameWattingTimeText.
        /// </summary>
        public void AddNewGamePanel()
        {
            try
            {
                NEWGAMEPANEL = new Grid
                {
                    Margin = 0,
                    Padding = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                #region "RowDefination"
                NEWGAMEPANEL.RowDefinitions.Insert(0, new RowDefinition
                {
                    Height =
                        new GridLength(App.ConvertHeightPixelsToDp(160),
                                       GridUnitType.Absolute)
                });
                NEWGAMEPANEL.RowDefinitions.Insert(1, new RowDefinition
                {
                    Height =
                        new GridLength(App.ConvertHeightPixelsToDp(110),
                                       GridUnitType.Absolute)
                });
                #endregion
                #region "ColumnDefinitions"
                NEWGAMEPANEL.ColumnDefinitions.Insert(0, new ColumnDefinition
                {
                    Width =
                        new GridLength(50,
                                       GridUnitType.Star)
                });
                NEWGAMEPANEL.ColumnDefinitions.Insert(1, new ColumnDefinition
                {
                    Width =
                        new GridLength(50,
                                       GridUnitType.Star)
                });
                #endregion

                lblNewgamestartmessage = new Label
                {
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = App.DefaultFontSize14,

                };
                lblNewgamestartmessage.SetBinding(Label.TextProperty, nameof(NewgamestartText));
                Grid.SetRow(lblNewgamestartmessage, 0);
                Grid.SetColumn(lblNewgamestartmessage, 0);
                Grid.SetColumnSpan(lblNewgamestartmessage, 2);
                NEWGAMEPANEL.Children.Add(lblNewgamestartmessage);

                // The button type is RESTARTGAME, while the caption shown to the user is "Yes".
                btnStartNewgame = new CSTCustomButton
                {
                    ImageSource = "ActionBtn_Blue.png",
                    ButtonText = "Yes",
                    ButtonType = "RESTARTGAME",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(260),
                    HeightRequest = App.ConvertHeightPixelsToDp(110),
                };
                btnStartNewgame.OnButtonClickClicked += (obj, obj2) =>
                {
                    btn_OnButtonClickClicked(obj, obj2);
                };
                Grid.SetRow(btnStartNewgame, 1);
                Grid.SetColumn(btnStartNewgame, 0);
                NEWGAMEPANEL.Children.Add(btnStartNewgame);

                // Uses the same styling and size as the confirm panel's countdown, so both timers
                // look identical when panels switch.
                lblTimerOntable = new NativeLabel
                {
                    TextColor = Color.FromHex("#EBC40A"),
                    FontSize = App.DefaultFontSize18,
                    BackgroundColor = Color.Transparent,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(125),
                    HeightRequest = App.ConvertHeightPixelsToDp(100),
                    CustomeFontName = "digital-7",
                    FontAttributes = FontAttributes.Bold,
                    Opacity = 0.9,
                    LineBreakMode = LineBreakMode.TailTruncation
                };

                Grid.SetRow(lblTimerOntable, 1);
                Grid.SetColumn(lblTimerOntable, 0);
                // Spanning both columns keeps the countdown centred between the Yes button in
                // column 0 and the No button in column 1.
                Grid.SetColumnSpan(lblTimerOntable, 2);
                lblTimerOntable.SetBinding(Label.TextProperty, nameof(TableNewGameWattingTimeText));
                NEWGAMEPANEL.Children.Add(lblTimerOntable);


                // The button type is EXITGAME, while the caption shown to the user is "No".
                btnCancleNewgame = new CSTCustomButton
                {
                    ImageSource = "ActionBtn_Blue.png",
                    ButtonText = "No",
                    ButtonType = "EXITGAME",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(260),
                    HeightRequest = App.ConvertHeightPixelsToDp(100),
                };
                btnCancleNewgame.OnButtonClickClicked += (obj, obj2) =>
                {
                    btn_OnButtonClickClicked(obj, obj2);
                };
                Grid.SetRow(btnCancleNewgame, 1);
                Grid.SetColumn(btnCancleNewgame, 1);
                NEWGAMEPANEL.Children.Add(btnCancleNewgame);

                // Bound to show for the NEWGAMEPANEL value of ControlPNLType. The enum name is
                // produced with ToString, so renaming that enum member changes the parameter the
                // converter receives.
                NEWGAMEPANEL.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ControlPNLType), BindingMode.Default, ObjStringToBoolConverter, GameActionPanel.NEWGAMEPANEL.ToString()));
                this.Children.Add(NEWGAMEPANEL);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCobraActionControl AddNewGamePanel " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the waiting-players panel: a message over START and WAIT buttons. Unlike the
        /// other two-button panels, it has no countdown label in the bottom row.
        /// </summary>
        public void AddWaittingPlayersGamePanel()
        {
            try
            {
                WATTINGPLAYERSPANEL = new Grid
                {
                    Margin = 0,
                    Padding = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                #region "RowDefination"
                WATTINGPLAYERSPANEL.RowDefinitions.Insert(0, new RowDefinition
                {
                    Height =
                        new GridLength(App.ConvertHeightPixelsToDp(160),
                                       GridUnitType.Absolute)
                });
                WATTINGPLAYERSPANEL.RowDefinitions.Insert(1, new RowDefinition
                {
                    Height =
                        new GridLength(App.ConvertHeightPixelsToDp(110),
                                       GridUnitType.Absolute)
                });
                #endregion

                #region "ColumnDefinitions"
                WATTINGPLAYERSPANEL.ColumnDefinitions.Insert(0, new ColumnDefinition
                {
                    Width =
                        new GridLength(50,
                                       GridUnitType.Star)
                });
                WATTINGPLAYERSPANEL.ColumnDefinitions.Insert(1, new ColumnDefinition
                {
                    Width =
                        new GridLength(50,
                                       GridUnitType.Star)
                });
                #endregion

                lblWaitGameStartmessage = new Label
                {
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = App.DefaultFontSize14,

                };
                lblWaitGameStartmessage.SetBinding(Label.TextProperty, nameof(WattingPlayersgamestartText));
                Grid.SetRow(lblWaitGameStartmessage, 0);
                Grid.SetColumn(lblWaitGameStartmessage, 0);
                Grid.SetColumnSpan(lblWaitGameStartmessage, 2);
                WATTINGPLAYERSPANEL.Children.Add(lblWaitGameStartmessage);

                // The START button sends STARTGAME through the shared event.
                btnStartWaitgame = new CSTCustomButton
                {
                    ImageSource = "ActionBtn_Blue.png",
                    ButtonText = "START",
                    ButtonType = "STARTGAME",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(260),
                    HeightRequest = App.ConvertHeightPixelsToDp(110),
                };
                btnStartWaitgame.OnButtonClickClicked += (obj, obj2) =>
                {
                    btn_OnButtonClickClicked(obj, obj2);
                };
                Grid.SetRow(btnStartWaitgame, 1);
                Grid.SetColumn(btnStartWaitgame, 0);
                WATTINGPLAYERSPANEL.Children.Add(btnStartWaitgame);


                // The WAIT button sends WAITGAME. It takes the right-hand column that the Cancel
                // button holds in the other panels.
                btnCancleWaitgame = new CSTCustomButton
                {
                    ImageSource = "ActionBtn_Blue.png",
                    ButtonText = "WAIT",
                    ButtonType = "WAITGAME",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ConvertWidthPixelsToDp(260),
                    HeightRequest = App.ConvertHeightPixelsToDp(100),
                };
                btnCancleWaitgame.OnButtonClickClicked += (obj, obj2) =>
                {
                    btn_OnButtonClickClicked(obj, obj2);
                };
                Grid.SetRow(btnCancleWaitgame, 1);
                Grid.SetColumn(btnCancleWaitgame, 1);
                WATTINGPLAYERSPANEL.Children.Add(btnCancleWaitgame);

                // Added last, so this panel is the topmost child of the grid.
                WATTINGPLAYERSPANEL.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ControlPNLType), BindingMode.Default, ObjStringToBoolConverter, GameActionPanel.WATTINGPLAYERSPANEL.ToString()));
                this.Children.Add(WATTINGPLAYERSPANEL);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTCobraActionControl AddWaittingPlayersGamePanel " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Registered as the propertyChanged callback for ControlPNLType. Its body is empty, so
        /// panel switching depends only on the IsVisible bindings.
        /// </summary>
        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        /// <summary>
        /// The finalizer runs the same Dispose path as an explicit call.
        /// </summary>
        ~CSTCobraActionControl()
        {
            Dispose();
        }

        /// <summary>
        /// Calls Dispose(true) and then suppresses finalization, so the finalizer does not repeat
        /// the work after an explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes a second call return at once, so the handle is disposed at most
        /// once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                // Only the handle is released here. The child panels, buttons and event
                // subscriptions are left in place.
                handle.Dispose();
            }

            // The flag is set after both the disposing and non-disposing paths, so any later call
            // of either kind is a no-op.
            disposed = true;
        }
    }
}
