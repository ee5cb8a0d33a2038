// Stand-in for Xamarin.Forms.Xaml: the public face of the run-time XAML loader (LoadFromXaml), markup-extension interfaces and XamlParseException.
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
