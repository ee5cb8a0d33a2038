/*
 * A popup titled "Tournament Status" showing only the shared close button.
 */
namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public class RunningTourneyInfo : TableInfoPopupBase
    {
        public RunningTourneyInfo() : base("Tournament Status")
        {
        }
    }
}
