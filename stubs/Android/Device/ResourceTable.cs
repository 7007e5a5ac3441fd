// Stand-in for Android's compiled resources (aapt's resource table and the framework's lookups): resource ids come
// from the `Resource` classes of the loaded app assemblies, and layouts, menus, values, drawables and assets from
// their embedded files named Resources/<folder>/<name>.<ext> (and Assets/<path>).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.App
{
    internal static class ResourceTable
    {
        static readonly object Gate = new object();
        static readonly HashSet<Assembly> Scanned = new HashSet<Assembly>();
        static readonly List<Assembly> Apps = new List<Assembly>();
        static readonly Dictionary<(string, int), string> Names = new Dictionary<(string, int), string>();
        static readonly Dictionary<(string, string), int> Values = new Dictionary<(string, string), int>();
        static readonly Dictionary<string, Type> ViewTypes = new Dictionary<string, Type>();
        static Dictionary<(string, string), XElement> _values;
        internal static Assembly AppAssembly;

        internal static void Reset()
        {
            lock (Gate)
            {
                Scanned.Clear(); Apps.Clear(); Names.Clear(); Values.Clear(); ViewTypes.Clear();
                _values = null;
                AppAssembly = null;
            }
        }

        /// <summary>The loaded assemblies built against this stand-in, libraries before the app.</summary>
        internal static List<Assembly> Assemblies
        {
            get { lock (Gate) { Scan(); return Apps.OrderBy(a => a == AppAssembly ? 1 : 0).ToList(); } }
        }

        internal static IEnumerable<Type> Types(Assembly asm)
        {
            try { return asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        internal static IEnumerable<Type> ActivityTypes => Assemblies.SelectMany(Types).Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract);

        static void Scan()
        {
            var self = typeof(ResourceTable).Assembly;
            var selfName = self.GetName().Name;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || !Scanned.Add(asm)) continue;
                if (asm != self && asm.GetReferencedAssemblies().All(r => r.Name != selfName)) continue;
                Apps.Add(asm);
                _values = null;
                foreach (var type in Types(asm).Where(t => t.Name == "Resource" && !t.IsNested))
                    foreach (var kind in type.GetNestedTypes())
                        foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        {
                            var key = kind.Name.ToLowerInvariant();
                            var value = (int)field.GetValue(null);
                            Names.TryAdd((key, value), field.Name);
                            Values.TryAdd((key, field.Name), value);
                        }
            }
        }

        /// <summary>The name of a resource id of a kind (id, layout, string, drawable, color, style, menu...), or null.</summary>
        internal static string Name(string kind, int id)
        {
            lock (Gate)
            {
                if (Names.TryGetValue((kind, id), out var name)) return name;
                Scan();
                return Names.TryGetValue((kind, id), out name) ? name : null;
            }
        }

        static int Value(string kind, string name)
        {
            lock (Gate)
            {
                if (Values.TryGetValue((kind, name), out var value)) return value;
                Scan();
                return Values.TryGetValue((kind, name), out value) ? value
                    : throw new InflateException("@" + kind + "/" + name + " is in no Resource class of the app");
            }
        }

        internal static Resources.NotFoundException NotFound(int id) => new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));

        /// <summary>The id a reference such as @+id/name, @layout/name or @drawable/name stands for.</summary>
        internal static int RefValue(string reference)
        {
            var r = reference.TrimStart('@', '+');
            var slash = r.IndexOf('/');
            if (!reference.StartsWith("@") || slash < 0) throw new InflateException("Not a resource reference: " + reference);
            return Value(r.Substring(0, slash), r.Substring(slash + 1));
        }

        /// <summary>The embedded Resources/&lt;folder&gt;[-qualifier]/&lt;name&gt;.* of the app, else of a library.</summary>
        static (Assembly, string) Find(string folder, string name)
        {
            foreach (var asm in Enumerable.Reverse(Assemblies))
            {
                var hit = asm.GetManifestResourceNames()
                    .Select(n => (n, p: n.Replace('\\', '/').Split('/')))
                    .Where(x => x.p.Length == 3 && x.p[0] == "Resources" && (x.p[1] == folder || x.p[1].StartsWith(folder + "-"))
                        && System.IO.Path.GetFileNameWithoutExtension(x.p[2]) == name)
                    .OrderBy(x => x.p[1] == folder ? 0 : 1).FirstOrDefault();
                if (hit.n != null) return (asm, hit.n);
            }
            return (null, null);
        }

        static XDocument LoadXml(string kind, int id)
        {
            var name = Name(kind, id) ?? throw NotFound(id);
            var (asm, resource) = Find(kind, name);
            if (asm == null) throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + ": no file for @" + kind + "/" + name);
            using (var s = asm.GetManifestResourceStream(resource)) return XDocument.Load(s);
        }

        static XElement ValueElement(string kind, string name)
        {
            lock (Gate)
            {
                if (_values == null)
                {
                    _values = new Dictionary<(string, string), XElement>();
                    foreach (var asm in Assemblies)
                        foreach (var resource in asm.GetManifestResourceNames().Where(n => n.Replace('\\', '/').StartsWith("Resources/values/")))
                            using (var s = asm.GetManifestResourceStream(resource))
                                foreach (var e in XDocument.Load(s).Root.Elements())
                                    _values[(e.Name.LocalName, (string)e.Attribute("name"))] = e;
                }
                return _values.TryGetValue((kind, name), out var element) ? element : null;
            }
        }

        internal static string String(int id) => StringByName(Name("string", id) ?? throw NotFound(id));

        static string StringByName(string name)
        {
            var s = (ValueElement("string", name) ?? throw new Resources.NotFoundException("No value for @string/" + name)).Value.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            var text = new StringBuilder();
            for (var i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { text.Append(s[i]); continue; }
                var c = s[++i];
                text.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
            }
            return text.ToString();
        }

        /// <summary>An attribute's text: @string/name read from the values, anything else as it stands.</summary>
        internal static string Text(string raw) => raw != null && raw.StartsWith("@string/") ? StringByName(raw.Substring("@string/".Length)) : raw;

        internal static int Color(int id) => ParseColor("@color/" + (Name("color", id) ?? throw NotFound(id)));

        static int ParseColor(string text)
        {
            if (text.StartsWith("@color/"))
                return ParseColor((ValueElement("color", text.Substring(7)) ?? throw new Resources.NotFoundException("No value for " + text)).Value.Trim());
            var hex = text.TrimStart('#');
            if (hex.Length <= 4) hex = string.Concat(hex.Select(c => new string(c, 2)));
            if (hex.Length == 6) hex = "FF" + hex;
            return unchecked((int)Convert.ToUInt32(hex, 16));
        }

        /// <summary>Pixels for a dimension such as 24dp, 12sp or 3px.</summary>
        internal static int Dimension(string value)
        {
            if (value == null) return -1;
            var unit = value.TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.');
            var number = float.Parse(value.Substring(0, value.Length - unit.Length), System.Globalization.CultureInfo.InvariantCulture);
            return (int)(unit == "px" ? number : number * AndroidDevice.Density);
        }

        /// <summary>A picture file as a bitmap drawable, a &lt;shape&gt; file as a plain oval or rectangle.</summary>
        internal static Drawable Drawable(Context context, int id)
        {
            var name = Name("drawable", id) ?? Name("mipmap", id) ?? throw NotFound(id);
            var (asm, resource) = Find("drawable", name);
            if (asm == null) (asm, resource) = Find("mipmap", name);
            if (asm == null) throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + ": no file for @drawable/" + name);
            Drawable drawable;
            using (var s = asm.GetManifestResourceStream(resource))
            {
                if (resource.EndsWith(".xml"))
                {
                    var root = XDocument.Load(s).Root;
                    string A(XElement e, string attribute) => e?.Attributes().FirstOrDefault(a => a.Name.LocalName == attribute)?.Value;
                    XElement Child(string element) => root.Elements().FirstOrDefault(e => e.Name.LocalName == element);
                    var color = A(Child("solid"), "color");
                    drawable = new ShapeResourceDrawable(A(root, "shape") == "oval", new Color(color == null ? 0 : ParseColor(color)),
                        Dimension(A(Child("size"), "width")), Dimension(A(Child("size"), "height")));
                }
                else drawable = new BitmapDrawable(context?.Resources, BitmapFactory.DecodeStream(s));
            }
            drawable.Name = name;
            return drawable;
        }

        /// <summary>Builds the views of a layout: each element names its view class, android:id takes Resource.Id's value.</summary>
        internal static View Inflate(Context context, int layoutId, ViewGroup root, bool attachToRoot)
        {
            var view = Build(context, LoadXml("layout", layoutId).Root, root);
            if (root == null || !attachToRoot) return view;
            root.AddView(view);
            return root;
        }

        static View Build(Context context, XElement element, ViewGroup parent)
        {
            var tag = element.Name.LocalName;
            View view;
            try { view = (View)Activator.CreateInstance(ViewType(tag), context); }
            catch (MissingMethodException) { throw new InflateException("Error inflating class " + tag + ": it has no (Context) constructor"); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            view.Inflated(element.Attributes().GroupBy(a => a.Name.LocalName).ToDictionary(g => g.Key, g => g.First().Value));
            if (parent != null) view.LayoutParameters = parent.CheckParams(view.LayoutParameters);
            if (view is ViewGroup group)
                foreach (var child in element.Elements()) group.AddView(Build(context, child, group));
            return view;
        }

        static Type ViewType(string tag)
        {
            lock (Gate)
            {
                if (ViewTypes.TryGetValue(tag, out var known)) return known;
                var names = tag.Contains('.')
                    ? new[] { tag, string.Join(".", tag.Split('.').Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1))) }
                    : new[] { "Android.Widget." + tag, "Android.Views." + tag };
                var assemblies = Assemblies;
                var type = names.SelectMany(n => assemblies.Select(a => a.GetType(n))).FirstOrDefault(t => t != null)
                    ?? assemblies.SelectMany(Types).FirstOrDefault(t => string.Equals(t.FullName, tag, StringComparison.OrdinalIgnoreCase));
                if (type == null || !typeof(View).IsAssignableFrom(type)) throw new InflateException("Error inflating class " + tag);
                return ViewTypes[tag] = type;
            }
        }

        internal static void InflateMenu(int menuRes, MenuImpl menu)
        {
            foreach (var item in LoadXml("menu", menuRes).Root.Descendants().Where(x => x.Name.LocalName == "item"))
            {
                string A(string attribute) => item.Attributes().FirstOrDefault(a => a.Name.LocalName == attribute)?.Value;
                var added = menu.Add(A("id") == null ? 0 : RefValue(A("id")), Text(A("title")));
                if (A("icon") != null) added.SetIcon(RefValue(A("icon")));
            }
        }

        internal static Stream OpenAsset(string path)
        {
            var wanted = "Assets/" + path.Replace('\\', '/');
            foreach (var asm in Enumerable.Reverse(Assemblies))
            {
                var name = asm.GetManifestResourceNames().FirstOrDefault(r => r.Replace('\\', '/') == wanted);
                if (name != null) return asm.GetManifestResourceStream(name);
            }
            return null;
        }
    }
}
