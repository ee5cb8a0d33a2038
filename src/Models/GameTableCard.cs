/*
 * Defines image name constants; BLANKIMAGE and DNTHIGHTLIGHT hold the same value.
 */
namespace BraroDex.Models
{
    public static class GameTableCard
    {
        public const string BLANKIMAGE = "blank";
        public const string HIGHTLIGHT = "highlightcard";
        public const string DNTHIGHTLIGHT = "blank";
    }
}
