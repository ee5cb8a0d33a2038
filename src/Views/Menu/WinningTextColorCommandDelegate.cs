namespace BraroDex.Views.Menu
{
    /// <summary>
    /// Declares the callback type that receives a chosen winning text colour string.
    /// </summary>
    public delegate void WinningTextColorCommandDelegate(string StrColor);
}
