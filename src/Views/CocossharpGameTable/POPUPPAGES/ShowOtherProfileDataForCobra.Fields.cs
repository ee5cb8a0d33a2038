/*
 * Declares the controls of the Cobra profile popup: avatar images, the color note entry, six tick
 * images, the mute check box, the emoji list and the kick button. It also defines the template
 * that builds each cell of the emoji list.
 */
using BraroDex.NativeControls;
using BraroDex.Views.GameTables.SubViews;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileDataForCobra
    {
        private Image ImgClosePopup, BG_PlayerAvatar, ImgPlayerAvatar;
        private NativeEntry ColorNote;
        private Image Tick1, Tick2, Tick3, Tick4, Tick5, Tick6;
        private CSTCheckBox chkMutePlayer;
        private FlowListView EmojiItemList;
        private Button BtnKICK;

        private sealed class EmojiTemplate
        {
            internal ShowOtherProfileDataForCobra root;
            internal object[] parentValues;

            /// <summary>
            /// Builds one emoji cell as a grid with one row 135 high and one column. The single
            /// star column takes the full width because it is the only column. The image is 128
            /// high with a margin of 5, so it fits inside the row.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var emojiCell = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = 0 };
                emojiCell.RowDefinitions.Add(new RowDefinition { Height = 135 });
                emojiCell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                var emojiImage = new Image { Margin = 5, HeightRequest = 128, Aspect = Aspect.AspectFit };
                // The picture comes from the bound item's Value property, so each item must expose
                // one.
                emojiImage.SetBinding(Image.SourceProperty, "Value");
                emojiCell.Children.Add(emojiImage);
                return emojiCell;
            }
        }
    }
}
