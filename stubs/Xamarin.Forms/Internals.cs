// Stand-in for Xamarin.Forms: Internals (NameScope, IDataTemplate, PreserveAttribute, ResourceLoader), NameScopeExtensions, XamlCompilation and XamlFilePath attributes
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }

    public class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);
        readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            if (bindable.GetValue(NameScopeProperty) == null) bindable.SetValue(NameScopeProperty, value);
        }

        /// <summary>
        /// A null name gives null in this stub; the Xamarin.Forms NameScope passes it straight to
        /// its dictionary lookup, which throws ArgumentNullException.
        /// </summary>
        public object FindByName(string name) => name != null && _names.TryGetValue(name, out var o) ? o : null;

        public void RegisterName(string name, object scopedElement)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (_names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope", nameof(name));
            _names[name] = scopedElement;
        }

        public void UnregisterName(string name) { if (name != null) _names.Remove(name); }
    }

    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
        public PreserveAttribute() { }
        public PreserveAttribute(bool allMembers, bool conditional) { AllMembers = allMembers; Conditional = conditional; }
    }

    public static class ResourceLoader
    {
        public sealed class ResourceLoadingQuery
        {
            public AssemblyName AssemblyName { get; set; }
            public string ResourcePath { get; set; }
            public object Instance { get; set; }
        }

        public sealed class ResourceLoadingResponse
        {
            public string ResourceContent { get; set; }
            public bool UseDesignProperties { get; set; }
        }

        public static Func<ResourceLoadingQuery, ResourceLoadingResponse> ResourceProvider2 { get; set; }

        /// <summary>True when a resource provider (a previewer) would supply the page's XAML; none is installed here.</summary>
        public static bool CanProvideContentFor(ResourceLoadingQuery rlq) => ResourceProvider2?.Invoke(rlq) != null;
    }
}

namespace Xamarin.Forms
{
    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }
}

namespace Xamarin.Forms.Xaml
{
    [Flags]
    public enum XamlCompilationOptions { Skip = 1 << 0, Compile = 1 << 1 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public string FilePath { get; }
        public XamlFilePathAttribute([System.Runtime.CompilerServices.CallerFilePath] string filePath = "") { FilePath = filePath; }
    }
}
