using System;
using Xamarin.Forms;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Item template of the last hand details list: one game status row with its player actions
        /// </summary>
        private sealed class LastHandDetailsTemplate
        {
            internal object[] parentValues;
            internal PlayerHandHistory root;

            internal object LoadDataTemplate()
            {
                return root.LoadHandHistoryTemplate();
            }
        }

        /// <summary>
        /// Item template of the hand history list: one played hand with its cards
        /// </summary>
        private sealed class HandHistoryTemplate
        {
            internal object[] parentValues;
            internal PlayerHandHistory root;

            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate();
            }
        }
    }
}
