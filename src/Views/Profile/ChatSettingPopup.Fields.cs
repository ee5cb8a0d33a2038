/*
 * Control references of the chat settings popup. They cover labels and rounded boxes for dealer
 * chat, player chat, winning text and font size; the Uncheck and Check images beside
 * lblDisableEmo; the three colour pickers and the font size slide; and the footer's back and save
 * buttons.
 */
using BraroDex.Views.ActionButton;
using BraroDex.Views.Menu;
using Xamarin.Forms;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace BraroDex.Views.Profile
{
    public partial class ChatSettingPopup
    {
        private Label lblchatheader;
        private Image ImgClosePopup;
        private Label lblDealerchat;
        private RoundedBox DealerChatPicker;
        private Label lblPlayerchat;
        private RoundedBox PlayerChatPicker;
        private Label lblWinText;
        private RoundedBox WinningTextPicker;
        private Label lblfontsize;
        private RoundedBox FontSizePicker;
        private Image Uncheck;
        private Image Check;
        private Label lblDisableEmo;
        private DealerColorPicker ColorPickerSlide1;
        private PlayerColorPicker ColorPickerSlide2;
        private WinningTextColorPicker ColorPickerSlide3;
        private FontSizeSlide FontSizeSLide;
        private Image ImgFooterBG;
        private SubmitImage LblBack;
        private SubmitImage lblSaveButton;
    }
}
