/*
 * Holds one session's start date, session ID, hand count and balance.
 */
using System;

namespace BraroDex.Models
{
    public class CareerGameData
    {
        public DateTime StartDate { get; set; }
        public string Sessionid { get; set; }
        public int HandsCount { get; set; }
        public double Balance { get; set; }
    }
}
