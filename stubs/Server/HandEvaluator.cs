// Stand-in for BraroDex's game server and web API: the poker hand evaluator (best five of seven for Hold'em, exactly two hole cards and three board cards for Omaha).
using System.Collections.Generic;
using System.Linq;

namespace BraroDex.Server
{
    /// <summary>Cards are the client's ints 0..51, suit-major: rank = card % 13 (0 = deuce .. 12 = ace), suit = card / 13.</summary>
    public static class HandEvaluator
    {
        const long CategoryBase = 371293;          // 13^5: the category sits above five base-13 tie-break ranks
        static readonly string[] Names = { "High Card", "One Pair", "Two Pair", "Three of a Kind", "Straight", "Flush", "Full House", "Four of a Kind", "Straight Flush" };

        /// <summary>A score for exactly five cards; a higher score is a better hand, equal scores tie.</summary>
        public static long Score5(IList<int> cards)
        {
            int[] ranks = cards.Select(c => c % 13).ToArray();
            bool flush = cards.All(c => c / 13 == cards[0] / 13);
            var groups = ranks.GroupBy(r => r).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            var distinct = ranks.Distinct().OrderByDescending(r => r).ToList();
            int straightHigh = -1;
            if (distinct.Count == 5)
            {
                if (distinct[0] - distinct[4] == 4) straightHigh = distinct[0];
                else if (distinct.SequenceEqual(new[] { 12, 3, 2, 1, 0 })) straightHigh = 3;      // the wheel, five-high
            }
            int category;
            IEnumerable<int> tieBreak = groups.Select(g => g.Key);
            if (straightHigh >= 0 && flush) { category = 8; tieBreak = new[] { straightHigh }; }
            else if (groups[0].Count() == 4) category = 7;
            else if (groups[0].Count() == 3 && groups[1].Count() == 2) category = 6;
            else if (flush) { category = 5; tieBreak = distinct; }
            else if (straightHigh >= 0) { category = 4; tieBreak = new[] { straightHigh }; }
            else if (groups[0].Count() == 3) category = 3;
            else if (groups[0].Count() == 2 && groups[1].Count() == 2) category = 2;
            else if (groups[0].Count() == 2) category = 1;
            else category = 0;
            long value = 0;
            int n = 0;
            foreach (int r in tieBreak) { value = value * 13 + r; n++; }
            for (; n < 5; n++) value *= 13;
            return category * CategoryBase + value;
        }

        /// <summary>The best five-card hand: any five of hole + board, or for Omaha two hole cards with three board cards.</summary>
        public static (long Score, int[] Cards) Best(IList<int> hole, IList<int> board, bool omaha)
        {
            IEnumerable<int[]> hands = omaha
                ? Choose(hole, 2).SelectMany(h => Choose(board, 3).Select(b => h.Concat(b).ToArray()))
                : Choose(hole.Concat(board).ToList(), 5);
            (long Score, int[] Cards) best = (-1, null);
            foreach (var h in hands)
            {
                long s = Score5(h);
                if (s > best.Score) best = (s, h);
            }
            return best;
        }

        /// <summary>The hand's name, e.g. "Two Pair", "Royal Flush".</summary>
        public static string Name(long score)
        {
            int category = (int)(score / CategoryBase);
            if (category == 8 && score % CategoryBase / (CategoryBase / 13) == 12) return "Royal Flush";
            return Names[category];
        }

        static IEnumerable<int[]> Choose(IList<int> set, int k, int start = 0)
        {
            if (k == 0) { yield return new int[0]; yield break; }
            for (int i = start; i <= set.Count - k; i++)
                foreach (var rest in Choose(set, k - 1, i + 1))
                    yield return new[] { set[i] }.Concat(rest).ToArray();
        }
    }
}
