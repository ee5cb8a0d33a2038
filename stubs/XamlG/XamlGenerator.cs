// Stand-in for Xamarin.Forms' XAML build step (XamlG): gives each XAML page (listed as an AdditionalFiles item ending in .xaml)
// its x:Name fields and an InitializeComponent() that loads the XAML at run time through Xamarin.Forms.Xaml.Extensions.LoadFromXaml.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;

namespace XamlG
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        public const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        public const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        public const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";

        static readonly DiagnosticDescriptor BadXaml = new DiagnosticDescriptor("XAMLG001", "Malformed XAML",
            "XAML file '{0}' cannot be read: {1}", "XamlG", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor NoClass = new DiagnosticDescriptor("XAMLG002", "x:Class not in the build",
            "XAML file '{0}': class '{1}' is not declared in this compilation; nothing generated", "XamlG", DiagnosticSeverity.Info, true);
        static readonly DiagnosticDescriptor NotPartial = new DiagnosticDescriptor("XAMLG003", "x:Class not partial",
            "XAML file '{0}': class '{1}' must be declared partial; nothing generated", "XamlG", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor DupClass = new DiagnosticDescriptor("XAMLG004", "x:Class given twice",
            "XAML file '{0}': class '{1}' already comes from '{2}'; this file is skipped", "XamlG", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor DupName = new DiagnosticDescriptor("XAMLG005", "x:Name given twice",
            "XAML file '{0}': x:Name '{1}' appears twice; one field is generated", "XamlG", DiagnosticSeverity.Warning, true);

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var pages = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((t, ct) => XamlPage.Parse(t.Path, t.GetText(ct)?.ToString()))
                .Collect();
            context.RegisterSourceOutput(pages.Combine(context.CompilationProvider), (spc, pair) => Emit(spc, pair.Left, pair.Right));
        }

        static void Emit(SourceProductionContext spc, ImmutableArray<XamlPage> pages, Compilation compilation)
        {
            var seen = new Dictionary<string, string>();
            foreach (var page in pages)
            {
                var file = Path.GetFileName(page.Path);
                if (page.Error != null) { spc.ReportDiagnostic(Diagnostic.Create(BadXaml, Location.None, page.Path, page.Error)); continue; }
                if (page.ClassName == null) continue; // a XAML file without x:Class (e.g. a resource dictionary) gets no code
                if (seen.TryGetValue(page.ClassName, out var first)) { spc.ReportDiagnostic(Diagnostic.Create(DupClass, Location.None, page.Path, page.ClassName, first)); continue; }
                seen[page.ClassName] = page.Path;

                var type = compilation.GetTypeByMetadataName(page.ClassName);
                if (type == null || type.DeclaringSyntaxReferences.Length == 0) { spc.ReportDiagnostic(Diagnostic.Create(NoClass, Location.None, page.Path, page.ClassName)); continue; }
                if (type.DeclaringSyntaxReferences.Any(r => !(r.GetSyntax() is Microsoft.CodeAnalysis.CSharp.Syntax.TypeDeclarationSyntax td)
                        || !td.Modifiers.Any(m => m.Text == "partial")))
                { spc.ReportDiagnostic(Diagnostic.Create(NotPartial, Location.None, page.Path, page.ClassName)); continue; }

                bool hasInit = type.GetMembers("InitializeComponent").OfType<IMethodSymbol>().Any(m => m.Parameters.Length == 0);
                var fields = new List<XamlField>();     // fields to declare
                var assigns = new List<XamlField>();    // fields (declared here or by the code-behind) to set after loading
                var names = new HashSet<string>();
                foreach (var f in page.Fields)
                {
                    if (!names.Add(f.Name)) { spc.ReportDiagnostic(Diagnostic.Create(DupName, Location.None, page.Path, f.Name)); continue; }
                    var existing = type.GetMembers(f.Name);
                    if (existing.Length == 0) { fields.Add(f); assigns.Add(f); continue; }
                    // The code-behind declares it already: set it only when it is a writable field/property the element fits in.
                    ITypeSymbol declared = existing[0] is IFieldSymbol fs && !fs.IsReadOnly && !fs.IsConst ? fs.Type
                        : existing[0] is IPropertySymbol ps && ps.SetMethod != null ? ps.Type : null;
                    var element = f.Type.Contains("<") ? null : compilation.GetTypeByMetadataName(f.Type.Replace("global::", ""));
                    if (declared != null && element != null && compilation.ClassifyCommonConversion(element, declared).IsImplicit)
                        assigns.Add(new XamlField { Name = f.Name, Type = declared.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat), Modifier = f.Modifier });
                }

                int dot = page.ClassName.LastIndexOf('.');
                string ns = dot < 0 ? null : page.ClassName.Substring(0, dot), name = page.ClassName.Substring(dot + 1);
                var sb = new StringBuilder();
                sb.AppendLine("// <auto-generated> by the XamlG stand-in from " + file + " </auto-generated>");
                sb.AppendLine("#pragma warning disable");
                if (ns != null) sb.Append("namespace ").AppendLine(ns).AppendLine("{");
                sb.Append("    partial class ").AppendLine(name).AppendLine("    {");
                foreach (var f in fields)
                    sb.Append("        ").Append(f.Modifier).Append(' ').Append(f.Type).Append(' ').Append(f.Name).AppendLine(";");
                if (!hasInit)
                {
                    sb.AppendLine("        private void InitializeComponent()").AppendLine("        {");
                    sb.Append("            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, @\"").Append(page.Text.Replace("\"", "\"\"")).AppendLine("\");");
                    foreach (var f in assigns)
                        sb.Append("            ").Append(f.Name).Append(" = global::Xamarin.Forms.NameScopeExtensions.FindByName<").Append(f.Type)
                          .Append(">(this, \"").Append(f.Name).AppendLine("\");");
                    sb.AppendLine("        }");
                }
                sb.AppendLine("    }");
                if (ns != null) sb.AppendLine("}");
                spc.AddSource(page.ClassName + ".xaml.g.cs", SourceText.From(sb.ToString(), Encoding.UTF8));
            }
        }
    }

    public sealed class XamlField
    {
        public string Name, Type, Modifier;
    }

    /// <summary>What the generator reads from one XAML file: x:Class, the text and the root-scope x:Name fields.</summary>
    public sealed class XamlPage : IEquatable<XamlPage>
    {
        public string Path, Text, ClassName, Error;
        public List<XamlField> Fields = new List<XamlField>();

        static readonly HashSet<string> TemplateElements = new HashSet<string> { "DataTemplate", "ControlTemplate", "Style" };
        static readonly Dictionary<string, string> XTypes = new Dictionary<string, string>
        {
            ["String"] = "string", ["Double"] = "double", ["Int32"] = "int", ["Int64"] = "long", ["Boolean"] = "bool",
            ["Single"] = "float", ["Object"] = "object", ["Char"] = "char", ["Byte"] = "byte", ["Decimal"] = "decimal",
            ["TimeSpan"] = "global::System.TimeSpan", ["DateTime"] = "global::System.DateTime", ["Uri"] = "global::System.Uri",
        };

        public static XamlPage Parse(string path, string text)
        {
            var page = new XamlPage { Path = path, Text = text ?? "" };
            try
            {
                if (text == null) throw new InvalidOperationException("the file cannot be read");
                var doc = XDocument.Parse(text, LoadOptions.SetLineInfo);
                var root = doc.Root;
                page.ClassName = ((string)root.Attribute(XName.Get("Class", XamlGenerator.X2009)) ?? (string)root.Attribute(XName.Get("Class", XamlGenerator.X2006)))?.Trim();
                Walk(page, root);
            }
            catch (Exception ex) when (ex is XmlException || ex is InvalidOperationException || ex is FormatException)
            {
                page.Error = ex.Message;
            }
            return page;
        }

        static void Walk(XamlPage page, XElement e)
        {
            bool propertyElement = e.Name.LocalName.Contains(".");
            if (!propertyElement)
            {
                var name = (string)e.Attribute(XName.Get("Name", XamlGenerator.X2009)) ?? (string)e.Attribute(XName.Get("Name", XamlGenerator.X2006));
                if (!string.IsNullOrWhiteSpace(name) && e.Parent != null)
                {
                    var mod = ((string)e.Attribute(XName.Get("FieldModifier", XamlGenerator.X2009)) ?? (string)e.Attribute(XName.Get("FieldModifier", XamlGenerator.X2006)) ?? "private").Trim().ToLowerInvariant();
                    if (mod == "notpublic") mod = "internal";
                    page.Fields.Add(new XamlField { Name = name.Trim(), Type = TypeOf(e, e.Name, (string)e.Attribute(XName.Get("TypeArguments", XamlGenerator.X2009))), Modifier = mod });
                }
                if (e.Parent != null && e.Name.NamespaceName == XamlGenerator.FormsNs && TemplateElements.Contains(e.Name.LocalName))
                    return; // names inside a template or style live in the template's own scope
            }
            foreach (var c in e.Elements()) Walk(page, c);
        }

        /// <summary>The C# type (global::-qualified) for an element name, or a prefixed type name like "x:String" / "local:Foo".</summary>
        static string TypeOf(XElement scope, XName name, string typeArgs)
        {
            string ns = name.NamespaceName, local = name.LocalName, result;
            if (ns == XamlGenerator.X2009 || ns == XamlGenerator.X2006)
                result = XTypes.TryGetValue(local, out var t) ? t : "global::System." + local;
            else if (ns == XamlGenerator.FormsNs || ns == "")
                result = "global::Xamarin.Forms." + local;
            else if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal) || ns.StartsWith("using:", StringComparison.Ordinal))
            {
                var clr = ns.Substring(ns.IndexOf(':') + 1);
                int semi = clr.IndexOf(';');
                if (semi >= 0) clr = clr.Substring(0, semi);
                result = "global::" + clr.Trim() + "." + local;
            }
            else throw new FormatException("unknown xmlns '" + ns + "' on element " + local);
            if (!string.IsNullOrWhiteSpace(typeArgs))
            {
                var args = typeArgs.Split(',').Select(a => a.Trim()).Select(a =>
                {
                    int colon = a.IndexOf(':');
                    var argNs = colon < 0 ? scope.GetDefaultNamespace() : scope.GetNamespaceOfPrefix(a.Substring(0, colon));
                    if (argNs == null) throw new FormatException("unknown prefix in x:TypeArguments '" + a + "'");
                    return TypeOf(scope, argNs + (colon < 0 ? a : a.Substring(colon + 1)), null);
                });
                result += "<" + string.Join(", ", args) + ">";
            }
            return result;
        }

        public bool Equals(XamlPage other) => other != null && other.Path == Path && other.Text == Text;
        public override bool Equals(object obj) => Equals(obj as XamlPage);
        public override int GetHashCode() => (Path ?? "").GetHashCode() ^ (Text ?? "").GetHashCode();
    }
}
