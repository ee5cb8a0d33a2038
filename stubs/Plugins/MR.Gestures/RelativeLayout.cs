// Stand-in for MR.Gestures: RelativeLayout with the Rotated gesture event (there are no fingers here: it is never raised).
using System;

namespace MR.Gestures
{
    public class RelativeLayout : Xamarin.Forms.RelativeLayout
    {
        public event EventHandler<RotateEventArgs> Rotated;
    }

    public class RotateEventArgs : EventArgs
    {
    }
}
