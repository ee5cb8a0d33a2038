/*
 * Builds one action bar for a game table: a Grid that stacks twelve StackLayout panels in the same
 * cell and shows whichever one the bindable ControlPNLType selects. The constructor points
 * BindingContext at the control itself and then calls each panel builder. Each builder creates its
 * buttons and labels, sends their clicks through btn_OnButtonClickClicked to the single
 * OnButtonClickEvent, and binds the panel's IsVisible to ControlPNLType through a shared converter
 * with a parameter string of its own. Setting ControlPNLType to one of eight timed values starts a
 * ten-second countdown, held in actionPanelCancel, that resets it to HIDEPANEL unless a later
 * change cancels it. The invite-friend panel can also be dimmed and disabled for a minute.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.GameTables.SubViews
{
    /// <summary>
    /// IDisposable here covers only the handle field; Dispose does not detach or release any of the
    /// child views or button handlers.
    /// </summary>
    public class CSTActionControl : Grid, IDisposable
    {
        /// <summary>
        /// Registered under the name ControlPNLType with default HIDEPANEL, so a new control starts
        /// with no timed panel. OnPropertyChanged runs on every real change, whether it comes from
        /// the CLR setter, from SetValue or from a binding.
        /// </summary>
        public static readonly BindableProperty ActionControlPNLType = BindableProperty.Create("ControlPNLType", typeof(GameActionPanel), typeof(CSTActionControl), GameActionPanel.HIDEPANEL, BindingMode.OneWay, null, OnPropertyChanged, null, null, null);

        /// <summary>
        /// No propertyChanged callback is registered, so the stand-up hiding in the CLR setter
        /// below is the only reaction to this value.
        /// </summary>
        public static readonly BindableProperty IsTourneyProperty = BindableProperty.Create(
          "IsTourney",
          typeof(bool),
          typeof(CSTActionControl),
          false,
          propertyChanged: null,
          defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Read by the winning-panel label through its "WinningText" binding path.
        /// </summary>
        public static readonly BindableProperty WinningTextType = BindableProperty.Create(
        "WinningText",
        typeof(string),
        typeof(CSTActionControl),
        "", propertyChanged: null, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty PostBBAmountType = BindableProperty.Create(
        "PostBBAmount",
        typeof(double),
        typeof(CSTActionControl),
        0.0, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty PostSBAmountType = BindableProperty.Create(
       "PostSBAmount",
       typeof(double),
       typeof(CSTActionControl),
       0.0, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Read by the wait-rank label, not by the join-wait-list panel.
        /// </summary>
        public static readonly BindableProperty JoinWaitListTextType = BindableProperty.Create(
        "JoinWaitListText",
        typeof(string),
        typeof(CSTActionControl),
        "", propertyChanged: null, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// One event serves every button on every panel; each button click reaches it as an action
        /// string and a numeric value.
        /// </summary>
        public event ButtonClickDelegate OnButtonClickEvent;

        /// <summary>
        /// Each field refers to the view made by the most recent call of its builder method.
        /// </summary>
        Xamarin.Forms.StackLayout IMGBACKPNL, SITBACK, WINNINGPNL, SHOWMUCKPNL, RITPANEL, POSTSBBLINDPANEL, POSTBBBLINDPANEL, POSTMISSBLINDPANEL, POSTMISBBLINDPANEL, JOINWAITLISTPANEL, WAITRANKPANEL, INVITEFRNDPANEL;
        Label lblWiningText, lblRunItTwice, lblPostSmallBlind, lblPostBigBlind, lblPostMissedBlind, lblPostMissedBBlind, lblWaitRank;
        CSTCustomButton btnIamBack, btnStandUP, btnJoinWaitList, btnInviteFriend, btnSitBack, btnRuntwiceAccept, btnRuntwiceReject, btnShow, btnMuck, btnPostSmallBlind, btnSitoutSB, btnPostBigBlind, btnSitoutBB, btnPostMissedBlind, btnSitoutMSBB, btnPostMissedBBlind, btnSitoutMSBBB, btnUnJoinWaitList;

        /// <summary>
        /// One converter instance serves all twelve visibility bindings; only the
        /// converterParameter string differs between panels.
        /// </summary>
        StringToBooleanConverter ObjStringToBoolConverter = new StringToBooleanConverter();

        /// <summary>
        /// BindableObject raises propertyChanged only when the new value differs from the stored
        /// one, so setting the same timed type again does not restart its ten-second countdown.
        /// </summary>
        public GameActionPanel ControlPNLType
        {
            set
            {
                SetValue(ActionControlPNLType, value);
            }
            get
            {
                return (GameActionPanel)GetValue(ActionControlPNLType);
            }
        }
        public bool IsTourney
        {
            set
            {
                // The value is stored first, so the IsTourney check below reads the new value back
                // from the bindable property.
                SetValue(IsTourneyProperty, value);
                try
                {
                    // A binding that writes IsTourneyProperty goes through SetValue and skips this
                    // setter, so the button is hidden only when code assigns IsTourney directly.
                    // Setting it back to false does not show the button again.
                    if (IsTourney == true)
                    {
                        // The animation callback ignores its progress argument. It simply sets
                        // IsVisible to false on each tick of a one-millisecond animation.
                        btnStandUP.Animate("HIDESTANDUPBUTTON",
                                            new Animation(x =>
                                            {
                                                btnStandUP.IsVisible = false;
                                            }, 0, 1),
                                            1, 1);
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(String.Format("CSTActionControl - IsTourney {0} {1}", ex.Message, ex.StackTrace));
                }
            }
            get
            {
                return (bool)GetValue(IsTourneyProperty);
            }
        }

        public string WinningText
        {
            set
            {
                SetValue(WinningTextType, value);
            }
            get
            {
                return (string)GetValue(WinningTextType);
            }
        }

        public double PostBBAmount
        {
            set
            {
                SetValue(PostBBAmountType, value);
            }
            get
            {
                return (double)GetValue(PostBBAmountType);
            }
        }

        public double PostSBAmount
        {
            set
            {
                SetValue(PostSBAmountType, value);
            }
            get
            {
                return (double)GetValue(PostSBAmountType);
            }
        }

        public string JoinWaitListText
        {
            set
            {
                SetValue(JoinWaitListTextType, value);
            }
            get
            {
                return (string)GetValue(JoinWaitListTextType);
            }
        }

        /// <summary>
        /// This is a plain auto-property, not a BindableProperty, so bindings to it get no change
        /// notification.
        /// </summary>
        public bool IsPlayerSitout { get; set; }
        /// <summary>
        /// When the type changes to one of the timed values, any earlier countdown is cancelled and
        /// a new ten-second wait begins; when it ends, the type is set to HIDEPANEL. Any other
        /// value only cancels a pending countdown. Example: SHOWMUCKPANEL at 0 s and RITPANEL at 4
        /// s hide the bar at 14 s. SHOWMUCKPANEL at 0 s followed by SITBACKPANEL at 4 s leaves the
        /// sit-back panel up, because the first wait is cancelled.
        /// </summary>
        private static async void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                // The control reads its own freshly stored value rather than newValue, which holds
                // the same enum value at this point.
                if (((CSTActionControl)bindable).ControlPNLType == GameActionPanel.ADDONPANEL ||
                    ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.REUBUYPANEL ||
                    ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.POSTBBBLINDPANEL ||
                    ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.POSTSBBLINDPANEL ||
                    ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.RITPANEL ||
                    ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.SHOWMUCKPANEL ||
                    ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.POSTMISBBLINDPANEL ||
                    ((CSTActionControl)bindable).ControlPNLType == GameActionPanel.POSTMISSBLINDPANEL
                    )
                {
                    ((CSTActionControl)bindable).actionPanelCancel?.Cancel();
                    ((CSTActionControl)bindable).actionPanelCancel = new CancellationTokenSource();
                    // Cancelling this token makes Task.Delay throw TaskCanceledException. The
                    // catch block below absorbs it, so the HIDEPANEL assignment that follows is
                    // skipped for a superseded countdown.
                    await System.Threading.Tasks.Task.Delay(10000, ((CSTActionControl)bindable).actionPanelCancel.Token);
                    ((CSTActionControl)bindable).ControlPNLType = GameActionPanel.HIDEPANEL;
                }
                else if (((CSTActionControl)bindable).actionPanelCancel != null)
                {
                    ((CSTActionControl)bindable).actionPanelCancel.Cancel();
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// The handle is created with ownsHandle set to false, so disposing it closes no
        /// operating-system handle.
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        /// <summary>
        /// This is null until the first timed panel type is set, and it is replaced by a new source
        /// on each timed change. Only the latest source can cancel the pending hide.
        /// </summary>
        CancellationTokenSource actionPanelCancel;
        // Track whether Dispose has been called.
        bool disposed = false;
        /// <summary>
        /// The builders add their panels to the Grid in call order without row or column settings,
        /// so all of them share cell (0,0). Only the ControlPNLType bindings decide which one
        /// shows, and a later panel draws over an earlier one if both are visible.
        /// </summary>
        public CSTActionControl()
        {
            // Every binding below uses a path relative to BindingContext, and the child panels
            // inherit it from this Grid. If outside code assigns a different BindingContext to the
            // control, those paths resolve against that object instead.
            this.BindingContext = this;

            // Each builder is public, and a second call to one adds another panel to the grid and
            // points the field at the new panel, leaving the first one in place.
            IAmWaitingPanel();
            SITBACKPanel();
            WinningPanel();
            SHOWMUCKPanel();
            RITPanel();
            POSTSBBLINDPanel();
            POSTBBBLINDPanel();
            POSTMISSBLINDPanel();
            POSTMISBBLINDPanel();
            JOINWAITLISTPanel();
            INVITEFRNDPanel();
            WAITRANKPanel();
            this.HorizontalOptions = LayoutOptions.CenterAndExpand;
            this.Margin = new Thickness(10, 0, 10, 0);
        }


        /// <summary>
        /// Both buttons sit in one horizontal row. The stand-up button is the one the IsTourney
        /// setter hides.
        /// </summary>
        public void IAmWaitingPanel()
        {
            IMGBACKPNL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            btnIamBack = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblIamback"), ButtonType = "BACK", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            btnIamBack.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });

            IMGBACKPNL.Children.Add(btnIamBack);


            btnStandUP = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblStandup"), ButtonType = "STANDUP", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            btnStandUP.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });

            IMGBACKPNL.Children.Add(btnStandUP);

            // Visible when the converter matches ControlPNLType against "IAMBACKPANEL".
            IMGBACKPNL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "IAMBACKPANEL"));

            this.Children.Add(IMGBACKPNL);
        }

        /// <summary>
        /// Builds a single-button panel shown for the "SITBACKPANEL" parameter.
        /// </summary>
        public void SITBACKPanel()
        {
            SITBACK = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            btnSitBack = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblSitBack"), ButtonType = "SITBACK", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            btnSitBack.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });
            SITBACK.Children.Add(btnSitBack);

            SITBACK.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "SITBACKPANEL"));

            this.Children.Add(SITBACK);
        }

        /// <summary>
        /// Holds only a label bound to WinningText and has no buttons, so this panel never raises
        /// OnButtonClickEvent.
        /// </summary>
        public void WinningPanel()
        {
            WINNINGPNL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            lblWiningText = new Label { TextColor = Color.WhiteSmoke, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center };
            lblWiningText.SetBinding(Label.TextProperty, "WinningText");
            WINNINGPNL.Children.Add(lblWiningText);

            // The parameter string is passed to the converter exactly as written here.
            WINNINGPNL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "WININGPANEL"));
            this.Children.Add(WINNINGPNL);
        }

        /// <summary>
        /// The muck button uses the red image and a 300-pixel width, wider than the 260 used by the
        /// show button.
        /// </summary>
        public void SHOWMUCKPanel()
        {
            SHOWMUCKPNL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            btnShow = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblShow"), ButtonType = "SHOW", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            btnShow.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });

            SHOWMUCKPNL.Children.Add(btnShow);

            btnMuck = new CSTCustomButton { ImageSource = "ActionBtn_Red.png", ButtonText = App.translateExtension.TranslateTextValue("lblMuck"), ButtonType = "MUCK", WidthRequest = App.ConvertWidthPixelsToDp(300), HeightRequest = App.ConvertHeightPixelsToDp(110), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            btnMuck.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });

            SHOWMUCKPNL.Children.Add(btnMuck);

            // SHOWMUCKPANEL is one of the timed types, so this panel hides itself ten seconds
            // after it is shown unless the type changes first.
            SHOWMUCKPNL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "SHOWMUCKPANEL"));
            this.Children.Add(SHOWMUCKPNL);
        }

        /// <summary>
        /// Builds a row with an accept button, a small caption and a reject button, in that order.
        /// RITPANEL is one of the timed types.
        /// </summary>
        public void RITPanel()
        {
            RITPANEL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            // These buttons set no layout options and rely on the StackLayout defaults, unlike the
            // buttons of the single-button panels.
            btnRuntwiceAccept = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblYes"), ButtonType = "ACCEPT", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            btnRuntwiceAccept.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });

            RITPANEL.Children.Add(btnRuntwiceAccept);

            lblRunItTwice = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, Text = App.translateExtension.TranslateTextValue("lblWRIT"), FontSize = 12 };
            RITPANEL.Children.Add(lblRunItTwice);

            btnRuntwiceReject = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblNo"), ButtonType = "REJECT", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            btnRuntwiceReject.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });

            RITPANEL.Children.Add(btnRuntwiceReject);

            RITPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "RITPANEL"));
            this.Children.Add(RITPANEL);
        }

        /// <summary>
        /// Builds a row with a post button, a caption and a sit-out button. POSTSBBLINDPANEL is a
        /// timed type.
        /// </summary>
        public void POSTSBBLINDPanel()
        {
            POSTSBBLINDPANEL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            btnPostSmallBlind = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblPostSB"), ButtonType = "POSTSB", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            btnPostSmallBlind.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });
            POSTSBBLINDPANEL.Children.Add(btnPostSmallBlind);

            lblPostSmallBlind = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, Text = App.translateExtension.TranslateTextValue("lblPSB"), FontSize = 12 };
            POSTSBBLINDPANEL.Children.Add(lblPostSmallBlind);

            // Shares the SITOUT ButtonType with the sit-out buttons of the other three blind
            // panels.
            btnSitoutSB = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblSitout"), ButtonType = "SITOUT", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            btnSitoutSB.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });
            POSTSBBLINDPANEL.Children.Add(btnSitoutSB);

            POSTSBBLINDPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "POSTSBBLINDPANEL"));
            this.Children.Add(POSTSBBLINDPANEL);
        }

        /// <summary>
        /// Builds the same layout as the small-blind panel, with big-blind texts and the POSTBB
        /// ButtonType. This panel is also timed.
        /// </summary>
        public void POSTBBBLINDPanel()
        {
            POSTBBBLINDPANEL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            btnPostBigBlind = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblPostBB"), ButtonType = "POSTBB", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            btnPostBigBlind.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });
            POSTBBBLINDPANEL.Children.Add(btnPostBigBlind);

            lblPostBigBlind = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, Text = App.translateExtension.TranslateTextValue("lblPBB"), FontSize = 12 };
            POSTBBBLINDPANEL.Children.Add(lblPostBigBlind);

            btnSitoutBB = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblSitout"), ButtonType = "SITOUT", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            btnSitoutBB.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });
            POSTBBBLINDPANEL.Children.Add(btnSitoutBB);

            POSTBBBLINDPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "POSTBBBLINDPANEL"));
            this.Children.Add(POSTBBBLINDPANEL);
        }

        /// <summary>
        /// Builds the layout used by the other blind panels, with ButtonType POSTMSBB and the
        /// POSTMISSBLINDPANEL visibility parameter.
        /// </summary>
        public void POSTMISSBLINDPanel()
        {
            POSTMISSBLINDPANEL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            btnPostMissedBlind = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblPostB"), ButtonType = "POSTMSBB", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            btnPostMissedBlind.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });
            POSTMISSBLINDPANEL.Children.Add(btnPostMissedBlind);

            lblPostMissedBlind = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, Text = App.translateExtension.TranslateTextValue("lblPMB"), FontSize = 12 };
            POSTMISSBLINDPANEL.Children.Add(lblPostMissedBlind);

            btnSitoutMSBB = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblSitout"), ButtonType = "SITOUT", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            btnSitoutMSBB.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });
            POSTMISSBLINDPANEL.Children.Add(btnSitoutMSBB);

            POSTMISSBLINDPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "POSTMISSBLINDPANEL"));
            this.Children.Add(POSTMISSBLINDPANEL);
        }

        /// <summary>
        /// Follows the other blind panels, but its button and label texts are fixed strings that
        /// are not passed through TranslateTextValue. Its ButtonType is POSTMBBB.
        /// </summary>
        public void POSTMISBBLINDPanel()
        {
            POSTMISBBLINDPANEL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            btnPostMissedBBlind = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = "Post blind", ButtonType = "POSTMBBB", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            btnPostMissedBBlind.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });
            POSTMISBBLINDPANEL.Children.Add(btnPostMissedBBlind);

            lblPostMissedBBlind = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, Text = "Post missed blind", FontSize = 12 };
            POSTMISBBLINDPANEL.Children.Add(lblPostMissedBBlind);

            btnSitoutMSBBB = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = "Sitout", ButtonType = "SITOUT", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            btnSitoutMSBBB.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });
            POSTMISBBLINDPANEL.Children.Add(btnSitoutMSBBB);

            POSTMISBBLINDPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "POSTMISBBLINDPANEL"));
            this.Children.Add(POSTMISBBLINDPANEL);
        }

        /// <summary>
        /// This is the only button built with an explicit ActionFontSize. It is 320 pixels wide so
        /// the longer caption fits.
        /// </summary>
        public void JOINWAITLISTPanel()
        {
            JOINWAITLISTPANEL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            btnJoinWaitList = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ActionFontSize = App.DefaultFontSize12, ButtonText = App.translateExtension.TranslateTextValue("lblJWL"), ButtonType = "JOINWAITLIST", WidthRequest = App.ConvertWidthPixelsToDp(320), HeightRequest = App.ConvertHeightPixelsToDp(110), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            btnJoinWaitList.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });

            JOINWAITLISTPANEL.Children.Add(btnJoinWaitList);

            JOINWAITLISTPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "JOINWAITLISTPANEL"));
            this.Children.Add(JOINWAITLISTPANEL);
        }

        /// <summary>
        /// Built once here. Its opacity and enabled state are later changed by
        /// OnDisableInviteFriendPanel and SetInviteAll, not by any binding.
        /// </summary>
        public void INVITEFRNDPanel()
        {
            INVITEFRNDPANEL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            btnInviteFriend = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblInvitefriend"), ButtonType = "INVITEFRIEND", WidthRequest = App.ConvertWidthPixelsToDp(350), HeightRequest = App.ConvertHeightPixelsToDp(110), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            btnInviteFriend.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });

            INVITEFRNDPANEL.Children.Add(btnInviteFriend);

            INVITEFRNDPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "INVITEFRIENDPANEL"));
            this.Children.Add(INVITEFRNDPANEL);
        }

        /// <summary>
        /// Pairs an unjoin button with a label bound to JoinWaitListText, so the wait-list text
        /// appears only on this panel.
        /// </summary>
        public void WAITRANKPanel()
        {
            WAITRANKPANEL = new Xamarin.Forms.StackLayout { Spacing = 2, Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            btnUnJoinWaitList = new CSTCustomButton { ImageSource = "ActionBtn_Blue.png", ButtonText = App.translateExtension.TranslateTextValue("lblUnJoin"), ButtonType = "UNJOINWAITLIST", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            btnUnJoinWaitList.OnButtonClickClicked += ((ActionType, ActionValue) => { btn_OnButtonClickClicked(ActionType, ActionValue); });

            WAITRANKPANEL.Children.Add(btnUnJoinWaitList);

            lblWaitRank = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, FontSize = 12 };
            lblWaitRank.SetBinding(Label.TextProperty, new Binding("JoinWaitListText"));
            WAITRANKPANEL.Children.Add(lblWaitRank);

            WAITRANKPANEL.SetBinding(IsVisibleProperty, new Binding("ControlPNLType", converter: ObjStringToBoolConverter, converterParameter: "WAITRANKPANEL"));
            this.Children.Add(WAITRANKPANEL);
        }

        /// <summary>
        /// Every button lambda on every panel funnels through this method, so it is the single
        /// place where clicks leave the control.
        /// </summary>
        private void btn_OnButtonClickClicked(string ActionType, double ActionValue)
        {
            // Invoke is called without a null check, so a subscriber must be attached to
            // OnButtonClickEvent before any button can be pressed.
            OnButtonClickEvent.Invoke(ActionType, ActionValue);
        }
        /// <summary>
        /// Passing true dims the panel to 0.6 opacity, disables it, and schedules SetInviteAll to
        /// restore it after 60 seconds. Passing false restores it at once. The 60-second delay is
        /// never cancelled: true at 0 s and again at 30 s re-enables the panel at 60 s, not 90 s.
        /// </summary>
        public void OnDisableInviteFriendPanel(bool IsDisable)
        {
            try
            {
                if (IsDisable == true)
                {
                    // Each property change runs inside the callback of a one-millisecond animation
                    // that ignores its progress value.
                    INVITEFRNDPANEL.Animate("INVITEALLOPACITY",
                                        new Animation(x =>
                                        {
                                            INVITEFRNDPANEL.Opacity = 0.6;
                                        }, 0, 1),
                                        1, 1, Xamarin.Forms.Easing.Linear);

                    // The disable step uses a different animation name from the opacity step, so
                    // starting one does not abort the other.
                    INVITEFRNDPANEL.Animate("DISABLEINVITEALL",
                                        new Animation(x =>
                                        {
                                            INVITEFRNDPANEL.IsEnabled = false;
                                        }, 0, 1),
                                        1, 1, Xamarin.Forms.Easing.Linear);

                    // The continuation runs whenever the delay ends, whatever the panel state is
                    // by then. If false was passed in between, SetInviteAll just sets the same
                    // values again.
                    System.Threading.Tasks.Task.Delay(60000).ContinueWith(t =>
                    {
                        SetInviteAll();
                    });
                }
                else
                {
                    // Reuses the "INVITEALLOPACITY" name, so a dimming animation still pending
                    // under that name is aborted before this one starts.
                    INVITEFRNDPANEL.Animate("INVITEALLOPACITY",
                                        new Animation(x =>
                                        {
                                            INVITEFRNDPANEL.Opacity = 1;
                                        }, 0, 1),
                                        1, 1, Xamarin.Forms.Easing.Linear);

                    INVITEFRNDPANEL.Animate("ENABLEINVITEALL",
                                        new Animation(x =>
                                        {
                                            INVITEFRNDPANEL.IsEnabled = true;
                                        }, 0, 1),
                                        1, 1, Xamarin.Forms.Easing.Linear);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTActionControl OnDisableInviteFriendPanel " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Restores full opacity and re-enables the invite panel, using the same animation names as
        /// the false branch above. The 60-second timer calls this method as well as outside code.
        /// </summary>
        public void SetInviteAll()
        {
            try
            {
                INVITEFRNDPANEL.Animate("INVITEALLOPACITY",
                                        new Animation(x =>
                                        {
                                            INVITEFRNDPANEL.Opacity = 1;
                                        }, 0, 1),
                                        1, 1, Xamarin.Forms.Easing.Linear);

                INVITEFRNDPANEL.Animate("ENABLEINVITEALL",
                                    new Animation(x =>
                                    {
                                        INVITEFRNDPANEL.IsEnabled = true;
                                    }, 0, 1),
                                    1, 1, Xamarin.Forms.Easing.Linear);
            }
            catch (Exception ex) { }
        }

        // Dispose() calls Dispose(true)
        public void Dispose()
        {
            // The true argument tells Dispose(bool) to also dispose the managed handle.
            Dispose(true);
            // After an explicit Dispose, this keeps the finalizer below from running for this
            // instance.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~CSTActionControl()
        {
            Dispose();
        }

        // The bulk of the clean-up code is implemented in Dispose(bool)
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls harmless: the second and later calls return
            // here.
            if (disposed)
            {
                return;
            }
            // The handle field is the only managed object released here.
            if (disposing)
            {
                // free managed resources
                handle.Dispose();
            }

            // Set whether or not disposing was true, so the cleanup runs at most once.
            disposed = true;
        }
    }
}
