/*
 * Loads the theme settings page's XAML at runtime, then binds each named control to its field by
 * name. These are the header and close image, the table, face card and back card flow lists with
 * their labels, and the footer's back and save buttons.
 */
using DLToolkit.Forms.Controls;
using BraroDex.Views.ActionButton;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Profile
{
    public partial class ThemeSettingPopupPage
    {
        private void __InitComponentRuntime()
        {
            // The lookups below need the loaded XAML, so this call comes first.
            this.LoadFromXaml(typeof(ThemeSettingPopupPage));
            lblThemeSettHdr = this.FindByName<Label>("lblThemeSettHdr");
            ImgClosePopup = this.FindByName<Image>("ImgClosePopup");
            lbltable = this.FindByName<Label>("lbltable");
            TableItemList = this.FindByName<FlowListView>("TableItemList");
            lblFacecard = this.FindByName<Label>("lblFacecard");
            FaceCardItemList = this.FindByName<FlowListView>("FaceCardItemList");
            lblBackcard = this.FindByName<Label>("lblBackcard");
            BackCardItemList = this.FindByName<FlowListView>("BackCardItemList");
            ImgFooterBG = this.FindByName<Image>("ImgFooterBG");
            LblBack = this.FindByName<SubmitImage>("LblBack");
            lblSaveButton = this.FindByName<SubmitImage>("lblSaveButton");
        }
    }
}
