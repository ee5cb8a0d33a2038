using System;

namespace BraroDex.Views.Cashier
{
    /// <summary>
    /// Mutable pair of strings; both stay null until assigned after construction.
    /// </summary>
    public class WithdrawData
    {
        public String DisplayKey { get; set; }
        public String DisplayValue { get; set; }
        public WithdrawData() { }
    }
}
