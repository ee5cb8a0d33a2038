/*
 * Holds one static, settable DBSocketManager shared across the app.
 */
using BraroDex.UtilityClasses;
namespace LanmeRen.UtilityClasses
{
    public static class AppServices
    {
        public static DBSocketManager DBSocketManager { get; set; }


    }
}
