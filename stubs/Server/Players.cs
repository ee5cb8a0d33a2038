// Stand-in for BraroDex's game server and web API: what the server keeps about players for other players - reports of abuse (OtherUserComplaint) and the club's notes on players (GetClubPlayerNote).
using System;

namespace BraroDex.Server
{
    /// <summary>One OtherUserComplaint: who reported whom, with the reporter's text.</summary>
    public sealed class Complaint
    {
        public DateTime Made; public int UserId, ComplaintUserId, SkinId; public string User, ComplaintUserName, Text;
    }

    /// <summary>A club's note on a player as GetClubPlayerNote answers it: a colour (one of the client's six note colours, "#rrggbb"), a tag text and a mute.</summary>
    public sealed class ClubNote
    {
        public string Colour = "", Text = ""; public bool Mute;
    }
}
