/*
 * Scores a hand given as card numbers from 0 to 51. The rank is the number mod 13: rank 12 counts
 * 1, ranks 9 to 11 count 10, and lower ranks count rank + 2. For example, "0", "12" and "22" give
 * 2 + 1 + 10 = 13.
 */
using System;
using BraroDex.UtilityClasses;

namespace BraroDex.Views.GameTables
{
    public class CobraTableDesign
    {
        public int CalculateCobraHand(string[] Cards)
        {
            int total = 0;
            try
            {
                // A null Cards array throws here, is logged, and the method returns 0.
                foreach (string card in Cards)
                {
                    int cardNo;
                    // Null, blank, non-numeric or out-of-range entries are skipped instead of
                    // failing the whole hand.
                    if (!int.TryParse(card?.Trim(), out cardNo) || cardNo < 0 || cardNo > 51)
                        continue;
                    int rank = cardNo % 13;
                    if (rank == 12)
                        total += 1;
                    else if (rank >= 9)
                        total += 10;
                    else
                        total += rank + 2;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CobraTableDesign-CalculateCobraHand " + ex.Message);
            }
            return total;
        }
    }
}
