/*
 * Checks, without running WPF, that each view Caliburn would pick for a view model binds members
 * that the model actually has. The test maps x:Class names to XAML files across the listed source
 * folders. It pairs each view model with its conventional view name and with any view an
 * integration registers through AddOptionsPage. Check walks each view's element tree, following
 * DataContext changes into nested scopes and resolving paths with Resolve and Member. It counts
 * bound properties and attached actions and collects every mismatch, so one failure lists them
 * all. Types also serves BuilderTests by returning only the types that load without WPF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace IntegrationBuilder.Tests
{
    /// <summary>
    /// WPF does not run here, so each page is read, not shown: the view that Caliburn locates for a
    /// view model (by name, or by the context an integration page is registered with) must bind the
    /// data its view model offers (or its actions, where it offers nothing to edit), and every binding path, x:Name convention and Message.Attach target it uses must
    /// name a member of the object it binds to.
    /// </summary>
    public class ViewBindingTests
    {
        /// <summary>
        /// XML namespaces that attribute names are matched in: Caliburn's for Message.Attach and
        /// View.Model, and XAML's for x:Class and x:Name.
        /// </summary>
        private const string Cal = "http://www.caliburnproject.org";
        private const string X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Source folders under the repository root, each searched below its src folder; the first
        /// also marks the root and holds the integration view models.
        /// </summary>
        private static readonly string[] Parts =
        {
            "008_SeagullIntegrationUIBuilderMain", "018_SeagullIntegrationUIMessaging",
            "024_SeagullIntegrationUIManagement", "029_SeagullIntegrationUICloudStorage",
            "013_SeagullAdministrationModuleSyste", "015_SeagullAdministrationModuleSecur",
        };

        /// <summary>
        /// Assemblies loaded by name for their view models; all are merged into one list, so their
        /// order does not pair them with Parts.
        /// </summary>
        private static readonly string[] Assemblies =
        {
            "IntegrationBuilder", "Seagull.IntegrationUI.Messaging", "Seagull.IntegrationUI.Management",
            "Seagull.IntegrationUI.CloudStorage", "Seagull.Administration.Module.SystemDb",
            "Seagull.Administration.Module.Security",
        };

        [Fact]
        public void EachLocatedViewBindsItsViewModelByTheNamesOfItsMembers()
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until the first source folder is found beneath it.
            while (!Directory.Exists(Path.Combine(root, Parts[0])))
            {
                root = Path.GetDirectoryName(root);
            }

            var views = new Dictionary<string, string>();
            foreach (var file in Parts.SelectMany(p => Directory.GetFiles(Path.Combine(root, p, "src"), "*.xaml", SearchOption.AllDirectories)))
            {
                // Only files with an x:Class are views that can be located; .2.xaml files are
                // skipped, and a later file with the same class replaces an earlier one.
                var viewClass = (string)XDocument.Load(file).Root.Attribute(XName.Get("Class", X));
                if (!file.EndsWith(".2.xaml") && viewClass != null)
                {
                    views[viewClass] = file;
                }
            }

            var pages = new List<Tuple<Type, string>>();
            var viewModels = Assemblies.SelectMany(Types).Where(t => t.Name.EndsWith("ViewModel") && !t.IsInterface).ToList();
            foreach (var viewModel in viewModels)
            {
                // The conventional view: ViewModels becomes Views in the namespace and the
                // trailing Model is cut, so A.ViewModels.FooViewModel maps to A.Views.FooView.
                var name = viewModel.FullName.Replace(".ViewModels.", ".Views.");
                pages.Add(Tuple.Create(viewModel, name.Substring(0, name.Length - "Model".Length)));
            }

            // Integration pages: AddOptionsPage(name, typeof(View)) shows the integration's view model
            // in that view, found in the integration's own views folder first.
            foreach (var file in Directory.GetFiles(Path.Combine(root, Parts[0], "src", "ViewModels", "Integrations"), "*ViewModel.cs"))
            {
                var viewModel = viewModels.Single(t => t.Name == Path.GetFileNameWithoutExtension(file));
                // Group 2 is the view's simple type name inside typeof(...), with any namespace
                // prefix left in group 1; [^;]* lets the match span the arguments before it,
                // within one statement.
                foreach (Match page in Regex.Matches(File.ReadAllText(file), @"AddOptionsPage\([^;]*typeof\(\s*([\w.]*?)(\w+)\s*\)"))
                {
                    // A view in the integration's own folder, Views.Integrations followed by the
                    // view model's name without ViewModel, wins; otherwise exactly one view
                    // anywhere must carry the name, since Single throws on none or several.
                    var folder = ".Views.Integrations." + viewModel.Name.Replace("ViewModel", "") + ".";
                    var candidates = views.Keys.Where(v => v.EndsWith("." + page.Groups[2].Value)).ToList();
                    pages.Add(Tuple.Create(viewModel, candidates.FirstOrDefault(v => v.Contains(folder)) ?? candidates.Single()));
                }
            }

            var faults = new List<string>();
            // Pairs whose view name matches no x:Class are skipped, so a view model without a view
            // is not a fault.
            foreach (var page in pages.Where(p => views.ContainsKey(p.Item2)))
            {
                int bound = 0, actions = 0;
                Check(XDocument.Load(views[page.Item2]).Root, page.Item1, faults, Path.GetFileName(views[page.Item2]), ref bound, ref actions);
                // A view that binds no property is a fault only when the model has data of its own
                // and either the view attaches no action or the model has a settable property to
                // edit; a page of actions over read-only data may bind nothing.
                if (bound == 0 && Own(page.Item1).Any() && (actions == 0 || Own(page.Item1).Any(p => p.GetSetMethod() != null)))
                {
                    faults.Add(Path.GetFileName(views[page.Item2]) + ": binds nothing of " + page.Item1.Name);
                }
            }

            // All faults are joined into the assertion message.
            Assert.True(faults.Count == 0, string.Join(Environment.NewLine, faults));
        }

        private static void Check(XElement element, Type model, List<string> faults, string view, ref int bound, ref int actions)
        {
            var name = element.Name.LocalName;
            // Templates, resources, styles and setters bind other data than the page, so their
            // whole subtree is skipped.
            if (name.EndsWith("Template") || name.EndsWith(".Resources") || name == "Style" || name == "Setter")
            {
                return;
            }

            // scope is the type that child elements are checked against; attributes below may
            // change it, while this element's own attributes always resolve against model.
            Type scope = model;
            foreach (var attribute in element.Attributes())
            {
                var value = attribute.Value.Trim();
                string path = null;
                if (attribute.Name.LocalName.EndsWith("Binding"))
                {
                    continue; // a column's or item's binding: it binds the row, not the page
                }

                // Bindings with ElementName, RelativeSource or Source bind something other than
                // the data context and are not checked.
                if (value.StartsWith("{Binding") && !Regex.IsMatch(value, @"\b(ElementName|RelativeSource|Source)\s*="))
                {
                    // The path is the Path= argument, else the first argument without =, else
                    // empty; {Binding Name, Mode=TwoWay} gives Name, and {Binding} gives the empty
                    // path that binds the context itself.
                    var arguments = value.Substring("{Binding".Length).TrimEnd('}').Split(',').Select(a => a.Trim()).ToList();
                    path = arguments.Where(a => a.StartsWith("Path=")).Select(a => a.Substring(5)).FirstOrDefault()
                           ?? arguments.FirstOrDefault(a => a.Length > 0 && !a.Contains("=")) ?? string.Empty;
                }
                else if (name == "Binding" && attribute.Name.LocalName == "Path")
                {
                    // The element form <Binding Path=...> gives its path directly.
                    path = value;
                }
                else if (attribute.Name == XName.Get("Name", X) && Member(model, value.Split('_')[0]) != null)
                {
                    // An x:Name whose part before the first _ names a member follows Caliburn's
                    // convention, where Owner_Name binds Owner.Name; names that match no member
                    // are ordinary names and go unchecked.
                    path = value.Replace('_', '.');
                }
                else if (attribute.Name == XName.Get("Message.Attach", Cal))
                {
                    // Each ;-separated message is cut down to its method name: text up to [Action
                    // is dropped, then the argument list and the closing bracket, so [Event Click]
                    // = [Action Save($this)] gives Save.
                    foreach (var action in value.Split(';').Select(a => Regex.Replace(a, @"^.*\[Action\s+", "").Trim()))
                    {
                        var method = action.Split('(')[0].Trim().TrimEnd(']').Trim();
                        // Every overload with the name counts as an attached action, and a name
                        // with no method at all is a fault.
                        actions += model.GetMethods().Count(m => m.Name == method);
                        if (model.GetMethods().All(m => m.Name != method))
                        {
                            faults.Add(view + ": Message.Attach " + method + " is no method of " + model.Name);
                        }
                    }
                }

                if (path == null)
                {
                    // A DataContext set some other way makes object the scope of the children,
                    // where Resolve accepts any path; other unchecked attributes leave the scope
                    // as it is.
                    scope = attribute.Name.LocalName == "DataContext" ? typeof(object) : scope;
                    continue;
                }

                var type = Resolve(model, path);
                // A binding counts as data when its first step is a property of the model or it
                // binds the context itself, and counts as an action when the whole path names a
                // method.
                bound += Member(model, path.Split('.')[0]) is PropertyInfo || path.Length == 0 ? 1 : 0;
                actions += Member(model, path) is MethodInfo ? 1 : 0;
                // Resolve returns null only when a step names no member, which is what makes a
                // fault.
                if (type == null)
                {
                    faults.Add(view + ": " + attribute.Name.LocalName + " binds " + path + ", not a member of " + model.Name);
                }
                else if (attribute.Name.LocalName == "DataContext")
                {
                    // A checked DataContext binding makes the resolved type the scope of the
                    // children.
                    scope = type;
                }
                else if (attribute.Name == XName.Get("View.Model", Cal))
                {
                    // An element that hosts another view model through View.Model shows that
                    // model's own view, so its children are not checked against this model.
                    scope = null;
                }
            }

            foreach (var child in scope == null ? Enumerable.Empty<XElement>() : element.Elements())
            {
                Check(child, scope, faults, view, ref bound, ref actions);
            }
        }

        /// <summary>The type a binding path ends at (object where it cannot be followed), or null.</summary>
        private static Type Resolve(Type type, string path)
        {
            // Steps are followed through property types; empty steps from a leading or doubled dot
            // are skipped, so the empty path returns the starting type.
            foreach (var part in path.Split('.').Where(p => p.Length > 0))
            {
                // Attached-property steps in parentheses, indexer steps, an object type, and a
                // member missing from an interface stop the walk with object, as unknown rather
                // than as a fault.
                if (part.StartsWith("(") || part.StartsWith("[") || type == typeof(object) || type.IsInterface && Member(type, part) == null)
                {
                    return typeof(object);
                }

                // An indexed step such as Items[0] is looked up by the name before the bracket.
                var member = Member(type, part.Split('[')[0]);
                if (member == null)
                {
                    return null;
                }

                try
                {
                    // A method step ends at object, and any later step is then accepted by the
                    // check above.
                    type = (member as PropertyInfo)?.PropertyType ?? typeof(object);
                }
                catch (FileNotFoundException)
                {
                    return typeof(object); // a WPF type, which Mono lacks
                }
            }

            return type;
        }

        /// <summary>The data a view model has of its own to show (not its base types' from other assemblies, a page id or a help topic).</summary>
        private static IEnumerable<PropertyInfo> Own(Type viewModel)
        {
            // Properties declared in another assembly's base types, and ID and HelpIndex, do not
            // count as the model's own data.
            return viewModel.GetProperties().Where(p => p.DeclaringType.Assembly == viewModel.Assembly && p.Name != "ID" && p.Name != "HelpIndex");
        }

        /// <summary>The types that load here: views need WPF, view models do not.</summary>
        internal static IEnumerable<Type> Types(string assembly)
        {
            try
            {
                // When some types fail to load, the exception's partial type array is used
                // instead, with its null entries dropped.
                return Assembly.Load(assembly).GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static MemberInfo Member(Type type, string name)
        {
            // Properties are looked up before methods and the first match by name is taken, so
            // overloaded names resolve to a single member instead of failing.
            return (MemberInfo)type.GetProperties().FirstOrDefault(p => p.Name == name) ?? type.GetMethods().FirstOrDefault(m => m.Name == name);
        }
    }
}
