/*
 * Builds a grid holding a bet-button panel and a raise-button panel, one of which is shown at a
 * time, and passes their clicks on through its own three events. Plain clicks from either panel go
 * to OnButtonClickEventNew, while pot and raise clicks are sorted by OnPotButtonClick into an
 * all-in path and a normal path. ChangeBetBarValues picks the visible panel, and the value, bar
 * and table setters forward to the panels.
 */
using System;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
    public class CSTPreAndPostFlopActionButtons : Grid, IDisposable
    {
        public event ButtonClickDelegate OnButtonClickEventNew;
        public event ButtonClickDelegate OnCalculateBetAmount;
        public event ButtonClickDelegate OnCalculateBetAmountForAllIn;

        private readonly CSTBetActionButtons BetActionButtons;
        private readonly CSTRaiseActionButtons RaiseActionButtons;
        private bool IsTourney;

        public CSTPreAndPostFlopActionButtons()
        {
            try
            {
                HorizontalOptions = LayoutOptions.FillAndExpand;
                BetActionButtons = new CSTBetActionButtons { IsVisible = false };
                RaiseActionButtons = new CSTRaiseActionButtons { IsVisible = false };
                BetActionButtons.AddBETActionButtons();
                RaiseActionButtons.AddRAISEActionButtons();
                // The lambda reads OnButtonClickEventNew when a click happens, so handlers
                // attached after construction are still reached.
                BetActionButtons.OnButtonClickEvent += (ButtonType, ButtonValue) => OnButtonClickEventNew?.Invoke(ButtonType, ButtonValue);
                BetActionButtons.OnPotButtonClickEvent += OnPotButtonClick;
                RaiseActionButtons.OnButtonClickEventNew += (ButtonType, ButtonValue) => OnButtonClickEventNew?.Invoke(ButtonType, ButtonValue);
                RaiseActionButtons.OnRaiseButtonClickEvent += OnPotButtonClick;
                Children.Add(BetActionButtons);
                Children.Add(RaiseActionButtons);
            }
            catch (Exception ex)
            {
                // Any failure while building the panels is only logged, and the grid is returned
                // as it stands.
                ModCommon.TraceLog("Error CSTPreAndPostFlopActionButtons-CSTPreAndPostFlopActionButtons " + ex.Message);
            }
        }

        private void OnPotButtonClick(string ButtonType, double ButtonValue)
        {
            // Uppercasing and removing spaces lets "All In", "all in" and "ALLIN" all match, while
            // "All-In" does not. A null or empty type goes to OnCalculateBetAmount.
            if (!string.IsNullOrEmpty(ButtonType) && ButtonType.ToUpper().Replace(" ", "") == "ALLIN")
                OnCalculateBetAmountForAllIn?.Invoke(ButtonType, ButtonValue);
            else
                OnCalculateBetAmount?.Invoke(ButtonType, ButtonValue);
        }

        public void SetIsTourney(bool IsTourney)
        {
            this.IsTourney = IsTourney;
        }

        public void SetBaseTableEvent(BaseGameTable baseGameTable)
        {
            BetActionButtons.SetBaseTableEvent(baseGameTable);
            RaiseActionButtons.SetBaseTableEvent(baseGameTable);
        }

        public void AssignBetValue(double value, string buttonText)
        {
            BetActionButtons.AssignBetValue(value, buttonText);
        }

        public void AssignRaiseValue(double value, string buttonText)
        {
            RaiseActionButtons.AssignRaiseValue(value, buttonText);
        }

        public void BetBar_UpdateButtonValue(string ActionType, float value)
        {
            BetActionButtons.BetBar_UpdateButtonValue(ActionType, value);
            // Both panels get the update whether or not they are visible, so the hidden one stays
            // current for a later switch.
            RaiseActionButtons.BetBar_UpdateButtonValue(ActionType, value);
        }

        public void ChangeBetBarValues(string ActionType, string objActionValues, string potValue, bool ispreflop, double BigBlind, string stakeType, string PlayerCredit)
        {
            try
            {
                // The check is case-sensitive and looks anywhere in the string: "BET" shows the
                // bet panel, while "raise" or a null type shows the raise panel. The grid itself
                // is made visible in both cases.
                bool IsBet = ActionType != null && ActionType.Contains("B");
                BetActionButtons.IsVisible = IsBet;
                RaiseActionButtons.IsVisible = !IsBet;
                IsVisible = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPreAndPostFlopActionButtons-ChangeBetBarValues " + ex.Message);
            }
        }

        public void Dispose()
        {
            // Disposes both child panels. The grid's own event handlers are not cleared here.
            BetActionButtons.Dispose();
            RaiseActionButtons.Dispose();
        }
    }
}
