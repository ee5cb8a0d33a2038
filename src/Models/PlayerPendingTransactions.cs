/*
 * Wraps a list of PendingTransList entries, which is null until assigned.
 */
using System.Collections.Generic;

namespace BraroDex.Models
{
    public class PlayerPendingTransactions
    {
        public List<PendingTransList> ObjPendingTransactions { get; set; }
    }
}
