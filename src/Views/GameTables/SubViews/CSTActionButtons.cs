/*
 * Shows the player's Fold, Check and Call buttons when the table asks for an action, and reports
 * the one pressed. Commands arrive through the table's UpdatePlayerControl event once
 * SetBaseTableEvent has been called: ACTION sets the buttons and the call amount and shows the
 * grid, and HIDECONTROL hides it. A click hides the whole grid before raising OnButtonClickEvent
 * with the action name and its value, so a turn yields one click; Dispose detaches from the table.
 */
using System;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
    public class CSTActionButtons : Grid, IDisposable
    {
        public event ButtonClickDelegate OnButtonClickEvent;

        private readonly Button btnFold, btnCheck, btnCall;
        /// <summary>
        /// Values sent with each action: only CallValue is taken from the command, while FoldValue
        /// and CheckValue are reset to 0 on each ACTION.
        /// </summary>
        private double FoldValue, CheckValue, CallValue;
        private bool IsTourney;
        private bool IsVibrationOnTurn;
        private BaseGameTable objBaseGameTable;

        public CSTActionButtons()
        {
            try
            {
                IsVisible = false;
                HorizontalOptions = LayoutOptions.FillAndExpand;
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                btnFold = new Button { Text = "Fold", IsVisible = false };
                btnCheck = new Button { Text = "Check", IsVisible = false };
                btnCall = new Button { Text = "Call", IsVisible = false };
                btnFold.Clicked += (sender, e) => OnButtonClickClicked("FOLD", FoldValue);
                btnCheck.Clicked += (sender, e) => OnButtonClickClicked("CHECK", CheckValue);
                btnCall.Clicked += (sender, e) => OnButtonClickClicked("CALL", CallValue);
                Children.Add(btnFold, 0, 0);
                Children.Add(btnCheck, 1, 0);
                Children.Add(btnCall, 1, 0);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTActionButtons-CSTActionButtons " + ex.Message);
            }
        }

        public void SetIsTourney(bool IsTourney)
        {
            this.IsTourney = IsTourney;
        }

        public void SetSoundSettings(bool IsVibrationOnTurn)
        {
            this.IsVibrationOnTurn = IsVibrationOnTurn;
        }

        public void OnButtonClickClicked(string ButtonType, double ButtonValue)
        {
            try
            {
                // Hiding first means a second tap cannot reach the buttons after the first one has
                // been reported.
                IsVisible = false;
                OnButtonClickEvent?.Invoke(ButtonType, ButtonValue);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTActionButtons-OnButtonClickClicked " + ex.Message);
            }
        }

        /// <summary>
        /// Must be called for the buttons to receive commands; Dispose removes the subscription
        /// again.
        /// </summary>
        public void SetBaseTableEvent(BaseGameTable baseGameTable)
        {
            objBaseGameTable = baseGameTable;
            baseGameTable.UpdatePlayerControl += BaseGameTable_UpdatePlayerControl;
        }

        private Task BaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                switch (e.command)
                {
                    case "ACTION":
                        // Field 0 holds comma-separated codes and field 1 the values; ["F,L",
                        // "200"] shows Fold and a Call button whose amount is 200, formatted by
                        // ModCommon.ToKMB.
                        string[] Buttons = e.objCommandDetails[0].Split(',');
                        string[] Values = e.objCommandDetails.Length > 1 ? e.objCommandDetails[1].Split(',') : new string[0];
                        // All buttons are hidden first, so a button from the previous turn does
                        // not stay visible when its code is absent now.
                        btnFold.IsVisible = btnCheck.IsVisible = btnCall.IsVisible = false;
                        FoldValue = CheckValue = 0;
                        for (int i = 0; i < Buttons.Length; i++)
                        {
                            switch (Buttons[i])
                            {
                                case "F":
                                    btnFold.IsVisible = true;
                                    break;
                                case "K":
                                    btnCheck.IsVisible = true;
                                    break;
                                case "L":
                                    // Only the first value is read; with no values, or a value
                                    // that does not parse, the call amount is 0.
                                    CallValue = Values.Length > 0 && double.TryParse(Values[0], out double Value) ? Value : 0;
                                    btnCall.Text = "Call " + ModCommon.ToKMB(CallValue);
                                    btnCall.IsVisible = true;
                                    break;
                            }
                        }
                        IsVisible = true;
                        // Vibrates for 300 ms when the turn arrives, if that setting was passed in
                        // through SetSoundSettings.
                        if (IsVibrationOnTurn)
                            Xamarin.Essentials.Vibration.Vibrate(TimeSpan.FromMilliseconds(300));
                        break;
                    case "HIDECONTROL":
                        IsVisible = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTActionButtons-BaseGameTable_UpdatePlayerControl " + ex.Message);
            }
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            if (objBaseGameTable != null)
                objBaseGameTable.UpdatePlayerControl -= BaseGameTable_UpdatePlayerControl;
            objBaseGameTable = null;
        }
    }
}
