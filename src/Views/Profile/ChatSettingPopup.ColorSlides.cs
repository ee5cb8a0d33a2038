/*
 * Takes a color chosen from one of four picker slides and stores it on the view model as the
 * dealer, player, winning-text or font color. The first three handlers then hide their own picker;
 * the fourth leaves its picker as it is. Each logs failures by handler name and does not rethrow.
 */
using System;

using BraroDex.ViewModels;
using BraroDex.UtilityClasses;
using BraroDex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RoundedBoxView.Forms.Plugin.Abstractions;
using BraroDex.Views.Menu;
using BraroDex.Views.ActionButton;
using Rg.Plugins.Popup.Pages;
using Newtonsoft.Json;
using BraroDex.ViewModels.Profile;

namespace BraroDex.Views.Profile
{
    public partial class ChatSettingPopup : PopupPage
    {
        async void LoadColorSlide1(dynamic objCommandParameter)
        {
            try
            {
                // The parameter is dynamic, so it is converted to the property's type at run time;
                // a mismatch throws here and is logged below.
                vm.SelectedDealerColor = objCommandParameter;
                // Hiding comes after the assignment, so the picker closes only when the color was
                // stored.
                ColorPickerSlide1.IsVisible = false;
            }
            catch (Exception ex)
            {
                // Logged without rethrowing, so the previous color and the open picker remain.
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide1 " + ex.Message.ToString());
            }
        }

        async void LoadColorSlide2(dynamic objCommandParameter)
        {
            try
            {
                vm.SelectedPlayerColor = objCommandParameter;
                ColorPickerSlide2.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide2 " + ex.Message.ToString());
            }
        }

        async void LoadColorSlide3(dynamic objCommandParameter)
        {
            try
            {
                vm.SelectedWinningTextColor = objCommandParameter;
                ColorPickerSlide3.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide3 " + ex.Message.ToString());
            }
        }

        async void LoadColorSlide4(dynamic objCommandParameter)
        {
            try
            {
                // No picker is hidden after this assignment.
                vm.SelectedFontColor = objCommandParameter;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide4 " + ex.Message.ToString());
            }
        }
    }
}
