// Stand-in for BraroDex's game server and web API: the players' feedback (SendFeedback) and the replies given to it (ServerHost.ReplyFeedback, the console's "reply").
using System;
using System.Collections.Generic;

namespace BraroDex.Server
{
    /// <summary>One SendFeedback: the player, its type and text, and the replies given to it, oldest first.</summary>
    public sealed class Feedback
    {
        public DateTime Made; public int UserId, SkinId; public string User, Type, Text;
        public readonly List<string> Replies = new List<string>();
    }
}
