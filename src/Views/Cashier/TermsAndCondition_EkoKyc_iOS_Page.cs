/*
 * The same terms page, moved down by a 20-unit top padding.
 */
using Xamarin.Forms;

namespace BraroDex.Views.Cashier
{
    public class TermsAndCondition_EkoKyc_iOS_Page : TermsAndCondition_EkoKyc_Page
    {
        public TermsAndCondition_EkoKyc_iOS_Page()
        {
            Padding = new Thickness(0, 20, 0, 0);
        }
    }
}
