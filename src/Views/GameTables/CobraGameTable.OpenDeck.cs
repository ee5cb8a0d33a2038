/*
 * Shows the open deck's discarded cards on the Cobra table from an array of card ids.
 * DrawOpenDeckCards first hides and clears all seven discarded-card slots on
 * ObjGameTablesViewModel. It then fills one slot for each array entry that is not -1, with a
 * CobraCard whose image comes from ModCommon.GetDeckCard. Any exception is written to
 * ModCommon.TraceLog rather than rethrown.
 */
#pragma warning disable CS4014,CS0168

using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using BraroDex.Mobile;
using BraroDex.ViewModels.CobraGameTable;
using BraroDex.ViewModels;

using Rg.Plugins.Popup.Services;

using MR.Gestures;
using BraroDex.Services;
using System.Diagnostics;
using BraroDex.UtilityHelpers;
using Rg.Plugins.Popup.Pages;
using RoundedBoxView.Forms.Plugin.Abstractions;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.GameTables
{
    public partial class CobraGameTable : ContentPage, IDisposable
    {
        #region Private Methods

		async Task DrawOpenDeckCards(int[] cardIds)
		{
			try
			{
				// All seven slots are reset before refilling, so cards from the previous call
				// disappear when the new array holds -1 in that position or is shorter.
				ObjGameTablesViewModel.DiscardedCard1Visible = false;
				ObjGameTablesViewModel.DiscardedCard2Visible = false;
				ObjGameTablesViewModel.DiscardedCard3Visible = false;
				ObjGameTablesViewModel.DiscardedCard4Visible = false;
				ObjGameTablesViewModel.DiscardedCard5Visible = false;
				ObjGameTablesViewModel.DiscardedCard6Visible = false;
				ObjGameTablesViewModel.DiscardedCard7Visible = false;


				ObjGameTablesViewModel.DiscardedCardModel1 = null;
				ObjGameTablesViewModel.DiscardedCardModel2 = null;
				ObjGameTablesViewModel.DiscardedCardModel3 = null;
				ObjGameTablesViewModel.DiscardedCardModel4 = null;
				ObjGameTablesViewModel.DiscardedCardModel5 = null;
				ObjGameTablesViewModel.DiscardedCardModel6 = null;
				ObjGameTablesViewModel.DiscardedCardModel7 = null;


				// Worked example: {12, -1, 30} fills slots 1 and 3, and slot 2 stays hidden and
				// null. Entries from index 7 on match no switch case and are ignored. A null array
				// throws on Length after the reset, and the catch logs it.
				for (int inI = 0; inI < cardIds.Length; inI++)
				{
					if (cardIds[inI] != -1)
					{
						// CardID is 1-based, so index 0 gives DISCARDEDCARD1, matching
						// DiscardedCardModel1.
						var objDiscardedCard = new CobraCard
						{
							CardID = string.Format("DISCARDEDCARD{0}", (inI + 1)),
							ImageSource1 = ModCommon.GetDeckCard(cardIds[inI])
						};

						switch (inI)
						{
							case 0:
								ObjGameTablesViewModel.DiscardedCardModel1 = objDiscardedCard;
								ObjGameTablesViewModel.DiscardedCard1Visible = true;
								break;
							case 1:
								ObjGameTablesViewModel.DiscardedCardModel2 = objDiscardedCard;
								ObjGameTablesViewModel.DiscardedCard2Visible = true;
								break;
							case 2:
								ObjGameTablesViewModel.DiscardedCardModel3 = objDiscardedCard;
								ObjGameTablesViewModel.DiscardedCard3Visible = true;
								break;
							case 3:
								ObjGameTablesViewModel.DiscardedCardModel4 = objDiscardedCard;
								ObjGameTablesViewModel.DiscardedCard4Visible = true;
								break;
							case 4:
								ObjGameTablesViewModel.DiscardedCardModel5 = objDiscardedCard;
								ObjGameTablesViewModel.DiscardedCard5Visible = true;
								break;
							case 5:
								ObjGameTablesViewModel.DiscardedCardModel6 = objDiscardedCard;
								ObjGameTablesViewModel.DiscardedCard6Visible = true;
								break;
							case 6:
								ObjGameTablesViewModel.DiscardedCardModel7 = objDiscardedCard;
								ObjGameTablesViewModel.DiscardedCard7Visible = true;
								break;
						}
					}
				}

				// This zeroes the caller's array in place, so its values cannot be read again
				// after the call.
				Array.Clear(cardIds, 0, cardIds.Length);
				cardIds = null;
			}
			catch (Exception exGetActiveTurn)
			{
                ModCommon.TraceLog("Error GameTable - DrawOpenDeckCards: " + exGetActiveTurn.Message + "\n" + exGetActiveTurn.StackTrace);
			}
		} 

        #endregion
    }
}
