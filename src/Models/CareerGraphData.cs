/*
 * Pairs a date with a balance, one point of a graph.
 */
using System;

namespace BraroDex.Models
{
    public class CareerGraphData
    {
        public DateTime Date { get; set; }
        public double Balance { get; set; }
    }
}
