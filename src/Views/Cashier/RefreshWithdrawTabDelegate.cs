/*
 * Declares a parameterless, void delegate type for the cashier views.
 */
namespace BraroDex.Views.Cashier
{
    public delegate void RefreshWithdrawTabDelegate();
}
