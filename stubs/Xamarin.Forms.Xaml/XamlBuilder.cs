// Stand-in for Xamarin.Forms.Xaml: the run-time loader. Walks the XAML and builds the object tree onto the x:Class root by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    internal sealed class XamlBuilder
    {
        internal const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        internal const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        internal const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string McNs = "http://schemas.openxmlformats.org/markup-compatibility/2006";
        const BindingFlags Inst = BindingFlags.Public | BindingFlags.Instance;
        const BindingFlags Stat = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        internal static readonly object Unset = new object();                        // OnPlatform/OnIdiom without a value for this device
        internal sealed class DynamicResourceRef { public string Key; }

        /// <summary>Ancestors being built, nearest first (immutable, so a template can keep the chain it was defined in).</summary>
        internal sealed class Parents
        {
            public readonly object Value; public readonly Parents Next;
            public Parents(object value, Parents next) { Value = value; Next = next; }
            public IEnumerable<object> All() { for (var p = this; p != null; p = p.Next) yield return p.Value; }
        }

        sealed class Ctx
        {
            public INameScope NameScope;
            public Parents Parents;
            public Ctx With(object parent) => new Ctx { NameScope = NameScope, Parents = new Parents(parent, Parents) };
        }

        readonly object root;
        readonly string xaml;
        readonly string where;
        XElement rootElement;

        public XamlBuilder(object root, string xaml)
        {
            this.root = root; this.xaml = xaml ?? throw new ArgumentNullException(nameof(xaml));
            where = root?.GetType().FullName ?? "(no root)";
        }

        // ---------------------------------------------------------------- entry

        public void Load()
        {
            XDocument doc;
            try { doc = XDocument.Parse(xaml, LoadOptions.SetLineInfo); }
            catch (XmlException ex) { throw new XamlParseException("XAML for " + where + " is not well-formed: " + ex.Message, null, ex); }
            rootElement = doc.Root;
            INameScope scope = null;
            if (root is BindableObject bo)
            {
                scope = NameScope.GetNameScope(bo);
                if (scope == null) { scope = new NameScope(); NameScope.SetNameScope(bo, scope); }
            }
            var ctx = new Ctx { NameScope = scope ?? new NameScope(), Parents = null };
            Populate(root, rootElement, ctx);
        }

        /// <summary>Parse-only check used by tests: XML, xmlns prefixes and markup syntax of every attribute. Returns problems found.</summary>
        internal static List<string> Check(string xaml)
        {
            var problems = new List<string>();
            XDocument doc;
            try { doc = XDocument.Parse(xaml, LoadOptions.SetLineInfo); }
            catch (XmlException ex) { problems.Add(ex.Message); return problems; }
            foreach (var e in doc.Descendants().Prepend(doc.Root))
                foreach (var a in e.Attributes())
                {
                    if (!MarkupParser.IsMarkup(a.Value)) continue;
                    try { CheckMarkup(e, a.Value); }
                    catch (Exception ex) { problems.Add("line " + ((IXmlLineInfo)a).LineNumber + " " + a.Name.LocalName + ": " + ex.Message); }
                }
            return problems;
        }

        /// <summary>Dry run used by tests: resolves every element type and attribute/property-element member without building anything.
        /// Problems are reported as "line: text"; types of clr-namespaces that are not loaded are listed as "missing type".</summary>
        internal static List<string> Audit(string xaml)
        {
            var problems = Check(xaml);
            if (problems.Count > 0) return problems;
            var doc = XDocument.Parse(xaml, LoadOptions.SetLineInfo);
            void Add(IXmlLineInfo li, string s) => problems.Add(li.LineNumber + ": " + s);
            foreach (var e in doc.Root.DescendantsAndSelf())
            {
                if (IsX(e.Name.Namespace)) continue;
                if (IsPropertyElement(e))
                {
                    var local = e.Name.LocalName; int dot = local.LastIndexOf('.');
                    var owner = TryResolveType(e.Name.Namespace, local.Substring(0, dot), e);
                    if (owner == null) { Add(e, "missing type " + e.Name.NamespaceName + " " + local.Substring(0, dot)); continue; }
                    var parentType = TryResolveType(e.Parent.Name.Namespace, e.Parent.Name.LocalName, e.Parent);
                    var prop = local.Substring(dot + 1);
                    if (parentType != null && (owner.IsAssignableFrom(parentType) ? FindMember(parentType, prop) ?? FindAttached(owner, prop) : FindAttached(owner, prop)) == null)
                        Add(e, "missing member " + owner.FullName + "." + prop);
                    continue;
                }
                Type type;
                try { type = TryResolveType(e.Name.Namespace, e.Name.LocalName + (XAttr(e, "TypeArguments") != null ? "`1" : ""), e); }
                catch (Exception ex) { Add(e, ex.Message); continue; }
                if (type == null) { Add(e, "missing type " + e.Name.NamespaceName + " " + e.Name.LocalName); continue; }
                if (e.Parent?.Name.LocalName == "OnPlatform" || type.IsGenericTypeDefinition) continue;
                foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration && !IsX(a.Name.Namespace) && a.Name.Namespace != McNs))
                {
                    var local = a.Name.LocalName;
                    if (local.Contains("."))
                    {
                        int dot = local.LastIndexOf('.');
                        Type owner = null;
                        try { owner = a.Name.Namespace == XNamespace.None ? ResolveTypeLenient(e, local.Substring(0, dot)) : TryResolveType(a.Name.Namespace, local.Substring(0, dot), e); } catch { }
                        if (owner == null) Add(a, "missing type " + (a.Name.Namespace == XNamespace.None ? "" : a.Name.NamespaceName + " ") + local.Substring(0, dot));
                        else if (FindAttached(owner, local.Substring(dot + 1)) == null && !(owner.IsAssignableFrom(type) && FindMember(type, local.Substring(dot + 1)) != null))
                            Add(a, "missing attached property " + owner.FullName + "." + local.Substring(dot + 1));
                    }
                    else if (a.Name.Namespace == XNamespace.None && !IsTemplateType(type) && FindMember(type, local) == null
                             && !type.GetConstructors().Any(c => c.GetParameters().Any(p => string.Equals(p.Name, local, StringComparison.OrdinalIgnoreCase))))
                        Add(a, "missing member " + type.FullName + "." + local);
                }
                if (e.Nodes().Any(n => n is XElement c && !IsPropertyElement(c) || n is XText t && !string.IsNullOrWhiteSpace(t.Value))
                    && !IsTemplateType(type) && ContentPropertyName(type) == null && !typeof(IEnumerable).IsAssignableFrom(type) && !type.IsValueType)
                    Add(e, "no [ContentProperty] on " + type.FullName + " for its child elements");
            }
            return problems;
        }

        static void CheckMarkup(XElement scope, string s)
        {
            var m = MarkupParser.Parse(s);
            int colon = m.Name.IndexOf(':');
            if (colon > 0 && scope.GetNamespaceOfPrefix(m.Name.Substring(0, colon)) == null) throw new FormatException("unknown prefix in " + m.Name);
            foreach (var v in m.Positional.Concat(m.Named.Select(n => n.Value)))
                if (MarkupParser.IsMarkup(v)) CheckMarkup(scope, v);
        }

        // ---------------------------------------------------------------- elements

        XamlParseException Error(IXmlLineInfo li, string what, Exception inner = null)
        {
            if (inner is XamlParseException xp) return xp;
            if (inner is TargetInvocationException tie && tie.InnerException != null) inner = tie.InnerException;
            return new XamlParseException("XAML for " + where + ": " + what + (inner != null ? ": " + inner.Message : ""), li, inner);
        }

        static bool IsX(XNamespace ns) => ns == X2009 || ns == X2006;
        static string XAttr(XElement e, string name) => (string)e.Attribute(XName.Get(name, X2009)) ?? (string)e.Attribute(XName.Get(name, X2006));
        static bool IsPropertyElement(XElement e) => e.Name.LocalName.Contains(".");

        /// <summary>Creates the object an element stands for (templates deferred, OnPlatform evaluated) and fills it.</summary>
        object Build(XElement e, Ctx ctx)
        {
            try
            {
                var type = ElementType(e);
                var text = DirectText(e);
                if (IsX(e.Name.Namespace) && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(TimeSpan) || type == typeof(DateTime) || type == typeof(Uri)))
                    return type == typeof(string) ? (text ?? "") : ConvertTo(text ?? "", type, null, e);
                if (IsX(e.Name.Namespace) && e.Name.LocalName == "Null") return null;
                if (type.IsGenericType && (type.GetGenericTypeDefinition().Name == "OnPlatform`1" || type.GetGenericTypeDefinition().Name == "OnIdiom`1"))
                    return OnElement(e, type.GetGenericArguments()[0], ctx);
                if (IsTemplateType(type)) return CreateTemplate(type, e, ctx);
                if (text != null && !e.Elements().Any() && ContentPropertyName(type) == null && !typeof(IEnumerable).IsAssignableFrom(type))
                    return ConvertTo(text, type, null, e);                                // <Color>#fff</Color>, <x:Double>..</x:Double>
                var obj = Instantiate(type, e, ctx, out var consumed);
                Populate(obj, e, ctx, consumed);
                // An element-form markup extension (<ConstraintExpression .../>) stands for the value it provides.
                var provide = obj is BindingBase || obj is BindableObject ? null : type.GetMethod("ProvideValue", new[] { typeof(IServiceProvider) });
                return provide == null ? obj : provide.Invoke(obj, new object[] { new ServiceProvider(this, null, null, e) });
            }
            catch (Exception ex) { throw Error(e, "element <" + e.Name.LocalName + ">", ex); }
        }

        void Populate(object obj, XElement e, Ctx ctx, HashSet<XName> consumed = null)
        {
            var inner = ctx.With(obj);
            var name = XAttr(e, "Name");
            if (!string.IsNullOrWhiteSpace(name)) RegisterName(name.Trim(), obj, ctx, e);

            // Resources first, so the element's own attributes and children can use them.
            var propertyElements = e.Elements().Where(c => IsPropertyElement(c) && !IsX(c.Name.Namespace)).ToList();
            foreach (var pe in propertyElements.Where(c => c.Name.LocalName.EndsWith(".Resources"))) ApplyPropertyElement(obj, pe, inner);

            var attrs = e.Attributes().Where(a => !a.IsNamespaceDeclaration && (consumed == null || !consumed.Contains(a.Name)))
                .OrderBy(a => a.Name.LocalName == "TargetType" ? 0 : a.Name.LocalName == "Property" ? 1 : 2).ToList();
            var ignorable = IgnorableNamespaces(e);
            foreach (var a in attrs) ApplyAttribute(obj, e, a, ctx, ignorable);

            var content = new List<XNode>();
            foreach (var node in e.Nodes())
            {
                if (node is XElement c)
                {
                    if (IsX(c.Name.Namespace) && IsPropertyElement(c) || IsX(c.Name.Namespace) && c.Name.LocalName == "Arguments") continue;
                    if (IsPropertyElement(c)) { if (!c.Name.LocalName.EndsWith(".Resources")) ApplyPropertyElement(obj, c, inner); }
                    else content.Add(c);
                }
                else if (node is XText t && !string.IsNullOrWhiteSpace(t.Value)) content.Add(t);
            }
            if (content.Count > 0) ApplyContent(obj, e, content, inner);
        }

        void RegisterName(string name, object obj, Ctx ctx, XElement e)
        {
            try { ctx.NameScope.RegisterName(name, obj); }
            catch (Exception ex) { throw Error(e, "x:Name '" + name + "'", ex); }
            if (obj is Element el && string.IsNullOrEmpty(el.StyleId)) el.StyleId = name;
        }

        static string DirectText(XElement e)
        {
            var texts = e.Nodes().OfType<XText>().Select(t => t.Value).ToList();
            if (texts.Count == 0) return null;
            var s = string.Concat(texts);
            return string.IsNullOrWhiteSpace(s) ? null : s.Trim();
        }

        object Instantiate(Type type, XElement e, Ctx ctx, out HashSet<XName> consumed)
        {
            consumed = null;
            var argsElement = e.Elements().FirstOrDefault(c => IsX(c.Name.Namespace) && c.Name.LocalName == "Arguments");
            if (argsElement != null)
            {
                var args = argsElement.Elements().Select(c => Build(c, ctx)).ToArray();
                foreach (var ci in type.GetConstructors().Where(c => c.GetParameters().Length == args.Length))
                {
                    var ps = ci.GetParameters(); var conv = new object[args.Length]; bool ok = true;
                    for (int i = 0; i < args.Length && ok; i++)
                        try { conv[i] = ConvertTo(args[i], ps[i].ParameterType, null, e); } catch { ok = false; }
                    if (ok) return ci.Invoke(conv);
                }
                throw Error(e, "no constructor of " + type + " takes the x:Arguments given");
            }
            var plain = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            // A constructor whose parameters are all named by attributes (DataTrigger(Type targetType), <Color R=.. G=.. B=.. A=..>).
            if (plain == null || type.IsValueType)
            {
                var attrs = e.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace == XNamespace.None).ToList();
                foreach (var ci in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
                {
                    var ps = ci.GetParameters();
                    if (ps.Length == 0) continue;
                    var matched = ps.Select(p => attrs.FirstOrDefault(a => string.Equals(a.Name.LocalName, p.Name, StringComparison.OrdinalIgnoreCase))).ToArray();
                    if (matched.Any(a => a == null)) continue;
                    var values = ps.Select((p, i) => ConvertTo(EvalString(matched[i].Value, e, ctx, null, null), p.ParameterType, null, e)).ToArray();
                    consumed = new HashSet<XName>(matched.Select(a => a.Name));
                    return ci.Invoke(values);
                }
            }
            if (plain != null) return plain.Invoke(null);
            if (type.IsValueType) return Activator.CreateInstance(type);
            if (type == typeof(string)) return "";
            throw Error(e, "type " + type + " has no parameterless constructor");
        }

        // ---------------------------------------------------------------- templates and OnPlatform

        static bool IsTemplateType(Type t)
        {
            for (var b = t; b != null; b = b.BaseType)
                if (b.FullName == "Xamarin.Forms.DataTemplateSelector") return false;     // a selector is a plain object with its own templates
                else if (b.FullName == "Xamarin.Forms.DataTemplate" || b.FullName == "Xamarin.Forms.ControlTemplate" || b.FullName == "Xamarin.Forms.ElementTemplate") return true;
            return false;
        }

        object CreateTemplate(Type type, XElement e, Ctx ctx)
        {
            var body = e.Elements().Where(c => !IsPropertyElement(c)).ToList();
            if (body.Count > 1) throw Error(e, "a template holds one element");
            var child = body.FirstOrDefault();
            Func<object> load = () =>
            {
                if (child == null) return null;
                var scope = new NameScope();
                var obj = Build(child, new Ctx { NameScope = scope, Parents = ctx.Parents });
                if (obj is BindableObject bo) NameScope.SetNameScope(bo, scope);
                return obj;
            };
            var ci = type.GetConstructor(new[] { typeof(Func<object>) });
            object template;
            if (ci != null) template = ci.Invoke(new object[] { load });
            else
            {
                template = Activator.CreateInstance(type);
                var lt = type.GetProperty("LoadTemplate", Inst);
                if (lt == null || !lt.CanWrite) throw Error(e, type + " has neither a (Func<object>) constructor nor a settable LoadTemplate");
                lt.SetValue(template, load);
            }
            var name = XAttr(e, "Name");
            if (!string.IsNullOrWhiteSpace(name)) RegisterName(name.Trim(), template, ctx, e);
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration)) ApplyAttribute(template, e, a, ctx, IgnorableNamespaces(e));
            return template;
        }

        static string RuntimePlatform()
        {
            var p = FindType("Xamarin.Forms.Device")?.GetProperty("RuntimePlatform", Stat);
            // Without a loadable Xamarin.Forms.Device type, or when it gives no string, OnPlatform
            // here always takes its Android values. The library reads Device.RuntimePlatform.
            return p?.GetValue(null) as string ?? "Android";
        }

        static string Idiom()
        {
            var p = FindType("Xamarin.Forms.Device")?.GetProperty("Idiom", Stat);
            // Likewise, a missing Device type makes OnIdiom take its Phone values here, where the
            // library reads Device.Idiom.
            return p?.GetValue(null)?.ToString() ?? "Phone";
        }

        /// <summary>&lt;OnPlatform x:TypeArguments="T"&gt;&lt;On Platform="iOS" Value=".."/&gt;&lt;/OnPlatform&gt; (and OnIdiom): evaluated at once to a T.</summary>
        object OnElement(XElement e, Type t, Ctx ctx)
        {
            bool platform = e.Name.LocalName == "OnPlatform";
            string current = platform ? RuntimePlatform() : Idiom();
            object Pick(string raw) => ConvertTo(EvalString(raw, e, ctx, null, null), t, null, e);
            foreach (var on in e.Elements().Where(c => c.Name.LocalName == "On"))
            {
                var names = ((string)on.Attribute("Platform") ?? "").Split(',').Select(s => s.Trim());
                if (!names.Any(n => string.Equals(n, current, StringComparison.OrdinalIgnoreCase))) continue;
                var v = on.Attribute("Value");
                if (v != null) return ConvertTo(EvalString(v.Value, on, ctx, null, null), t, null, on);
                var inner = on.Elements().FirstOrDefault(c => !IsPropertyElement(c)) ?? on.Elements().FirstOrDefault()?.Elements().FirstOrDefault();
                return inner == null ? DefaultOf(t) : ConvertTo(Build(inner, ctx), t, null, on);
            }
            var direct = e.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None && string.Equals(a.Name.LocalName, current, StringComparison.OrdinalIgnoreCase))
                         ?? e.Attribute("Default");
            return direct != null ? Pick(direct.Value) : DefaultOf(t);
        }

        static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        // ---------------------------------------------------------------- attributes

        HashSet<XNamespace> IgnorableNamespaces(XElement e)
        {
            var set = new HashSet<XNamespace> { McNs, "http://xamarin.com/schemas/2014/forms/design", "http://schemas.microsoft.com/expression/blend/2008" };
            for (var p = e; p != null; p = p.Parent)
            {
                var ig = (string)p.Attribute(XName.Get("Ignorable", McNs));
                if (ig == null) continue;
                foreach (var prefix in ig.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var ns = p.GetNamespaceOfPrefix(prefix);
                    if (ns != null) set.Add(ns);
                }
            }
            return set;
        }

        void ApplyAttribute(object obj, XElement e, XAttribute a, Ctx ctx, HashSet<XNamespace> ignorable)
        {
            var ns = a.Name.Namespace;
            var local = a.Name.LocalName;
            if (IsX(ns) || ignorable.Contains(ns)) return;                               // x:Name/x:Key/x:Class/... and design-time attributes
            try
            {
                Member m;
                if (local.Contains("."))
                {
                    int dot = local.LastIndexOf('.');
                    var ownerName = local.Substring(0, dot); var prop = local.Substring(dot + 1);
                    var owner = ns == XNamespace.None ? ResolveTypeLenient(e, ownerName) : ResolveType(ns, ownerName, e, null);
                    m = owner.IsInstanceOfType(obj) ? FindMember(obj.GetType(), prop) ?? FindAttached(owner, prop) : FindAttached(owner, prop);
                    if (m == null) throw new MissingMemberException(owner.FullName, prop);
                }
                else
                {
                    if (ns != XNamespace.None) return;                                       // unknown namespaced attribute: design-time noise
                    m = FindMember(obj.GetType(), local);
                    if (m == null) throw new MissingMemberException(obj.GetType().FullName, local);
                }
                if (m.Event != null) { HookEvent(obj, m.Event, a.Value.Trim(), e); return; }
                var value = EvalString(a.Value, e, ctx, obj, m);
                SetMember(obj, m, value, e, ctx);
            }
            catch (Exception ex) { throw Error(a, "<" + e.Name.LocalName + "> attribute " + local + "=\"" + a.Value + "\"", ex); }
        }

        void HookEvent(object obj, EventInfo ev, string handler, XElement e)
        {
            MethodInfo mi = null;
            int arity = ev.EventHandlerType.GetMethod("Invoke").GetParameters().Length;
            for (var t = root.GetType(); t != null && mi == null; t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                      .FirstOrDefault(x => x.Name == handler && x.GetParameters().Length == arity);
            if (mi == null) throw new MissingMethodException(root.GetType().FullName, handler);
            var d = mi.IsStatic ? Delegate.CreateDelegate(ev.EventHandlerType, mi, false) : Delegate.CreateDelegate(ev.EventHandlerType, root, mi, false);
            if (d == null) throw new ArgumentException("handler " + handler + " does not match event " + ev.Name + " (" + ev.EventHandlerType + ")");
            ev.GetAddMethod(true).Invoke(obj, new object[] { d });
        }

        /// <summary>A settable thing on an object: a bindable property (with its CLR wrapper if any), a CLR property, or an event.</summary>
        internal sealed class Member
        {
            public BindableProperty Bindable; public PropertyInfo Property; public EventInfo Event;
            public ICustomAttributeProvider Attributes;                                      // where a [TypeConverter] may sit
            public string Name;
            public Type Type => Bindable?.ReturnType ?? Property?.PropertyType ?? typeof(object);
        }

        static Member FindMember(Type t, string name)
        {
            var bp = StaticBindable(t, name);
            PropertyInfo pi = null;
            for (var c = t; c != null && pi == null; c = c.BaseType)
                pi = c.GetProperty(name, Inst | BindingFlags.DeclaredOnly);
            if (bp == null && pi == null)
            {
                EventInfo ev = null;
                for (var c = t; c != null && ev == null; c = c.BaseType)
                    ev = c.GetEvent(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                return ev == null ? null : new Member { Event = ev, Name = name };
            }
            return new Member { Bindable = bp, Property = pi, Attributes = pi, Name = name };
        }

        static BindableProperty StaticBindable(Type t, string name)
        {
            for (var c = t; c != null; c = c.BaseType)
            {
                var f = c.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(null) as BindableProperty;
                var p = c.GetProperty(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (p != null) return p.GetValue(null) as BindableProperty;
            }
            return null;
        }

        static Member FindAttached(Type owner, string name)
        {
            var bp = StaticBindable(owner, name);
            if (bp == null) return null;
            var getter = owner.GetMethod("Get" + name, Stat);
            return new Member { Bindable = bp, Attributes = getter, Name = owner.Name + "." + name };
        }

        void SetMember(object obj, Member m, object value, IXmlLineInfo li, Ctx ctx)
        {
            if (value == Unset) return;
            if (value is DynamicResourceRef dr)
            {
                var sdr = m.Bindable != null ? obj.GetType().GetMethod("SetDynamicResource", Inst, null, new[] { typeof(BindableProperty), typeof(string) }, null) : null;
                if (sdr != null) { sdr.Invoke(obj, new object[] { m.Bindable, dr.Key }); return; }
                if (!TryFindResource(dr.Key, ctx, out value)) return;                     // resolved once; a missing key leaves the default
            }
            if (value is BindingBase binding && !typeof(BindingBase).IsAssignableFrom(m.Type))
            {
                if (m.Bindable == null || !(obj is BindableObject tbo)) throw new InvalidOperationException("a binding needs a bindable property, " + m.Name + " is not one");
                tbo.SetBinding(m.Bindable, binding);
                return;
            }
            // Setter/Trigger Property="Name": the bindable property of the enclosing TargetType.
            if (m.Type == typeof(BindableProperty) && value is string pname) value = ResolveBindableProperty(pname, ctx, li);
            // Setter Value="..": converted to the type of the property the setter sets.
            else if (m.Name == "Value" && m.Type == typeof(object) && value is string sv && obj.GetType().GetProperty("Property", Inst)?.GetValue(obj) is BindableProperty target)
                value = ConvertTo(sv, target.ReturnType, null, li);
            var converted = ConvertTo(value, m.Type, m.Attributes, li);
            if (m.Bindable != null && obj is BindableObject bo && !m.Bindable.IsReadOnly) bo.SetValue(m.Bindable, converted);
            else if (m.Property != null && m.Property.SetMethod != null) m.Property.SetValue(obj, converted);
            else throw new InvalidOperationException("property " + m.Name + " cannot be set");
        }

        BindableProperty ResolveBindableProperty(string name, Ctx ctx, IXmlLineInfo li)
        {
            name = name.Trim();
            int dot = name.LastIndexOf('.');
            Type owner = null;
            if (dot > 0) { owner = ResolveTypeLenient(rootElement, name.Substring(0, dot)); name = name.Substring(dot + 1); }
            else
                foreach (var p in ctx.Parents?.All() ?? Enumerable.Empty<object>())
                    if (p?.GetType().GetProperty("TargetType", Inst)?.GetValue(p) is Type tt) { owner = tt; break; }
            if (owner == null) throw new InvalidOperationException("no TargetType to find property " + name + " on");
            return StaticBindable(owner, name) ?? throw new MissingFieldException(owner.FullName, name + "Property");
        }

        // ---------------------------------------------------------------- property elements and content

        void ApplyPropertyElement(object obj, XElement pe, Ctx ctx)
        {
            try
            {
                var local = pe.Name.LocalName; int dot = local.LastIndexOf('.');
                var owner = ResolveType(pe.Name.Namespace, local.Substring(0, dot), pe, null);
                var prop = local.Substring(dot + 1);
                var m = owner.IsInstanceOfType(obj) ? FindMember(obj.GetType(), prop) ?? FindAttached(owner, prop) : FindAttached(owner, prop);
                if (m == null || m.Event != null) throw new MissingMemberException(owner.FullName, prop);
                var items = pe.Nodes().Where(n => n is XElement || n is XText t && !string.IsNullOrWhiteSpace(t.Value)).ToList();
                SetFromNodes(obj, m, items, pe, ctx);
            }
            catch (Exception ex) { throw Error(pe, "property element <" + pe.Name.LocalName + ">", ex); }
        }

        void ApplyContent(object obj, XElement e, List<XNode> content, Ctx ctx)
        {
            var cp = ContentPropertyName(obj.GetType());
            if (cp != null)
            {
                var m = FindMember(obj.GetType(), cp) ?? throw Error(e, "content property " + cp + " not found on " + obj.GetType());
                SetFromNodes(obj, m, content, e, ctx);
                return;
            }
            foreach (var n in content)
            {
                if (!(n is XElement c)) throw Error(n, obj.GetType() + " has no content property for text");
                AddItem(obj, Build(c, ctx), c);
            }
        }

        /// <summary>One element assignable to the property: set it; otherwise add each to the collection the property holds.</summary>
        void SetFromNodes(object obj, Member m, List<XNode> nodes, XElement scope, Ctx ctx)
        {
            if (nodes.Count == 0) return;
            var type = m.Type;
            if (nodes.Count == 1)
            {
                var n = nodes[0];
                if (n is XText t) { SetMember(obj, m, t.Value.Trim(), n, ctx); return; }
                var c = (XElement)n;
                var vt = ElementValueType(c);
                bool assign = vt == null ? !IsCollectionType(type)
                    : type.IsAssignableFrom(vt) || !typeof(ResourceDictionary).IsAssignableFrom(type) && !IsCollectionType(type);
                if (assign) { SetMember(obj, m, Build(c, ctx), c, ctx); return; }
            }
            var coll = GetMemberValue(obj, m);
            if (coll == null)
            {
                var ctor = type.GetConstructor(Type.EmptyTypes);
                if (ctor == null || type.IsInterface || type.IsAbstract) throw Error(scope, m.Name + " holds no collection to add to");
                coll = ctor.Invoke(null);
                SetMember(obj, m, coll, scope, ctx);
            }
            var inner = ctx.With(coll);
            foreach (var n in nodes)
            {
                if (n is XElement c) AddItem(coll, Build(c, inner), c);
                else AddItem(coll, ((XText)n).Value.Trim(), n);
            }
        }

        static object GetMemberValue(object obj, Member m)
        {
            if (m.Property != null && m.Property.GetMethod != null) return m.Property.GetValue(obj);
            return m.Bindable != null && obj is BindableObject bo ? bo.GetValue(m.Bindable) : null;
        }

        static bool IsCollectionType(Type t) => t != typeof(string) && (typeof(IEnumerable).IsAssignableFrom(t));

        void AddItem(object coll, object item, XObject src)
        {
            try
            {
                if (coll is ResourceDictionary rd) { AddResource(rd, item, src as XElement); return; }
                foreach (var mi in AddMethods(coll.GetType()))
                {
                    var p = mi.GetParameters()[0].ParameterType;
                    if (item == null ? !p.IsValueType : p.IsInstanceOfType(item)) { mi.Invoke(coll, new[] { item }); return; }
                }
                if (coll is IList list) { list.Add(item); return; }
                throw new InvalidOperationException("cannot add " + (item?.GetType().Name ?? "null") + " to " + coll.GetType());
            }
            catch (Exception ex) { throw Error(src as IXmlLineInfo, "adding to " + coll.GetType().Name, ex); }
        }

        static IEnumerable<MethodInfo> AddMethods(Type t)
        {
            foreach (var mi in t.GetMethods(Inst).Where(x => x.Name == "Add" && x.GetParameters().Length == 1)) yield return mi;
            foreach (var i in t.GetInterfaces())
                foreach (var mi in i.GetMethods().Where(x => x.Name == "Add" && x.GetParameters().Length == 1)) yield return mi;
        }

        void AddResource(ResourceDictionary rd, object value, XElement src)
        {
            var key = src == null ? null : XAttr(src, "Key");
            if (key == null)
            {
                if (value is ResourceDictionary merged) { AddItem(rd.MergedDictionaries, merged, src); return; }
                if (value?.GetType().GetProperty("TargetType", Inst)?.GetValue(value) is Type tt) key = tt.FullName;        // implicit style
                else throw Error(src, "resource without x:Key");
            }
            rd.Add(key, value);
        }

        internal static string ContentPropertyName(Type t)
        {
            for (var b = t; b != null; b = b.BaseType)
                foreach (var a in b.GetCustomAttributes(false))
                    if (a.GetType().Name == "ContentPropertyAttribute")
                        return a.GetType().GetProperty("Name")?.GetValue(a) as string;
            return null;
        }

        // ---------------------------------------------------------------- markup extensions

        /// <summary>An attribute value: a plain string, or what the markup extension provides.</summary>
        object EvalString(string raw, XElement scope, Ctx ctx, object target, Member m)
        {
            if (raw.StartsWith("{}")) return raw.Substring(2);
            if (!MarkupParser.IsMarkup(raw)) return raw;
            return ProvideMarkup(MarkupParser.Parse(raw), scope, ctx, target, m);
        }

        object ProvideMarkup(MarkupNode node, XElement scope, Ctx ctx, object target, Member m)
        {
            int colon = node.Name.IndexOf(':');
            XNamespace ns = colon < 0 ? scope.GetDefaultNamespace() : scope.GetNamespaceOfPrefix(node.Name.Substring(0, colon))
                            ?? throw new InvalidOperationException("unknown xmlns prefix in {" + node.Name + "}");
            var name = colon < 0 ? node.Name : node.Name.Substring(colon + 1);
            string First() => node.Positional.FirstOrDefault() ?? node.Named.FirstOrDefault(n => n.Key == "Key" || n.Key == "Member" || n.Key == "Name" || n.Key == "TypeName").Value;

            if (IsX(ns))
                switch (name)
                {
                    case "Null": case "NullExtension": return null;
                    case "Static": case "StaticExtension": return StaticMember(First(), scope);
                    case "Type": case "TypeExtension": return ResolveTypeLenient(scope, First());
                    case "Reference": case "ReferenceExtension": return FindName(First(), ctx) ?? throw new InvalidOperationException("x:Reference " + First() + " not found");
                }
            if (ns == FormsNs)
                switch (name)
                {
                    case "StaticResource": case "StaticResourceExtension":
                        return TryFindResource(First(), ctx, out var res) ? res : throw new KeyNotFoundException("StaticResource not found for key " + First());
                    case "DynamicResource": case "DynamicResourceExtension": return new DynamicResourceRef { Key = First() };
                    case "OnPlatform": case "OnIdiom":
                    {
                        string current = name == "OnPlatform" ? RuntimePlatform() : Idiom();
                        var hit = node.Named.FirstOrDefault(n => string.Equals(n.Key, current, StringComparison.OrdinalIgnoreCase));
                        if (hit.Key == null) hit = node.Named.FirstOrDefault(n => n.Key == "Default");
                        if (hit.Key == null && node.Positional.Count > 0) return EvalString(node.Positional[0], scope, ctx, target, m);
                        return hit.Key == null ? Unset : EvalString(hit.Value, scope, ctx, target, m);
                    }
                }

            var type = ns == FormsNs ? TryResolveType(ns, name, scope) ?? ResolveType(ns, name + "Extension", scope, null)
                                     : TryResolveType(ns, name + "Extension", scope) ?? ResolveType(ns, name, scope, null);
            var obj = Activator.CreateInstance(type);
            var positionalName = obj is Binding || type.Name == "TemplateBinding" ? "Path" : ContentPropertyName(type);
            if (node.Positional.Count > 1 || node.Positional.Count == 1 && positionalName == null)
                throw new InvalidOperationException("{" + node.Name + "} takes no positional argument here");
            var args = new List<KeyValuePair<string, string>>(node.Named);
            if (node.Positional.Count == 1) args.Insert(0, new KeyValuePair<string, string>(positionalName, node.Positional[0]));
            foreach (var kv in args)
            {
                var pm = FindMember(type, kv.Key) ?? throw new MissingMemberException(type.FullName, kv.Key);
                var v = EvalString(kv.Value, scope, ctx, obj, pm);
                if (v is DynamicResourceRef dr) v = TryFindResource(dr.Key, ctx, out var r) ? r : null;
                if (v == Unset) continue;
                var cv = ConvertTo(v, pm.Type, pm.Attributes, scope);
                if (pm.Property?.SetMethod != null) pm.Property.SetValue(obj, cv);
                else if (pm.Bindable != null && obj is BindableObject bo) bo.SetValue(pm.Bindable, cv);
                else throw new InvalidOperationException(type.Name + "." + kv.Key + " cannot be set");
            }
            if (obj is Binding b && b.Path == null) b.Path = Binding.SelfPath;
            var provide = type.GetMethods(Inst).FirstOrDefault(x => x.Name == "ProvideValue" && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(IServiceProvider))
                          ?? type.GetInterfaces().SelectMany(i => i.GetMethods()).FirstOrDefault(x => x.Name == "ProvideValue" && x.GetParameters().Length == 1);
            if (provide == null || obj is BindingBase) return obj;
            return provide.Invoke(obj, new object[] { new ServiceProvider(this, target, m, scope) });
        }

        object StaticMember(string spec, XElement scope)
        {
            if (string.IsNullOrWhiteSpace(spec)) throw new InvalidOperationException("x:Static needs a member");
            int dot = spec.LastIndexOf('.');
            if (dot < 0) throw new InvalidOperationException("x:Static " + spec + " is not Type.Member");
            var type = ResolveTypeLenient(scope, spec.Substring(0, dot).Trim());
            var member = spec.Substring(dot + 1).Trim();
            var f = type.GetField(member, Stat);
            if (f != null) return f.GetValue(null);
            var p = type.GetProperty(member, Stat);
            if (p != null) return p.GetValue(null);
            throw new MissingMemberException(type.FullName, member);
        }

        object FindName(string name, Ctx ctx)
        {
            if (name == null) return null;
            var found = ctx.NameScope.FindByName(name);
            if (found == null && root is BindableObject bo && NameScope.GetNameScope(bo) is INameScope rs) found = rs.FindByName(name);
            return found;
        }

        bool TryFindResource(string key, Ctx ctx, out object value)
        {
            value = null;
            if (key == null) return false;
            foreach (var p in ctx.Parents?.All() ?? Enumerable.Empty<object>())
            {
                if (p is ResourceDictionary rd && rd.TryGetValue(key, out value)) return true;
                var rp = p?.GetType().GetProperty("Resources", Inst);
                if (rp != null && rp.PropertyType == typeof(ResourceDictionary) && rp.GetValue(p) is ResourceDictionary prd && prd.TryGetValue(key, out value)) return true;
            }
            if (root != null && !(ctx.Parents?.All().Contains(root) ?? false))
            {
                var rr = root.GetType().GetProperty("Resources", Inst);
                if (rr != null && rr.PropertyType == typeof(ResourceDictionary) && rr.GetValue(root) is ResourceDictionary rootRd && rootRd.TryGetValue(key, out value)) return true;
            }
            var app = FindType("Xamarin.Forms.Application")?.GetProperty("Current", Stat)?.GetValue(null);
            if (app != null && app.GetType().GetProperty("Resources", Inst)?.GetValue(app) is ResourceDictionary ard && ard.TryGetValue(key, out value)) return true;
            return false;
        }

        sealed class ServiceProvider : IServiceProvider, IProvideValueTarget, IRootObjectProvider, IXamlTypeResolver
        {
            readonly XamlBuilder b; readonly object target; readonly Member m; readonly XElement scope;
            public ServiceProvider(XamlBuilder b, object target, Member m, XElement scope) { this.b = b; this.target = target; this.m = m; this.scope = scope; }
            /// <summary>
            /// Only the four interfaces this class implements are served; a request for any other
            /// service gives null. The library's provider also supplies line info, the name scope
            /// and value converters to markup extensions.
            /// </summary>
            public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
            public object TargetObject => target;
            public object TargetProperty => (object)m?.Bindable ?? m?.Property;
            public object RootObject => b.root;
            public Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null) => ResolveTypeLenient(scope, qualifiedTypeName);
            public bool TryResolve(string qualifiedTypeName, out Type type)
            {
                try { type = ResolveTypeLenient(scope, qualifiedTypeName); return true; } catch { type = null; return false; }
            }
        }

        // ---------------------------------------------------------------- types

        static readonly Dictionary<string, Type> XTypes = new Dictionary<string, Type>
        {
            ["String"] = typeof(string), ["Double"] = typeof(double), ["Int32"] = typeof(int), ["Int64"] = typeof(long), ["Int16"] = typeof(short),
            ["Boolean"] = typeof(bool), ["Single"] = typeof(float), ["Object"] = typeof(object), ["Char"] = typeof(char), ["Byte"] = typeof(byte),
            ["Decimal"] = typeof(decimal), ["TimeSpan"] = typeof(TimeSpan), ["DateTime"] = typeof(DateTime), ["Uri"] = typeof(Uri), ["Null"] = typeof(object),
        };

        Type ElementType(XElement e)
        {
            var local = e.Name.LocalName;
            if (IsX(e.Name.Namespace)) return XTypes.TryGetValue(local, out var xt) ? xt : throw new InvalidOperationException("unsupported x:" + local);
            return ResolveType(e.Name.Namespace, local, e, XAttr(e, "TypeArguments"));
        }

        /// <summary>The type of value an element produces (OnPlatform&lt;T&gt; gives T), or null when unknown.</summary>
        Type ElementValueType(XElement e)
        {
            try
            {
                var t = ElementType(e);
                if (t.IsGenericType && (t.GetGenericTypeDefinition().Name == "OnPlatform`1" || t.GetGenericTypeDefinition().Name == "OnIdiom`1")) return t.GetGenericArguments()[0];
                return t;
            }
            catch { return null; }
        }

        static Type ResolveTypeLenient(XElement scope, string qualified)
        {
            qualified = qualified.Trim();
            int colon = qualified.IndexOf(':');
            if (colon > 0)
            {
                var ns = scope.GetNamespaceOfPrefix(qualified.Substring(0, colon)) ?? throw new InvalidOperationException("unknown xmlns prefix in " + qualified);
                return ResolveType(ns, qualified.Substring(colon + 1), scope, null);
            }
            var t = TryResolveType(scope.GetDefaultNamespace(), qualified, scope);
            if (t != null) return t;
            // Unprefixed owner outside the forms namespace (e.g. "BiDi.Width"): try each clr-namespace declared in scope.
            for (var p = scope; p != null; p = p.Parent)
                foreach (var a in p.Attributes().Where(a => a.IsNamespaceDeclaration))
                    if ((t = TryResolveType(a.Value, qualified, scope)) != null) return t;
            throw new TypeLoadException("type " + qualified + " not found");
        }

        static Type ResolveType(XNamespace ns, string name, XElement scope, string typeArgs)
        {
            if (!string.IsNullOrWhiteSpace(typeArgs))
            {
                var args = typeArgs.Split(',').Select(a => a.Trim()).Select(a => a.StartsWith("x:") && XTypes.TryGetValue(a.Substring(2), out var xt) ? xt : ResolveTypeLenient(scope, a)).ToArray();
                var def = TryResolveType(ns, name + "`" + args.Length, scope) ?? throw new TypeLoadException("generic type " + name + " not found in " + ns);
                return def.MakeGenericType(args);
            }
            if (IsX(ns) && XTypes.TryGetValue(name, out var x)) return x;
            return TryResolveType(ns, name, scope) ?? throw new TypeLoadException("type " + name + " not found for xmlns '" + ns.NamespaceName + "'");
        }

        static Type TryResolveType(XNamespace ns, string name, XElement scope)
        {
            name = name.Replace('.', '+');
            var uri = ns.NamespaceName;
            // The forms namespace maps only to the Xamarin.Forms CLR namespace here. No
            // XmlnsDefinitionAttribute is read, so a type the library maps into this xmlns from
            // another CLR namespace is not found.
            if (uri == FormsNs)
                return FindType("Xamarin.Forms." + name);
            if (uri.StartsWith("clr-namespace:") || uri.StartsWith("using:"))
            {
                var rest = uri.Substring(uri.IndexOf(':') + 1);
                string clrNs = rest, asm = null;
                int semi = rest.IndexOf(';');
                if (semi >= 0)
                {
                    clrNs = rest.Substring(0, semi);
                    var a = rest.Substring(semi + 1).Trim();
                    if (a.StartsWith("assembly=")) asm = a.Substring(9).Trim();
                }
                if (asm != null) TryLoad(asm);
                // The type is looked up in every loaded assembly whether or not assembly= is
                // given; assembly= only triggers loading first. The library looks in the named
                // assembly, or in the page's own assembly when none is named.
                return FindType(clrNs.Trim() + "." + name);
            }
            return null;
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static bool referencesLoaded;
        static readonly HashSet<string> triedAssemblies = new HashSet<string>();

        static void TryLoad(string asm)
        {
            lock (triedAssemblies) if (!triedAssemblies.Add(asm)) return;
            try
            {
                if (AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == asm)) return;
                Assembly.Load(new AssemblyName(asm));
                lock (typeCache) foreach (var k in typeCache.Where(kv => kv.Value == null).Select(kv => kv.Key).ToList()) typeCache.Remove(k);
            }
            catch { }
        }

        /// <summary>A type by full name in any loaded assembly (assemblies referenced by the app are loaded on first miss).</summary>
        internal static Type FindType(string fullName)
        {
            lock (typeCache)
            {
                if (typeCache.TryGetValue(fullName, out var t)) return t;
                t = Search(fullName);
                // On the first miss, every assembly reachable by references from the loaded ones
                // is loaded, and then every dll in the base directory. After that the search is
                // repeated once. The library loads no assemblies this way; it resolves through the
                // assembly the xmlns names.
                if (t == null && !referencesLoaded)
                {
                    referencesLoaded = true;
                    var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
                    var seen = new HashSet<string>(queue.Select(a => a.FullName));
                    while (queue.Count > 0)
                        foreach (var r in queue.Dequeue().GetReferencedAssemblies())
                            if (seen.Add(r.FullName)) try { queue.Enqueue(Assembly.Load(r)); } catch { }
                    // Assemblies next to the program that no compiled code references (used from XAML only).
                    var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
                    try
                    {
                        foreach (var dll in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                            try { var an = AssemblyName.GetAssemblyName(dll); if (!loaded.Contains(an.Name)) Assembly.Load(an); } catch { }
                    }
                    catch { }
                    t = Search(fullName);
                }
                if (t != null || referencesLoaded) typeCache[fullName] = t;      // misses are remembered once every referenced assembly is loaded
                return t;
            }
        }

        static Type Search(string fullName)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                var t = a.GetType(fullName, false);
                if (t != null) return t;
            }
            return null;
        }

        // ---------------------------------------------------------------- value conversion

        internal static object ConvertTo(object value, Type type, ICustomAttributeProvider member, IXmlLineInfo li)
        {
            if (value == null) return null;
            if (type == typeof(object) || type.IsInstanceOfType(value)) return value;
            var u = Nullable.GetUnderlyingType(type) ?? type;
            if (value is string s)
            {
                if (u == typeof(Type))                                                            // TargetType="Image", "local:Foo"
                {
                    var scope = li as XElement ?? (li as XAttribute)?.Parent;
                    return scope != null ? ResolveTypeLenient(scope, s) : FindType(s.Trim()) ?? throw new TypeLoadException(s);
                }
                var conv = ConverterOn(member) ?? ConverterOn(u);
                if (conv != null)
                {
                    if (conv is Xamarin.Forms.TypeConverter xf) return xf.ConvertFromInvariantString(s);
                    if (conv is System.ComponentModel.TypeConverter sc) return sc.ConvertFromInvariantString(s);
                    var m = conv.GetType().GetMethod("ConvertFromInvariantString", new[] { typeof(string) });
                    if (m != null) return m.Invoke(conv, new object[] { s });
                }
                s = s.Trim();
                if (u.IsEnum) return Enum.Parse(u, s.StartsWith(u.Name + ".") ? s.Substring(u.Name.Length + 1) : s, true);
                if (u == typeof(bool)) return bool.Parse(s);
                // Any double-typed value that is not an invariant number goes through
                // FontSizeConverter here (for example "Large"). The library applies that converter
                // only where a [TypeConverter] on the property asks for it.
                if (u == typeof(double) && !double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                {
                    var fs = FindType("Xamarin.Forms.FontSizeConverter");
                    if (fs != null) return ((Xamarin.Forms.TypeConverter)Activator.CreateInstance(fs)).ConvertFromInvariantString(s);
                }
                if (u.IsPrimitive || u == typeof(decimal)) return Convert.ChangeType(s, u, CultureInfo.InvariantCulture);
                if (u == typeof(TimeSpan)) return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
                if (u == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture);
                if (u == typeof(Uri)) return new Uri(s, UriKind.RelativeOrAbsolute);
                var named = (object)u.GetField(s, Stat)?.GetValue(null) ?? u.GetProperty(s, Stat)?.GetValue(null);        // Color.White, Easing.SinOut
                if (named != null && u.IsInstanceOfType(named)) return named;
                var byName = FindType(u.Namespace + "." + u.Name + "TypeConverter") ?? FindType(u.Namespace + "." + u.Name + "Converter");
                if (byName != null && Activator.CreateInstance(byName) is System.ComponentModel.TypeConverter tc) return tc.ConvertFromInvariantString(s);
                var fromFile = u.GetMethod("FromFile", Stat, null, new[] { typeof(string) }, null);                       // ImageSource
                if (fromFile != null && u.IsAssignableFrom(fromFile.ReturnType)) return fromFile.Invoke(null, new object[] { s });
                var ctor = u.GetConstructor(new[] { typeof(string) });
                if (ctor != null) return ctor.Invoke(new object[] { s });
                throw new InvalidCastException("cannot convert \"" + s + "\" to " + u);
            }
            var op = Implicit(value.GetType(), u, value.GetType()) ?? Implicit(u, u, value.GetType());
            if (op != null) return op.Invoke(null, new[] { value });
            if (u == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
            if ((u.IsPrimitive || u == typeof(decimal)) && value is IConvertible) return Convert.ChangeType(value, u, CultureInfo.InvariantCulture);
            if (u.IsEnum && value is IConvertible) return Enum.ToObject(u, value);
            return value;                                                                          // the setter has the last word
        }

        static MethodInfo Implicit(Type on, Type to, Type from) =>
            on.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && to.IsAssignableFrom(m.ReturnType)
                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));

        static object ConverterOn(ICustomAttributeProvider p)
        {
            if (p == null) return null;
            foreach (var a in p.GetCustomAttributes(true))
            {
                if (a.GetType().Name != "TypeConverterAttribute") continue;
                var tn = a.GetType().GetProperty("ConverterTypeName")?.GetValue(a) as string;
                if (string.IsNullOrEmpty(tn)) continue;
                var t = Type.GetType(tn, false) ?? FindType(tn.Split(',')[0].Trim());
                if (t != null) return Activator.CreateInstance(t);
            }
            return null;
        }
    }
}
