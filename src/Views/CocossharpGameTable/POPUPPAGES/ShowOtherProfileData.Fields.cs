/*
 * Declares the state of the other-player profile popup: the shown profile, top frame, labels and
 * country flag.
 */
using BraroDex.Models;
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileData
    {
        private TablePlayerProfile objPlayers;
        private Frame ToppmostFrame;
        private Label lblUserName, lblUserId, lblVPIP, lblHands, lblGames, lblMutePlayer;
        private FileImageSource ImgCountryFlag;
    }
}
