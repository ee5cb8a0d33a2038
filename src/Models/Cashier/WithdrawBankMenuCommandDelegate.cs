/*
 * Declares two delegate types, one taking a list of bank detail strings.
 */
using System.Collections.Generic;

namespace BraroDex.Models.Cashier
{
    public delegate void WithdrawBankMenuCommandDelegate(List<string> ObjBankDetails);
    public delegate void DisableAcctNumFieldWithDrawDelegate();
}
