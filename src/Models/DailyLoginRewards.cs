/*
 * Wraps a list of daily rewards whose day, chip amount and chip image are all strings.
 */
using System.Collections.Generic;

namespace BraroDex.Models
{
    public class DailyLoginRewards
    {
        public List<DailyLoginRewardsDetails> ObjRewardsList { get; set; }
    }

    public class DailyLoginRewardsDetails
    {
        public string Day { get; set; }
        public string Chips { get; set; }
        public string ChipImage { get; set; }
    }
}
