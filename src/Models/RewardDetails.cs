/*
 * Holds a title, a page link and an integer Version.
 */
namespace BraroDex.Models
{
    public class RewardDetails
    {
        public string Title { get; set; }
        public string PageLink { get; set; }
        public int Version { get; set; }
    }
}
