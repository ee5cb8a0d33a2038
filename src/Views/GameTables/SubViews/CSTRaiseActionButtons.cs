/*
 * Builds a horizontal strip of three preset raise buttons and a hidden raise action button inside
 * a Grid, and keeps that action button's value and visibility in step with table commands.
 * AddRAISEActionButtons must run first, because btnRaiseA stays null until it does, and the
 * methods that touch it either check for null or catch the failure. Preset clicks leave through
 * OnRaiseButtonClickEvent carrying the preset text, while action button clicks go through
 * OnButtonClickClickedNew to OnButtonClickEventNew. SetBaseTableEvent wires the table's
 * UpdatePlayerControl event, whose command decides whether the action button shows and what value
 * it holds, and BetBar_UpdateButtonValue later overwrites that value from the bet bar.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.Services;

namespace BraroDex.Views.GameTables.SubViews
{
    public class CSTRaiseActionButtons : Grid, IDisposable
    {
        #region "Private members"
        private StackLayout RAISEACTIONSTACK;
        private CSTCustomButton btn2X, btn4X, btn6X;
        /// <summary>
        /// Null until AddRAISEActionButtons creates it, so every method that writes to it either
        /// checks for null or runs inside a try block.
        /// </summary>
        public CSTCustomActButton btnRaiseA;
        #endregion
        #region "Bindable Properties"
        /// <summary>
        /// Holds the last command string taken from an UpdatePlayerControl event; the handler only
        /// shows the button or picks a raise value when this equals "ACTION".
        /// </summary>
        public static readonly BindableProperty ActionTypeProperty =
          BindableProperty.Create("ActionType", typeof(string), typeof(CSTRaiseActionButtons), string.Empty);

        public static readonly BindableProperty ActionButtonsProperty =
         BindableProperty.Create("ActionButtons", typeof(string), typeof(CSTRaiseActionButtons), string.Empty);
        #endregion
        #region "Events"
        /// <summary>
        /// Raised with the type and value from the action button; it is invoked without a null
        /// check, so a handler must be attached before that button can be clicked.
        /// </summary>
        public event ButtonClickDelegate OnButtonClickEventNew;
        /// <summary>
        /// Raised when a preset button is clicked; like OnButtonClickEventNew it is invoked without
        /// a null check and needs a subscriber first.
        /// </summary>
        public event ButtonClickDelegate OnRaiseButtonClickEvent;
        #endregion
        #region "Public members"
        /// <summary>
        /// Preset raise labels, read from settings when the control is created and read again in
        /// AddRAISEActionButtons; the click lambdas read these fields at click time, so a later
        /// change here alters what is sent even though the button text stays as built.
        /// </summary>
        public string RaiseButtonOne = SettingsImplementationChanges.RaiseBtnBetValue1;
        public string RaiseButtonTwo = SettingsImplementationChanges.RaiseBtnBetValue2;
        public string RaiseButtonThree = SettingsImplementationChanges.RaiseBtnBetValue3;
        /// <summary>
        /// True when the last action passed through OnButtonClickClickedNew was FOLD, false after
        /// any other action.
        /// </summary>
        public bool IsFoldPopupShow = false;
        CSTGameTableBetBarControl CSTGameTableBetBarControl = new CSTGameTableBetBarControl();
        #endregion
        #region "Constructor"
        public CSTRaiseActionButtons() : base()
        {
            this.Margin = new Thickness(5, 5, 5, 5);
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
        }
        #endregion
        /// <summary>
        /// Writes value and label straight onto the action button; before AddRAISEActionButtons has
        /// run the button is null and the call does nothing.
        /// </summary>
        public void AssignRaiseValue(double value, string buttonText)
        {
            try
            {
                if (btnRaiseA != null)
                {
                    btnRaiseA.ButtonValue = value;
                    btnRaiseA.ButtonText = buttonText;
                }                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("AssignRaiseValue: " + ex.Message);
            }
        }

        #region "Methods"
        /// <summary>
        /// Each call builds a new strip and adds it to the Grid's children, so calling it twice
        /// leaves two strips while the button fields point only at the second.
        /// </summary>
        public void AddRAISEActionButtons()
        {
            // Re-read the presets so the labels match settings at build time rather than at
            // construction.
            RaiseButtonOne = SettingsImplementationChanges.RaiseBtnBetValue1;
            RaiseButtonTwo = SettingsImplementationChanges.RaiseBtnBetValue2;
            RaiseButtonThree = SettingsImplementationChanges.RaiseBtnBetValue3;

            RAISEACTIONSTACK = new StackLayout()
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };

            btn2X = new CSTCustomButton { ImageSource = "btngreen.png", ButtonText = RaiseButtonOne, ButtonType = "RAISE", WidthRequest = 100, HeightRequest = 44 };
            RAISEACTIONSTACK.Children.Add(btn2X);
            // Sends the preset text as the button type, together with the value the clicked button
            // reports, to OnRaiseOptionButtonClickClicked.
            btn2X.OnButtonClickClicked += (obj, obj2) => { OnRaiseOptionButtonClickClicked(RaiseButtonOne, obj2); };
            btn4X = new CSTCustomButton { ImageSource = "btngreen.png", ButtonText = RaiseButtonTwo, ButtonType = "RAISE", WidthRequest = 100, HeightRequest = 44 };
            RAISEACTIONSTACK.Children.Add(btn4X);
            btn4X.OnButtonClickClicked += (obj, obj2) => { OnRaiseOptionButtonClickClicked(RaiseButtonTwo, obj2); };
            btn6X = new CSTCustomButton { ImageSource = "btngreen.png", ButtonText = RaiseButtonThree, ButtonType = "RAISE", WidthRequest = 100, HeightRequest = 44 };
            RAISEACTIONSTACK.Children.Add(btn6X);
            btn6X.OnButtonClickClicked += (obj, obj2) => { OnRaiseOptionButtonClickClicked(RaiseButtonThree, obj2); };
            // Starts hidden; only an ACTION command whose button set contains R makes it visible.
            btnRaiseA = new CSTCustomActButton { ImageSource = "ActionBtn_Green.png", ButtonText = "Raise", ButtonType = "RAISE", WidthRequest = 120, HeightRequest = 44, IsVisible = false, ActionType = "RAISE" };
            
            btnRaiseA.OnButtonClickClicked += (obj, obj2) => { OnButtonClickClickedNew(obj, obj2); };
            RAISEACTIONSTACK.Children.Add(btnRaiseA);

            Children.Add(RAISEACTIONSTACK);
        }

        /// <summary>
        /// Records whether the action is FOLD in IsFoldPopupShow, then forwards type and value
        /// unchanged to OnButtonClickEventNew subscribers.
        /// </summary>
        public void OnButtonClickClickedNew(string ButtonType, double ButtonValue)
        {
            if (ButtonType == "FOLD")
            {
                IsFoldPopupShow = true;
            }
            else
            {
                IsFoldPopupShow = false;
            }
            OnButtonClickEventNew.Invoke(ButtonType, ButtonValue);
        }

        public void OnRaiseOptionButtonClickClicked(string ButtonType, double ButtonValue)
        {
            OnRaiseButtonClickEvent.Invoke(ButtonType, ButtonValue);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Each call adds another subscription, so calling it twice for one table runs the handler
        /// twice per event.
        /// </summary>
        public void SetBaseTableEvent(BaseGameTable baseGameTable)
        {
            baseGameTable.UpdatePlayerControl += async delegate (CmdEventArgs e)
            {
                await BaseGameTable_UpdatePlayerControl(e);
            };
        }
        #endregion
        #region "Bindable Properties"

        public string ActionType
        {
            get { return (string)GetValue(ActionTypeProperty); }
            set { SetValue(ActionTypeProperty, value); }
        }

        public string ActionButtons
        {
            get { return (string)GetValue(ActionButtonsProperty); }
            set { SetValue(ActionButtonsProperty, value); }
        }

        #endregion
        #region "Event Handlers"

        /// <summary>
        /// Runs synchronously and returns a completed task so the async subscriber in
        /// SetBaseTableEvent can await it; it stops any running show or hide animation, stores the
        /// command, clears the raise value and then picks a new one.
        /// </summary>
        private Task BaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            #region "Main"

            try
            {
                this.AbortAnimation("SHOWACTIONBTNANIMATION");
                this.AbortAnimation("HIDEACTIONBTNANIMATION");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Error CSTActionButtons - ACTIONBTNANIMATION , ErrorMsg={0} , StackStrace = {1} ", ex.Message.ToString(), ex.StackTrace));
            }

            try
            {
                ActionType = e.command;
                if (btnRaiseA != null)
                {
                    // Cleared first so a non-ACTION command, or a button set without a raise
                    // amount, leaves the value at 0.
                    btnRaiseA.ButtonValue = 0;
                }


                if (ActionType == "ACTION")
                {
                    try
                    {
                        // objCommandDetails[0] names the button set and [1] holds comma-separated
                        // amounts, and visibility follows whether the set contains R. Example:
                        // {"F,K,R", "40"} shows the button with value 40, {"F,L,R", "20,60"} shows
                        // it with 60, and {"F,L", ...} hides it with value 0.
                        string[] objCallCmdDet = e.objCommandDetails[1].Split(',');
                        btnRaiseA.IsVisible = e.objCommandDetails[0].Contains("R");
                        switch (e.objCommandDetails[0])
                        {
                            #region "F,K,R Cases"
                            case "F,K,R":
                                if (btnRaiseA != null)
                                {
                                    btnRaiseA.ButtonValue = Convert.ToDouble(objCallCmdDet[0]);
                                }
                                break;
                            #endregion
                            #region "F,L,R Case"
                            case "F,L,R":
                                // With a single amount such as "20" the value stays at the 0 set
                                // above.
                                if (objCallCmdDet.Length > 1)
                                {
                                    if (btnRaiseA != null)
                                    {
                                        btnRaiseA.ButtonValue = Convert.ToDouble(objCallCmdDet[1]);
                                    }
                                }
                                break;
                            #endregion
                            #region "F,L,K & F,K,B Case"
                            case "F,L":
                            case "F,K,B":
                                break;
                            #endregion
                            #region "Default Case"
                            // Unknown sets zero the value and are logged; any exception in this
                            // block, such as a missing detail entry or an amount that does not
                            // parse, is swallowed and leaves the button as far as it was set.
                            default:
                                btnRaiseA.ButtonValue = 0;
                                ModCommon.TraceLog("No Action Buttons= " + e.objCommandDetails[0] + " " + e.objCommandDetails[1]);
                                break;
                                #endregion
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    if (btnRaiseA != null)
                    {
                        btnRaiseA.ButtonValue = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTActionButtons - SetActionControl " + ActionType + " Btns= " + e.objCommandDetails[0].ToString() + ex.Message.ToString() + ex.StackTrace);
            }
            return Task.CompletedTask;

            #endregion
        }

        /// <summary>
        /// ActionType here is the button set string, such as "F,K,R", and hides the property of the
        /// same name. For raise sets the bet bar float is rounded with Math.Round, which sends
        /// halves to even, so 42.6 gives 43 and 42.5 gives 42; F,L and F,K,B leave the value alone,
        /// and other sets are only logged.
        /// </summary>
        public void BetBar_UpdateButtonValue(string ActionType, float value)
        {
            try
            {
                switch (ActionType)
                {
                    case "F,K,R":
                        btnRaiseA.ButtonValue = Math.Round(Convert.ToDouble(value));
                        break;
                    case "F,L,R":
                        btnRaiseA.ButtonValue = Math.Round(Convert.ToDouble(value));
                        break;
                    case "F,L":
                    case "F,K,B":
                        break;
                    default:
                        ModCommon.TraceLog("BetBar_UpdateButtonValue : " + ActionType);
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTRaiseActionButtons BetBar_UpdateButtonValue : " + ex.Message);
            }
        }

        #endregion

    }
}
