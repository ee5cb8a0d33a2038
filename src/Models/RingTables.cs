/*
 * Wraps a list of Table rows under RingGameTables, which is null until assigned.
 */
using System.Collections.Generic;

namespace BraroDex.Models
{
    public class RingTables
    {
        public List<Table> RingGameTables { get; set; }
    }
}
