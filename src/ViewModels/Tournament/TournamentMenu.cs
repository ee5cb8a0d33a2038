/*
 * Carries a flat set of values as auto-properties with no logic, validation or change
 * notification. Every member is a string except isSelected, so counts, levels, blinds and scores
 * are held as text, and any numeric parsing or formatting falls to the code that reads them. A new
 * instance starts with every string null and isSelected false.
 */
using System;

namespace BraroDex.ViewModels.Tournament
{
    public class TournamentMenu
    {
        public string TounamentIcon { get; set; }
        public string GoldEvent { get; set; }
        /// <summary>
        /// Stored as text, so nothing checks that it is a number; empty or non-numeric values are
        /// kept exactly as assigned.
        /// </summary>
        public string GoldEventCount { get; set; }
        public string GoldIcon { get; set; }
        public string ProfileIcon { get; set; }
        public string TotalCount { get; set; }
        public string ReigisterButton { get; set; }
        public string ReigisterButtonText { get; set; }
        public string ProfileImage1 { get; set; }
        /// <summary>
        /// The numbered variants are independent of their unnumbered counterparts; setting one
        /// never updates the other.
        /// </summary>
        public string TotalCount1 { get; set; }
        public string BackgrounImage { get; set; }
        public string BackgrounImageText { get; set; }
        public string Entryname { get; set; }
        public string EntryID { get; set; }
        public string ImageUrl { get; set; }
        public string LevelCont { get; set; }
        public string SmlBlindCont { get; set; }
        public string BigBlindCnt { get; set; }
        public string Name { get; set; }
        public string TournamentID { get; set; }
        public string TableIcon { get; set; }
        public string TableCount { get; set; }
        public string Tablechip { get; set; }
        public string Tablenxt { get; set; }
        public string TablePalyerCount { get; set; }
        public string TablePalyerCountDetails { get; set; }
        public string Ranknumber { get; set; }
        public string Scorenumber { get; set; }
        /// <summary>
        /// Scorenumber1 to Scorenumber5 are fixed, separate slots rather than a collection, so
        /// holding another score needs a new property.
        /// </summary>
        public string Scorenumber1 { get; set; }
        public string Scorenumber2 { get; set; }
        public string Scorenumber3 { get; set; }
        public string Scorenumber4 { get; set; }
        public string Scorenumber5 { get; set; }
        public string offerSticker { get; set; }
        public string offerStickerCount { get; set; }
        public string BoxColor { get; set; }
        public string Chip1 { get; set; }
        public string Chip2 { get; set; }
        public string AwardChip1 { get; set; }
        public string AwardChip2 { get; set; }
        /// <summary>
        /// The only non-string member; it is false until a caller sets it, since nothing in this
        /// class changes it.
        /// </summary>
        public Boolean isSelected { get; set; }
        /// <summary>
        /// A separate property from Ranknumber above, despite the similar name; each keeps its own
        /// value.
        /// </summary>
        public string RankNumber { get; set; }
        public string Level { get; set; }
        public string Quads { get; set; }
        public string Straightflush { get; set; }
        public string Royalflush { get; set; }
        public string LevelImage { get; set; }
        public string StarClub { get; set; }
        public string Validity { get; set; }
        public string PersonStar { get; set; }
        public string PersonStarText { get; set; }
        public string PersonMember { get; set; }
        public string PersonMemberText { get; set; }
        public string Diamond { get; set; }
        public string DiamondCount { get; set; }
        public string PlayerName { get; set; }
        public string PlayerID { get; set; }
        public string CurrentLevel { get; set; }
    }
}
