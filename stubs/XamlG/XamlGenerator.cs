// Stand-in for Xamarin.Forms' XamlG build step: for each .xaml with x:Class, a partial class with
// its x:Name fields and InitializeComponent, which loads the .xaml at run time through the stand-in's LoadFromXaml.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;

namespace XamlG
{
    [Generator]
    public class XamlGenerator : IIncrementalGenerator
    {
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const string XNs = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string XNs2006 = "http://schemas.microsoft.com/winfx/2006/xaml";

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider.Where(f => f.Path.EndsWith(".xaml")).Combine(context.CompilationProvider);
            context.RegisterSourceOutput(files, (spc, pair) =>
            {
                var file = pair.Left;
                var text = file.GetText(spc.CancellationToken)?.ToString();
                if (string.IsNullOrEmpty(text)) return;
                XDocument doc;
                try { doc = XDocument.Parse(text); } catch { return; }
                var cls = (string)doc.Root.Attribute(XName.Get("Class", XNs)) ?? (string)doc.Root.Attribute(XName.Get("Class", XNs2006));
                if (string.IsNullOrEmpty(cls)) return;
                int dot = cls.LastIndexOf('.');
                string ns = dot > 0 ? cls.Substring(0, dot) : null, name = cls.Substring(dot + 1);

                // members that the class's own code already declares are not generated again
                var members = pair.Right.GetTypeByMetadataName(cls)?.GetMembers() ?? System.Collections.Immutable.ImmutableArray<ISymbol>.Empty;
                var existing = new HashSet<string>(members.Select(m => m.Name));
                var fields = new List<KeyValuePair<string, string>>();   // declared here
                var assigned = new List<KeyValuePair<string, string>>(); // set after loading
                foreach (var el in doc.Root.Descendants())
                {
                    var xName = (string)el.Attribute(XName.Get("Name", XNs)) ?? (string)el.Attribute(XName.Get("Name", XNs2006));
                    if (string.IsNullOrEmpty(xName) || assigned.Any(f => f.Key == xName)) continue;
                    var own = members.OfType<IFieldSymbol>().FirstOrDefault(m => m.Name == xName);
                    if (own != null) { assigned.Add(new KeyValuePair<string, string>(xName, own.Type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat))); continue; }
                    if (existing.Contains(xName)) continue;
                    var type = TypeOf(el.Name);
                    if (type == null) continue;
                    fields.Add(new KeyValuePair<string, string>(xName, type));
                    assigned.Add(new KeyValuePair<string, string>(xName, type));
                }

                var sb = new StringBuilder("// generated from " + System.IO.Path.GetFileName(file.Path) + "\n");
                if (ns != null) sb.Append("namespace ").Append(ns).Append(" {\n");
                sb.Append("partial class ").Append(name).Append(" {\n");
                foreach (var f in fields) sb.Append("    private ").Append(f.Value).Append(' ').Append(f.Key).Append(";\n");
                if (existing.Contains("InitializeComponent")) { sb.Append("}\n"); if (ns != null) sb.Append("}\n"); spc.AddSource(cls + ".xaml.g.cs", sb.ToString()); return; }
                sb.Append("    private void InitializeComponent() {\n");
                sb.Append("        global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(").Append(name).Append("));\n");
                foreach (var f in assigned)
                    sb.Append("        ").Append(f.Key).Append(" = global::Xamarin.Forms.NameScopeExtensions.FindByName<")
                      .Append(f.Value).Append(">(this, \"").Append(f.Key).Append("\");\n");
                sb.Append("    }\n}\n");
                if (ns != null) sb.Append("}\n");
                spc.AddSource(cls + ".xaml.g.cs", sb.ToString());
            });
        }

        static string TypeOf(XName tag)
        {
            string local = tag.LocalName;
            if (local.Contains(".")) return null; // a property element
            string ns = tag.NamespaceName;
            if (ns == FormsNs) return "global::Xamarin.Forms." + local;
            if (ns == "http://xamarin.com/schemas/2020/toolkit") return "global::Xamarin.CommunityToolkit.UI.Views." + local;
            if (ns.StartsWith("clr-namespace:"))
            {
                var clr = ns.Substring("clr-namespace:".Length).Split(';')[0];
                return "global::" + (clr.Length > 0 ? clr + "." : "") + local;
            }
            return null;
        }
    }
}
