// Stand-in for Xamarin.Forms: type converters for the value types (used by code and by the XAML loader)
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    /// <summary>Base of the string converters: ConvertFromInvariantString is the entry point; also usable as a System.ComponentModel converter.</summary>
    public abstract class TypeConverter : System.ComponentModel.TypeConverter
    {
        public virtual bool CanConvertFrom(Type sourceType) => sourceType == typeof(string);
        public new virtual object ConvertFromInvariantString(string value) => throw new NotSupportedException();
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is string s ? ConvertFromInvariantString(s) : base.ConvertFrom(context, culture, value);

        internal static double D(string s) => double.Parse(s.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);
        internal static string[] Parts(string s) => s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        internal static string Strip(string s, string typeName) { s = s.Trim(); return s.StartsWith(typeName + ".") ? s.Substring(typeName.Length + 1) : s; }
        internal static InvalidOperationException Fail(string value, Type t) => new InvalidOperationException($"Cannot convert \"{value}\" into {t}");
    }

    public class ColorTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null) throw Fail(value, typeof(Color));
            value = Strip(value, "Color");
            if (value.StartsWith("#")) return Color.FromHex(value);
            if (value.Equals("Default", StringComparison.OrdinalIgnoreCase)) return Color.Default;
            var f = typeof(Color).GetField(value, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f != null && f.FieldType == typeof(Color)) return f.GetValue(null);
            // Only rgb(...) and rgba(...) strings are parsed here. The hsl(...) and hsla(...)
            // forms that Xamarin.Forms also accepts reach Fail instead.
            if (value.StartsWith("rgb", StringComparison.OrdinalIgnoreCase))
            {
                var inner = value.Substring(value.IndexOf('(') + 1).TrimEnd(')');
                var p = inner.Split(',').Select(x => D(x)).ToArray();
                return p.Length == 3 ? Color.FromRgb((int)p[0], (int)p[1], (int)p[2]) : Color.FromRgba((int)p[0], (int)p[1], (int)p[2], (int)(p[3] <= 1 ? p[3] * 255 : p[3]));
            }
            throw Fail(value, typeof(Color));
        }
    }

    public class ThicknessTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null) throw Fail(value, typeof(Thickness));
            var p = Parts(value);
            switch (p.Length)
            {
                case 1: return new Thickness(D(p[0]));
                case 2: return new Thickness(D(p[0]), D(p[1]));
                case 4: return new Thickness(D(p[0]), D(p[1]), D(p[2]), D(p[3]));
            }
            throw Fail(value, typeof(Thickness));
        }
    }

    public class GridLengthTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null) throw Fail(value, typeof(GridLength));
            var v = value.Trim();
            if (v.Equals("auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
            if (v == "*") return GridLength.Star;
            if (v.EndsWith("*")) return new GridLength(D(v.Substring(0, v.Length - 1)), GridUnitType.Star);
            return new GridLength(D(v));
        }
    }

    public class LayoutOptionsConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null) throw Fail(value, typeof(LayoutOptions));
            var f = typeof(LayoutOptions).GetField(Strip(value, "LayoutOptions"), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f != null) return f.GetValue(null);
            throw Fail(value, typeof(LayoutOptions));
        }
    }

    public class CornerRadiusTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var p = Parts(value ?? "");
            if (p.Length == 1) return new CornerRadius(D(p[0]));
            if (p.Length == 4) return new CornerRadius(D(p[0]), D(p[1]), D(p[2]), D(p[3]));
            throw Fail(value, typeof(CornerRadius));
        }
    }

    public class PointTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var p = Parts(value ?? "");
            if (p.Length == 2) return new Point(D(p[0]), D(p[1]));
            throw Fail(value, typeof(Point));
        }
    }

    public class RectangleTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var p = Parts(value ?? "");
            if (p.Length == 4) return new Rectangle(D(p[0]), D(p[1]), D(p[2]), D(p[3]));
            throw Fail(value, typeof(Rectangle));
        }
    }

    public class KeyboardTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var pr = typeof(Keyboard).GetProperty(Strip(value ?? "", "Keyboard"), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (pr != null) return pr.GetValue(null);
            throw Fail(value, typeof(Keyboard));
        }
    }

    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null) return null;
            return Uri.TryCreate(value, UriKind.Absolute, out Uri uri) && uri.Scheme != "file" ? ImageSource.FromUri(uri) : ImageSource.FromFile(value);
        }
    }

    public class UriTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => string.IsNullOrWhiteSpace(value) ? null : new Uri(value, UriKind.RelativeOrAbsolute);
    }

    public class WebViewSourceTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => value == null ? null : new UrlWebViewSource { Url = value };
    }

    /// <summary>"Micro/Small/Medium/Large/..." or a number, to a double font size.</summary>
    public class FontSizeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null) throw Fail(value, typeof(double));
            if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out double d)) return d;
            // Named sizes always come from the stub's Device.GetNamedSize with Label as the
            // target, so they are its fixed numbers rather than per-platform sizes.
            if (Enum.TryParse(Strip(value, "NamedSize"), true, out NamedSize ns)) return Device.GetNamedSize(ns, typeof(Label));
            throw Fail(value, typeof(double));
        }
    }

    public class EasingTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null) return null;
            var f = typeof(Easing).GetField(Strip(value, "Easing"), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f != null) return f.GetValue(null);
            throw Fail(value, typeof(Easing));
        }
    }

    public class TypeTypeConverter : TypeConverter
    {
        /// <summary>
        /// Type.GetType needs a full type name, assembly-qualified unless the type is in this
        /// assembly or the core library, and gives null when nothing matches. Xamarin.Forms
        /// resolves XAML names such as local:MyView through the XAML type resolver instead.
        /// </summary>
        public override object ConvertFromInvariantString(string value) => value == null ? null : Type.GetType(value);
    }
}
