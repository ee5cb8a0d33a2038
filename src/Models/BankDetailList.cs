/*
 * Wraps a list of bank details that starts empty rather than null.
 */
using System.Collections.Generic;

namespace BraroDex.Models
{
    public class BankDetailList
    {
        public List<BankDetail> objdetails { get; set; } = new List<BankDetail>();
    }
}
