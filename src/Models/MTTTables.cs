/*
 * Wraps a list of TournamentInfo entries under TourneyList, which is null until assigned.
 */
using System.Collections.Generic;

namespace BraroDex.Models
{
    public class MTTTables
    {
        public List<TournamentInfo> TourneyList { get; set; }
    }
}
