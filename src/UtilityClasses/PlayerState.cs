/*
 * Named seat and player states, numbered from zero in declaration order.
 */
namespace BraroDex.UtilityClasses
{
    public enum PlayerState
    {
        HIDE,
        FREE,
        AVIALABLETOSEAT,
        NOTAVIALABLETOSEAT,
        RESERVED,
        BUYIN,
        SEATED,
        OCCUPIED,
        SITOUT
    }
}
