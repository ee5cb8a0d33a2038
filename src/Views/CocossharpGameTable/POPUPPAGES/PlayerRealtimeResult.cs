/*
 * Shows five result lines created by the base AddLine. ShowResult fills them from the numbers it
 * is given, formatting amounts with at most two decimals in invariant format.
 */
using System.Globalization;
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// The player's result at this table so far, as the table keeps it.
    /// </summary>
    public class PlayerRealtimeResult : TableInfoPopupBase
    {
        private readonly Label lblHandsPlayed, lblHandsWon, lblBoughtIn, lblStack, lblResult;

        public PlayerRealtimeResult() : base("Realtime Result")
        {
            lblHandsPlayed = AddLine("lblHandsPlayed");
            lblHandsWon = AddLine("lblHandsWon");
            lblBoughtIn = AddLine("lblBoughtIn");
            lblStack = AddLine("lblStack");
            lblResult = AddLine("lblResult");
        }

        public void ShowResult(int HandsPlayed, double HandsWon, double BoughtIn, double Stack)
        {
            lblHandsPlayed.Text = "Hands played: " + HandsPlayed;
            lblHandsWon.Text = "Hands won: " + HandsWon;
            lblBoughtIn.Text = "Bought in: " + BoughtIn.ToString("0.##", CultureInfo.InvariantCulture);
            lblStack.Text = "Stack: " + Stack.ToString("0.##", CultureInfo.InvariantCulture);
            // The net result is Stack minus BoughtIn, shown without a sign: bought in 100 with
            // stack 137.5 reads "Won: 37.5", stack 80 reads "Lost: 20", and equal values read
            // "Won: 0".
            lblResult.Text = (Stack >= BoughtIn ? "Won: " : "Lost: ") + System.Math.Abs(Stack - BoughtIn).ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
