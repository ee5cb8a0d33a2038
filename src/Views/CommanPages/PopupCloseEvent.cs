/*
 * Declares a callback type with no parameters and no return value.
 */
namespace BraroDex.Views.CommanPages
{
    public delegate void PopupCloseEvent();
}
