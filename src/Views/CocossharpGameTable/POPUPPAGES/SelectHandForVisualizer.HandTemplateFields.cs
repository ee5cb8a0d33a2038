/*
 * Gives the hand detail item template a reference to its owning page and an array of parent
 * values.
 */
using Rg.Plugins.Popup.Pages;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class SelectHandForVisualizer : PopupPage
    {
        private sealed partial class HandDetailTemplate
        {
            internal object[] parentValues;
            internal SelectHandForVisualizer root;
        }
    }
}
