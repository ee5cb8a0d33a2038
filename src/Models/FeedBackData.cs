/*
 * Wraps a list of feedback entries, null until assigned.
 */
using System.Collections.Generic;

namespace BraroDex.Models
{
    public class FeedBackData
    {
        public List<FeedBackDetails> ObjFeedBackList { get; set; }
    }
}
