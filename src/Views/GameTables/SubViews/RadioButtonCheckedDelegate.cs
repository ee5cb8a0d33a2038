/*
 * Callback carrying a selected button type and its numeric value.
 */
namespace BraroDex.Views.GameTables.SubViews
{
    public delegate void RadioButtonCheckedDelegate(string ButtonType, double ButtonValue);
}
