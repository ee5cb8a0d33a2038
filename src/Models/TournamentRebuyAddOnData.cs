/*
 * Holds the values for a rebuy and add-on step: header text, total time, two rebuy flags, eligible
 * balance, rebuy cost, chips to add, rebuy count, and add-on amount and chips.
 */
namespace BraroDex.Models
{
    public class TournamentRebuyAddOnData
    {
        public string HeaderText { get; set; }
        public string TotalTime { get; set; }
        public bool IsTwiseRebuy { get; set; }
        public bool IsDeactivateRebuy { get; set; }
        public double EligibleBalance { get; set; }
        /// <summary>
        /// RubuyCost is the only property with an initializer. It starts as an empty string, so it
        /// is not null on a new object unless set to null.
        /// </summary>
        public string RubuyCost { get; set; } = string.Empty;
        public string ChipsToAdded { get; set; }
        public double TotalRebuys { get; set; }
        public double AddOnAmount { get; set; }
        public double AddOnChips { get; set; }
    }
}
