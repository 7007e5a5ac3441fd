// The device's side of a Forms page on the screen (what the platform's renderers show and pass on): the page's
// elements with their texts, and a tap or typing on them handed to Forms as the platform hands it (Button clicked,
// ToolbarItem activated, ListView row tapped and selected, tap gesture, text, date, switch and picker set).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Android.App;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DeviceProgram
{
    static class FormsScreen
    {
        /// <summary>One thing on the page: how it prints, the texts a tap or a field name matches, what a tap or typing does.</summary>
        sealed class Item
        {
            public string Line;
            public int Depth;
            public string[] Texts = new string[0];
            public Action Tap;
            public Action<string> Type;
            public bool Gesture, InMenu;
        }

        /// <summary>The Forms page the top activity shows (a FormsPageFragment's page, or a FormsAppCompatActivity's app), its top modal page if any.</summary>
        public static Page Shown()
        {
            var activity = AndroidDevice.TopActivity;
            Page page = null;
            if (activity is Android.Support.V4.App.FragmentActivity fragments)
                page = fragments.SupportFragmentManager.Fragments.OfType<FormsPageFragment>().LastOrDefault()?.Page;
            if (page == null && activity is FormsAppCompatActivity) page = Application.Current?.MainPage;
            return page?.Navigation.ModalStack.LastOrDefault() ?? page;
        }

        /// <summary>The shown page as text, or null when the top activity shows none. On the UI thread.</summary>
        public static string Text()
        {
            var page = Shown();
            if (page == null) return null;
            var text = new StringBuilder();
            foreach (var item in Items(page).Where(i => i.Line != null)) text.AppendLine(new string(' ', 2 * item.Depth) + item.Line);
            return text.ToString();
        }

        /// <summary>
        /// Taps the Button, ToolbarItem, menu entry or list row whose text is (else contains) the text, else an element with a
        /// tap gesture showing it; the n-th such when several (1 first). False when none shows it. On the UI thread.
        /// </summary>
        public static bool Tap(string text, int n = 1)
        {
            var page = Shown();
            if (page == null) return false;
            var items = Items(page).Where(i => i.Tap != null).OrderBy(i => i.InMenu).ToList();
            var found = Find(items.Where(i => !i.Gesture).ToList(), text, n) ?? Find(items.Where(i => i.Gesture).ToList(), text, n);
            if (found == null) return false;
            found.Tap();
            return true;
        }

        /// <summary>Types into the field (Entry, Editor, SearchBar, DatePicker, Switch, Picker) named by its placeholder, title or the label before it.</summary>
        public static bool Type(string field, string text)
        {
            var page = Shown();
            var found = page == null ? null : Find(Items(page).Where(i => i.Type != null).OrderBy(i => i.InMenu).ToList(), field, 1);
            if (found == null) return false;
            found.Type(text);
            return true;
        }

        /// <summary>
        /// A finger drawn over the shown page through the points, handed on as a drawing surface's renderer hands touches
        /// to its page: StartStroke at the first, ContinueStroke at each next, EndStroke at the lift. False when the page
        /// takes no strokes. On the UI thread.
        /// </summary>
        public static bool Draw(IList<Point> points)
        {
            var page = Shown();
            while (page is FlyoutPage || page is IPageContainer<Page>) page = (page as FlyoutPage)?.Detail ?? ((IPageContainer<Page>)page).CurrentPage;
            var type = page?.GetType();
            if (type?.GetMethod("StartStroke", new[] { typeof(Point) }) == null || points.Count == 0) return false;
            type.GetMethod("StartStroke").Invoke(page, new object[] { points[0] });
            foreach (var point in points.Skip(1)) type.GetMethod("ContinueStroke").Invoke(page, new object[] { point });
            type.GetMethod("EndStroke").Invoke(page, null);
            return true;
        }

        static Item Find(List<Item> items, string text, int n)
            => items.Where(i => i.Texts.Any(t => t == text)).Skip(n - 1).FirstOrDefault()
               ?? items.Where(i => i.Texts.Any(t => t != null && t.Contains(text, StringComparison.OrdinalIgnoreCase))).Skip(n - 1).FirstOrDefault();

        static List<Item> Items(Page page)
        {
            var items = new List<Item>();
            AddPage(items, page, 0, null, false);
            return items;
        }

        static void AddPage(List<Item> items, Page page, int depth, string role, bool inMenu)
        {
            switch (page)
            {
                case null:
                    return;
                case FlyoutPage flyout:
                    items.Add(new Item { Line = Prefix(role) + Name(flyout), Depth = depth });
                    AddPage(items, flyout.Flyout, depth + 1, "menu", true);
                    AddPage(items, flyout.Detail, depth + 1, "page", inMenu);
                    return;
                case NavigationPage nav:
                    AddPage(items, nav.CurrentPage, depth, role, inMenu);
                    return;
                case IPageContainer<Page> container:
                    items.Add(new Item { Line = Prefix(role) + Name(page), Depth = depth });
                    AddPage(items, container.CurrentPage, depth + 1, null, inMenu);
                    return;
            }
            items.Add(new Item { Line = Prefix(role) + Name(page), Depth = depth });
            var toolbar = page.ToolbarItems.Where(t => t.IsEnabled).ToList();
            if (toolbar.Count > 0) items.Add(new Item { Line = "toolbar: " + string.Join(" ", toolbar.Select(t => "[" + t.Text + "]")), Depth = depth + 1 });
            foreach (var t in toolbar)
                items.Add(new Item { Texts = new[] { t.Text }, Tap = () => ((IMenuItemController)t).Activate(), InMenu = inMenu });
            if (page is ContentPage content)
            {
                string label = null;
                AddView(items, content.Content, depth + 1, inMenu, ref label);
            }
        }

        static string Prefix(string role) => role == null ? "" : role + ": ";

        static string Name(Page page) => page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"");

        /// <summary>The view and what it holds; label is the last label's text, which names a field after it.</summary>
        static void AddView(List<Item> items, View view, int depth, bool inMenu, ref string label)
        {
            if (view == null || !view.IsVisible) return;
            var before = items.Count;
            Item item = null;
            switch (view)
            {
                case Label l:
                    label = l.FormattedText?.ToString() ?? l.Text;
                    if (!string.IsNullOrEmpty(label)) item = new Item { Line = "Label \"" + label + "\"", Texts = new[] { label } };
                    break;
                case Button b:
                    item = new Item { Line = "Button [" + b.Text + "]" + (b.IsEnabled ? "" : " (disabled)"), Texts = new[] { b.Text }, Tap = () => Enabled(b).SendClicked() };
                    break;
                case Entry e:
                    item = Field("Entry", e.Placeholder, e.IsPassword ? new string('*', e.Text?.Length ?? 0) : e.Text, label, t => Typed(e, () => e.Text = t));
                    break;
                case Editor e:
                    item = Field("Editor", e.Placeholder, e.Text, label, t => Typed(e, () => e.Text = t));
                    break;
                case SearchBar s:
                    item = Field("SearchBar", s.Placeholder, s.Text, label, t => Typed(s, () => { s.Text = t; s.OnSearchButtonPressed(); }));
                    break;
                case Switch s:
                    item = Field("Switch", null, s.IsToggled ? "on" : "off", label, t => Typed(s, () => s.IsToggled = t == "on" || t == "true"));
                    break;
                case DatePicker d:
                    item = Field("DatePicker", null, d.Date.ToString(d.Format, CultureInfo.CurrentCulture), label, t => Typed(d, () => d.Date = DateTime.Parse(t, CultureInfo.CurrentCulture)));
                    break;
                case Picker p:
                    item = Field("Picker", p.Title, p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "", label,
                        t => Typed(p, () => p.SelectedIndex = Choice(p.Items, t)));
                    break;
                case ActivityIndicator a:
                    if (a.IsRunning) item = new Item { Line = "ActivityIndicator (working)" };
                    break;
                case ListView list:
                    items.Add(new Item { Line = "ListView", Depth = depth });
                    AddRows(items, list, depth + 1, inMenu);
                    break;
                default:
                    var title = view.GetType().GetProperty("Title", BindingFlags.Public | BindingFlags.Instance)?.GetValue(view) as string;
                    if (title != null) item = new Item { Line = view.GetType().Name + " \"" + title + "\"", Texts = new[] { title } };
                    break;
            }
            if (item != null)
            {
                item.Depth = depth;
                item.InMenu = inMenu;
                items.Add(item);
            }
            if (!(view is ListView))
                foreach (var child in ((IElementController)view).LogicalChildren.OfType<View>().ToList())
                    AddView(items, child, depth, inMenu, ref label);
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
                items.Add(new Item { Texts = items.Skip(before).SelectMany(i => i.Texts).ToArray(), Tap = () => tap.SendTapped(view), Gesture = true, InMenu = inMenu });
        }

        /// <summary>The cells whose rows were materialised (ItemAppearing raised for them).</summary>
        static readonly ConditionalWeakTable<Cell, object> Appeared = new ConditionalWeakTable<Cell, object>();

        /// <summary>
        /// Each row of the list as its cell shows it (the item's template with the item as its binding context), tapped as the
        /// platform does; as the platform's list, ItemAppearing is raised once for each row it materialises (all rows show here).
        /// </summary>
        static void AddRows(List<Item> items, ListView list, int depth, bool inMenu)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var appearing = new List<Cell>();
            for (var i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                if (!Appeared.TryGetValue(cell, out _)) { Appeared.Add(cell, null); appearing.Add(cell); }
                var index = i;
                var row = new List<Item>();
                string label = null;
                switch (cell)
                {
                    case ViewCell v: AddView(row, v.View, depth + 1, inMenu, ref label); break;
                    case TextCell t: row.Add(new Item { Line = t.Text, Texts = new[] { t.Text, t.Detail } }); break;
                    case SwitchCell s: row.Add(new Item { Line = s.Text + ": " + (s.On ? "on" : "off"), Texts = new[] { s.Text } }); break;
                    case EntryCell e: row.Add(new Item { Line = e.Label + ": " + e.Text, Texts = new[] { e.Label }, Type = t => e.Text = t }); break;
                }
                var selected = list.SelectedItem != null && Equals(list.SelectedItem, cell.BindingContext);
                items.Add(new Item
                {
                    Line = (selected ? "* " : "- ") + string.Join(" | ", row.Where(r => r.Line != null).Select(r => r.Line.StartsWith("Label \"") ? r.Texts[0] : r.Line.StartsWith("Button [") ? r.Line.Substring(7) : r.Line)),
                    Depth = depth,
                    // A button's text in the row names the button, not the row.
                    Texts = row.Where(r => r.Tap == null).SelectMany(r => r.Texts).ToArray(),
                    Tap = () =>
                    {
                        if (!list.IsEnabled) throw new InvalidOperationException("The list is not enabled");
                        if (inMenu && FindUp<FlyoutPage>(list) is FlyoutPage flyout) flyout.IsPresented = true;
                        list.NotifyRowTapped(index, cell);
                    },
                    InMenu = inMenu
                });
                items.AddRange(row.Where(r => r.Tap != null || r.Type != null).Select(r => { r.Line = null; return r; }));
            }
            foreach (var cell in appearing) list.SendCellAppearing(cell);
        }

        static T FindUp<T>(Element e) where T : Element
        {
            while (e != null && !(e is T)) e = e.Parent;
            return e as T;
        }

        static Item Field(string kind, string name, string value, string label, Action<string> type)
            => new Item { Line = kind + (name == null ? "" : " \"" + name + "\"") + ": " + value, Texts = new[] { name, label }, Type = type };

        static Button Enabled(Button b) => b.IsEnabled ? b : throw new InvalidOperationException("Button " + b.Text + " is not enabled");

        /// <summary>As the user does it: the field gets the focus (the one before loses it), the value changes, the keyboard is closed.</summary>
        static void Typed(VisualElement field, Action change)
        {
            if (!field.IsEnabled) throw new InvalidOperationException(field.GetType().Name + " is not enabled");
            field.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            change();
            field.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        static int Choice(IList<string> options, string text)
        {
            var i = options.IndexOf(text);
            if (i < 0) i = options.ToList().FindIndex(o => o.Contains(text, StringComparison.OrdinalIgnoreCase));
            return i >= 0 ? i : throw new InvalidOperationException("No choice '" + text + "' in " + string.Join(", ", options));
        }
    }
}
