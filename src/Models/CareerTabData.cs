/*
 * Collects six career statistics as doubles together with a list of club games and a list of graph
 * points; both lists stay null unless assigned.
 */
using System.Collections.Generic;

namespace BraroDex.Models
{
    public class CareerTabData
    {
        public double VPIP { get; set; }
        public double PFR { get; set; }
        public double WTSD { get; set; }
        public double WSSD { get; set; }
        public double BET3 { get; set; }
        public double CBET { get; set; }
        public List<CareerGameData> CareerClubGameList { get; set; }
        public List<CareerGraphData> CareerGraphDataList { get; set; }
    }
}
