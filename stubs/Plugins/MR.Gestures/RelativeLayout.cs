// Stand-in for MR.Gestures: RelativeLayout with the Rotated gesture event (there are no fingers here: the phone's rotate command raises it).
using System;

namespace MR.Gestures
{
    public class RelativeLayout : Xamarin.Forms.RelativeLayout
    {
        public event EventHandler<RotateEventArgs> Rotated;

        public void SendRotated() => Rotated?.Invoke(this, new RotateEventArgs());
    }

    public class RotateEventArgs : EventArgs
    {
    }
}
