/*
 * Declares the popup's controls for the last hand's details, the hand history list and seven card
 * images, plus two helpers. IsShowPopup checks the popup stack on each read rather than keeping a
 * flag. getHandGameCardimage turns a card number given as text into a deck image file through
 * ModCommon.GetDeckCard.
 */
using System;
using System.Linq;
using BraroDex.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        #region "UI Element"
        private BraroDex.Views.ActionButton.SubmitImage OnClickHandHistoryImage;
        private BraroDex.Views.ActionButton.SubmitImage OnClickReturnImage;
        private Grid LastHandDetails;
        private Label lblHandStartTime;
        private Label lblHandNumber;
        private Label lblHandBlinds;
        private Label lblTourId;
        private ListView LastHandDetailsListView;
        private Grid HandHistoryListGrid;
        private ListView HandHistoryListview;
        private Label lblNoHandsPlayed;
        private BraroDex.Views.CommanPages.LoadingPage PageLoader;
        private Image MyCard1;
        private Image MyCard2;
        private Image MyCard3;
        private Image MyCard4;
        private Image MyCard5;
        private Image MyCard6;
        private Image MyCard7;
        #endregion

        /// <summary>
        /// true while the page is on the popup stack.
        /// </summary>
        public bool IsShowPopup
        {
            // Computed on each read, so it stays correct however the page left the stack.
            get { return Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(this); }
        }

        private ImageSource getHandGameCardimage(string image)
        {
            try
            {
                // A blank value means no card, so the image shows nothing.
                if (string.IsNullOrWhiteSpace(image))
                {
                    return null;
                }
                // Text that is not an integer makes Convert.ToInt32 throw; the catch logs it and
                // returns null, as for a blank value.
                return ImageSource.FromFile(ModCommon.GetDeckCard(Convert.ToInt32(image)));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerHandHistory-getHandGameCardimage " + ex.Message);
                return null;
            }
        }
    }
}
