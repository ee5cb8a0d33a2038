// Stand-in for Xamarin.Forms.Xaml: the public face of the run-time XAML loader (LoadFromXaml), markup-extension interfaces, XamlParseException and Internals.XamlLoader.
using System;
using System.Xml;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        /// <summary>Builds the object tree described by <paramref name="xaml"/> onto <paramref name="view"/> (the x:Class root).</summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            new XamlBuilder(view, xaml).Load();
            return view;
        }

        /// <summary>Loads the XAML that belongs to <paramref name="callingType"/>; here only a XamlLoader.XamlFileProvider can supply it (XamlG puts the text in InitializeComponent).</summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var xaml = Internals.XamlLoader.XamlFileProvider?.Invoke(callingType);
            if (xaml == null) throw new XamlParseException("No XAML found for type " + callingType?.FullName);
            return LoadFromXaml(view, xaml);
        }
    }

    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IProvideValueTarget
    {
        object TargetObject { get; }
        object TargetProperty { get; }
    }

    public interface IRootObjectProvider
    {
        object RootObject { get; }
    }

    public interface IXamlTypeResolver
    {
        Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null);
        bool TryResolve(string qualifiedTypeName, out Type type);
    }

    public class XamlParseException : Exception
    {
        public int LineNumber { get; }
        public int LinePosition { get; }

        public XamlParseException(string message) : base(message) { }
        public XamlParseException(string message, IXmlLineInfo lineInfo, Exception innerException = null)
            : base(Format(message, lineInfo), innerException)
        {
            if (lineInfo != null && lineInfo.HasLineInfo()) { LineNumber = lineInfo.LineNumber; LinePosition = lineInfo.LinePosition; }
        }

        static string Format(string message, IXmlLineInfo li) =>
            li != null && li.HasLineInfo() ? "Position " + li.LineNumber + ":" + li.LinePosition + ". " + message : message;
    }
}

namespace Xamarin.Forms.Xaml.Internals
{
    public static class XamlLoader
    {
        /// <summary>Supplies a page's XAML at run time (a previewer's hook); none is installed here.</summary>
        public static Func<Type, string> XamlFileProvider { get; internal set; }
    }
}
