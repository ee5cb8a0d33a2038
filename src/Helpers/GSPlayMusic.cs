/*
 * Exposes one shared static dictionary mapping int keys to long values.
 */
using System.Collections.Generic;

namespace BraroDex.Helpers
{
    public class GSPlayMusic
    {
        public static Dictionary<int, long> Dict_MutePlayersList = new Dictionary<int, long>();
    }
}
