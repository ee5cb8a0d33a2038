/*
 * Kinds of error message; Table is the only kind defined.
 */
namespace BraroDex.UtilityClasses
{
    public enum ErrorMessageType
    {
        Table
    }
}
