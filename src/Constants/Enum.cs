/*
 * Nests three small enums in a static class named Enum; within BraroDex.Constants this name takes
 * precedence over System.Enum.
 */
namespace BraroDex.Constants
{
    public static class Enum
    {
        public enum eHeaderStatus
        {
            Top,
            Bottom
        }

        public enum GameType
        {
            rummy
        }

        public enum NOTIFYCONTROL
        {
            CHANGETHEME = 0
        }
    }
}
