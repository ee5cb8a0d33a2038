/*
 * Builds a horizontal row of three preset pot buttons and one main bet button, and relays their
 * taps and table updates. AddBETActionButtons must run before any button exists; until then
 * AssignBetValue does nothing and BetBar_UpdateButtonValue only logs. Pot buttons report through
 * OnPotButtonClickEvent, and the main button reports through OnButtonClickEvent, which also
 * records whether the tapped type was FOLD. After SetBaseTableEvent, each table command sets
 * ActionType, and an ACTION with button code F,K,B loads its first amount into the bet button.
 */
using System;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BraroDex.Views.GameTables.SubViews
{
    [Preserve(AllMembers = true)] public class CSTBetActionButtons : Grid, IDisposable
    {
        /// <summary>
        /// Two-way bindable string holding the last command name received from the table; it starts
        /// empty and is overwritten by every update event.
        /// </summary>
        public static readonly BindableProperty ActionTypeProperty =
            BindableProperty.Create("ActionType", typeof(string), typeof(CSTActionButtons), "", BindingMode.TwoWay);

        private StackLayout BETACTIONSTACK;

        private CSTCustomButton btn1Pot2, btn2Pot3, btnPot;
        public CSTCustomActButton btnBetA;

        private BraroDex.UtilityClasses.ActionButtonVisibleConverter ObjConverter = new BraroDex.UtilityClasses.ActionButtonVisibleConverter();

        /// <summary>
        /// Buttons copy these preset values as their text when built, but the click handlers read
        /// the fields again at tap time. Reassigning one later changes what a click reports but not
        /// the shown label.
        /// </summary>
        public string BetButtonOne =
            BraroDex.UtilityClasses.SettingsImplementationChanges.ActionBtnBetValueInPot1;

        public string BetButtonTwo =
            BraroDex.UtilityClasses.SettingsImplementationChanges.ActionBtnBetValueInPot2;

        public string BetButtonThree =
            BraroDex.UtilityClasses.SettingsImplementationChanges.ActionBtnBetValueInPot3;

        /// <summary>
        /// Set true after the main button reports a FOLD tap and false after any other main-button
        /// tap; pot-button taps leave it unchanged.
        /// </summary>
        public bool IsFoldPopupShow;

        private BraroDex.Models.GameTableDetail gameTableDetail =
            new BraroDex.Models.GameTableDetail();

        private CSTGameTableBetBarControl CSTGameTableBetBarControl =
            new CSTGameTableBetBarControl();

        public CSTBetActionButtons()
        {
            Margin = new Thickness(5, 5, 5, 5);
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        public event ButtonClickDelegate OnButtonClickEvent;
        public event ButtonClickDelegate OnPotButtonClickEvent;

        public string ActionType
        {
            get => (string) GetValue(ActionTypeProperty);
            set => SetValue(ActionTypeProperty, value);
        }

        /// <summary>
        /// Does nothing until AddBETActionButtons has created btnBetA; exceptions from the button's
        /// setters are logged and swallowed.
        /// </summary>
        public void AssignBetValue(double value, string buttonText)
        {
            try
            {
                if (btnBetA != null)
                {
                    btnBetA.ButtonValue = value;
                    btnBetA.ButtonText = buttonText;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error , AssignBetValue ErrorMsg={ex.Message.ToString()} , StackStrace = {ex.StackTrace} ");
            }
        }

        /// <summary>
        /// Each call builds a fresh stack and adds it to the grid, so a second call leaves two rows
        /// of buttons, with the fields pointing at the newest ones.
        /// </summary>
        public void AddBETActionButtons()
        {
            BETACTIONSTACK = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };

            btn1Pot2 = new CSTCustomButton
            {
                ImageSource = "btngreen.png",
                ButtonText = BetButtonOne,
                ButtonType = "FOLD",
                WidthRequest = 100,
                HeightRequest = 44
            };
            BETACTIONSTACK.Children.Add(btn1Pot2);
            // Sends the preset value BetButtonOne where a button type would go, so subscribers
            // never see this button's FOLD type; only the second argument comes from the button.
            btn1Pot2.OnButtonClickClicked += (obj, obj2) =>
            {
                OnPotButtonClickClicked(BetButtonOne, obj2);
            };

            btn2Pot3 = new CSTCustomButton
            {
                ImageSource = "btngreen.png",
                ButtonText = BetButtonTwo,
                ButtonType = "BET",
                WidthRequest = 100,
                HeightRequest = 44
            };
            BETACTIONSTACK.Children.Add(btn2Pot3);
            btn2Pot3.OnButtonClickClicked += (obj, obj2) =>
            {
                OnPotButtonClickClicked(BetButtonTwo, obj2);
            };

            btnPot = new CSTCustomButton
            {
                ImageSource = "btngreen.png",
                ButtonText = BetButtonThree,
                ButtonType = "BET",
                WidthRequest = 100,
                HeightRequest = 44
            };
            BETACTIONSTACK.Children.Add(btnPot);
            btnPot.OnButtonClickClicked += (obj, obj2) =>
            {
                OnPotButtonClickClicked(BetButtonThree, obj2);
            };

            // Size is scaled by App.DSF. ButtonValue is later set by AssignBetValue, table updates
            // or the bet bar.
            btnBetA = new CSTCustomActButton
            {
                ImageSource = "ActionBtn_Green.png",
                ButtonText = "Bet",
                ButtonType = "BET",
                WidthRequest = 260 / App.DSF,
                HeightRequest = 110 / App.DSF
            };
            btnBetA.OnButtonClickClicked += (obj, obj2) => { OnButtonClickClicked(obj, obj2); };
            BETACTIONSTACK.Children.Add(btnBetA);

            Children.Add(BETACTIONSTACK);
        }

        /// <summary>
        /// A handler must already be attached, because Invoke on a null event throws
        /// NullReferenceException.
        /// </summary>
        public void OnButtonClickClicked(string ButtonType, double ButtonValue)
        {
            if (ButtonType == "FOLD") {
                IsFoldPopupShow = true;
            } else {
                IsFoldPopupShow = false;
            }
            OnButtonClickEvent.Invoke(ButtonType, ButtonValue);
        }

        /// <summary>
        /// Leaves IsFoldPopupShow as it is, and throws in the same way if no handler is attached.
        /// </summary>
        public void OnPotButtonClickClicked(string ButtonType, double ButtonValue)
        {
            OnPotButtonClickEvent.Invoke(ButtonType, ButtonValue);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Each call attaches one more handler and none is removed, so calling it twice for the
        /// same table runs the update twice per event.
        /// </summary>
        public void SetBaseTableEvent(BaseGameTable baseGameTable)
        {
            baseGameTable.UpdatePlayerControl += async (e) => { await BaseGameTable_UpdatePlayerControl(e); };
        }

        private Task BaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // Stops any running show or hide animation of this view by name before applying
                // the new state; a failure here is logged and the update continues.
                AbortAnimation("SHOWACTIONBTNANIMATION");
                AbortAnimation("HIDEACTIONBTNANIMATION");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error CSTActionButtons - ACTIONBTNANIMATION , ErrorMsg={ex.Message.ToString()} , StackStrace = {ex.StackTrace} ");
            }

            try
            {
                ActionType = e.command;
                if (ActionType == "ACTION")
                {
                    // The first detail entry is a comma-separated button code handed to the bet
                    // button. The second entry is split on commas into amounts.
                    if (btnBetA != null) btnBetA.ActionButtons = e.objCommandDetails[0];

                    try
                    {
                        // Example: details ["F,K,B", "40,80"] split into ["40","80"], and the
                        // F,K,B case sets the bet value to 40; with "F,L" the value is left as it
                        // was. A missing second entry or a non-numeric first amount throws into
                        // the empty catch, leaving the value unchanged.
                        var btnValues = e.objCommandDetails[1].Split(',');
                        switch (e.objCommandDetails[0])
                        {
                            case "F,K,R":
                            case "F,L,R":
                            case "F,L":
                                break;
                            case "F,K,B":
                                if (btnBetA != null) btnBetA.ButtonValue = Convert.ToDouble(btnValues[0]);
                                break;
                            default:
                                ModCommon.TraceLog("No Action Buttons= " + e.objCommandDetails[0] + " " +
                                                    e.objCommandDetails[1]);
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTActionButtons - SetActionControl " + ActionType + " Btns= " +
                                  e.objCommandDetails[0] + ex.Message + ex.StackTrace);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The ActionType parameter hides the property of the same name, so the caller's code is
        /// what gets switched on. Only F,K,B changes the bet value, e.g. 12.5f becomes 12.5; if
        /// btnBetA has not been built, the resulting exception is logged.
        /// </summary>
        public void BetBar_UpdateButtonValue(string ActionType, float value)
        {
            try
            {
                switch (ActionType)
                {
                    case "F,K,R":
                    case "F,L,R":
                    case "F,L":
                        break;
                    case "F,K,B":
                        btnBetA.ButtonValue = Convert.ToDouble(value);
                        break;
                    default:
                        ModCommon.TraceLog("BetBar_UpdateButtonValue : " + ActionType);
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTBetActionButtons BetBar_UpdateButtonValue : " + ex.Message);
            }
        }
    }
}
