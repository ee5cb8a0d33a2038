/*
 * Pairs a feedback type detail with its message text.
 */
namespace BraroDex.Models
{
    public class FeedBackDetails
    {
        public string FeedbackTypeDetail { get; set; }
        public string Message { get; set; }
    }
}
