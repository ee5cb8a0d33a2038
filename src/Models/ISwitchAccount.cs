/*
 * Declares one method for switching accounts.
 */
namespace BraroDex.Models
{
    public interface ISwitchAccount
    {
        void SwitchAcct();
    }
}
