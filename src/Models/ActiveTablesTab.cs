/*
 * Pairs a list of tables with a list of MTT details.
 */
using System.Collections.Generic;

namespace BraroDex.Models
{
    public class ActiveTablesTab
    {
        public List<Table> TableListAll { get; set; }
        public List<MTTListDetails> MTTList { get; set; }
    }
}
