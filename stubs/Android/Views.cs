// Stand-in for Android (Mono.Android): Android.Views (View, ViewGroup, Window), Android.Widget.ImageView, Android.Graphics, Drawables.
using System.IO;

namespace Android.Views
{
    /// <summary>A native view. Nothing is drawn: the drawing cache is a blank bitmap.</summary>
    public class View : Java.Lang.Object
    {
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        public bool DrawingCacheEnabled { get; set; }
        Android.Graphics.Bitmap drawingCache;

        public void SetBackgroundResource(int resid) => Background = new Android.Graphics.Drawables.AnimationDrawable(resid);
        public void RefreshDrawableState() { }
        public void BuildDrawingCache() => drawingCache ??= new Android.Graphics.Bitmap();
        public Android.Graphics.Bitmap GetDrawingCache(bool autoScale) => drawingCache ??= new Android.Graphics.Bitmap();
        public void DestroyDrawingCache() => drawingCache = null;
    }

    /// <summary>A native container. No native views are made here, so it is always empty.</summary>
    public class ViewGroup : View
    {
        public int ChildCount => 0;
        public View GetChildAt(int index) => null;
    }

    /// <summary>An activity's window; its decor view is the root of the (empty) native tree.</summary>
    public class Window : Java.Lang.Object
    {
        public View DecorView { get; } = new ViewGroup();
    }
}

namespace Android.Widget
{
    /// <summary>The native control of an image renderer.</summary>
    public class ImageView : Android.Views.View { }
}

namespace Android.Graphics
{
    /// <summary>A bitmap; compresses to a valid blank 1x1 PNG (nothing is rendered here).</summary>
    public class Bitmap : Java.Lang.Object
    {
        public sealed class CompressFormat
        {
            public static readonly CompressFormat Png = new CompressFormat("PNG");
            public static readonly CompressFormat Jpeg = new CompressFormat("JPEG");
            readonly string name;
            CompressFormat(string name) { this.name = name; }
            public override string ToString() => name;
        }

        static readonly byte[] BlankPng =
        {
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
            0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4,
            0x89, 0x00, 0x00, 0x00, 0x0B, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x00, 0x02, 0x00,
            0x00, 0x05, 0x00, 0x01, 0x7A, 0x5E, 0xAB, 0x3F, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44,
            0xAE, 0x42, 0x60, 0x82,
        };

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (stream == null) return false;
            stream.Write(BlankPng, 0, BlankPng.Length);
            return true;
        }
    }

    /// <summary>An ARGB colour, as ToAndroid() makes it.</summary>
    public struct Color
    {
        public byte A, R, G, B;
        public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
    }

    public class Typeface : Java.Lang.Object
    {
        public string Family { get; }
        public bool IsBold { get; }
        public bool IsItalic { get; }
        public Typeface(string family, bool bold, bool italic) { Family = family; IsBold = bold; IsItalic = italic; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }

    /// <summary>A frame animation set as a view background; Start/Stop only flip IsRunning.</summary>
    public class AnimationDrawable : Drawable
    {
        public int ResourceId { get; }
        public bool IsRunning { get; private set; }
        public AnimationDrawable() { }
        public AnimationDrawable(int resourceId) { ResourceId = resourceId; }
        public void Start() => IsRunning = true;
        public void Stop() => IsRunning = false;
    }
}
