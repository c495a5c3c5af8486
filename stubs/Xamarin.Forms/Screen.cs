// Stand-in for the phone's screen under Xamarin.Forms: shows the current page's element tree as text and performs the user's actions on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Xamarin.Forms.Internals
{
    public static class DeviceScreen
    {
        public const double Width = 411, Height = 731;
        static readonly List<string> _notices = new List<string>();

        // raised when Back reaches the root page and nothing handles it (then Back returns an error: the activity goes to the background)
        public static event Action BackAtRoot;

        public static void AddNotice(string text)
        {
            lock (_notices) _notices.Add(text);
        }

        static Page Current
        {
            get
            {
                var app = Application.Current;
                if (app == null) return null;
                if (!app.Started) app.SendStart();
                app.UpdateVisiblePages();
                return app.TopPage;
            }
        }

        // ---- render ----
        public static string Render()
        {
            var sb = new StringBuilder();
            var page = Current;
            if (page == null) sb.AppendLine("(no page)");
            else { Registrar.CreateRenderers(page); RenderPage(sb, page, 0); }
            var d = Dialogs.Top;
            if (d != null)
            {
                sb.Append(d.Kind == DialogKind.Alert ? "ALERT" : d.Kind == DialogKind.ActionSheet ? "ACTIONSHEET" : "PROMPT");
                if (!string.IsNullOrEmpty(d.Title)) sb.Append(" ").Append(d.Title);
                if (!string.IsNullOrEmpty(d.Message)) sb.Append(": ").Append(OneLine(d.Message));
                if (d.Kind == DialogKind.Prompt) sb.Append(" \"").Append(d.Text).Append("\"");
                foreach (var b in d.AllButtons) sb.Append(" [").Append(b).Append("]");
                sb.AppendLine();
                if (d.FieldLines != null) foreach (var line in d.FieldLines()) sb.Append("  ").AppendLine(line);
            }
            lock (_notices)
            {
                foreach (var n in _notices) sb.Append("NOTICE ").AppendLine(OneLine(n));
                _notices.Clear();
            }
            return sb.ToString();
        }

        static void RenderPage(StringBuilder sb, Page page, int depth)
        {
            switch (page)
            {
                case NavigationPage np:
                    if (np.CurrentPage != null) RenderPage(sb, np.CurrentPage, depth);
                    return;
                case TabbedPage tp:
                    Line(sb, depth, tp, string.Join(" ", tp.Children.Select(c => c == tp.CurrentPage ? "[" + TitleOf(c) + "]" : TitleOf(c))));
                    if (tp.CurrentPage != null) RenderPage(sb, tp.CurrentPage, depth + 1);
                    return;
                case MultiPageBase mp:
                    var cur = (Page)mp.GetType().GetProperty("CurrentPage").GetValue(mp);
                    Line(sb, depth, mp, TitleOf(mp));
                    if (cur != null) RenderPage(sb, cur, depth + 1);
                    return;
            }
            Line(sb, depth, page, page.Title);
            foreach (var t in page.ToolbarItems) Line(sb, depth + 1, t, t.Text ?? Describe(t.IconImageSource));
            foreach (var c in Children(page)) RenderElement(sb, c, depth + 1);
        }

        static string TitleOf(Page p) => p.Title ?? p.GetType().Name;

        static void RenderElement(StringBuilder sb, Element e, int depth)
        {
            if (!IsShown(e)) return;
            if (e is Page p) { RenderPage(sb, p, depth); return; }
            Line(sb, depth, e, TextOf(e));
            foreach (var c in Children(e)) RenderElement(sb, c, depth + 1);
        }

        static bool IsShown(Element e) => !(e is VisualElement ve) || ve.IsVisible;

        static void Line(StringBuilder sb, int depth, Element e, string text)
        {
            sb.Append(new string(' ', depth * 2)).Append(KindOf(e)).Append(' ').Append(string.IsNullOrEmpty(e.StyleId) ? "-" : e.StyleId);
            if (!string.IsNullOrEmpty(text)) sb.Append(' ').Append(OneLine(text));
            sb.AppendLine();
        }

        // the element's class, and the Forms kind it is when that differs (e.g. "Quran:TabbedPage")
        static string KindOf(Element e)
        {
            var t = e.GetType();
            var forms = t;
            while (forms != null && forms.Assembly != typeof(Element).Assembly) forms = forms.BaseType;
            return forms == null || forms == t ? t.Name : t.Name + ":" + forms.Name;
        }

        static string OneLine(string s) => s.Replace("\r", "").Replace("\n", " | ");

        // the children shown under an element, in order
        internal static IEnumerable<Element> Children(Element e)
        {
            switch (e)
            {
                case ListView lv:
                    if (lv.Header is Element h) yield return h;
                    else if (lv.Header != null) yield return new Label { Text = lv.Header.ToString() };
                    foreach (var r in lv.Realized) yield return r.view;
                    if (lv.Footer is Element f) yield return f;
                    yield break;
                case ItemsViewBase iv:
                    foreach (var r in iv.Realized) yield return r.view;
                    yield break;
                case Label _:
                case GestureRecognizer _:
                    yield break;
            }
            foreach (var c in e.LogicalChildren)
                if (!(c is GestureRecognizer) && !(c is MenuItem) && !(c is ImageSource) && !(c is FormattedString) && !(c is Brush)) yield return c;
        }

        static string Describe(ImageSource s) => s == null || s.IsEmpty ? null : s.ToString();

        static string Num(double d) => d.ToString("0.##", CultureInfo.InvariantCulture);

        // the text or value an element shows
        internal static string TextOf(Element e)
        {
            switch (e)
            {
                case IScreenText st: return st.ScreenText;
                case Label l: return l.DisplayedText;
                case Button b: return b.Text ?? Describe(b.ImageSource);
                case ImageButton ib: return Describe(ib.Source);
                case Image im: return Describe(im.Source);
                case InputView iv: return string.IsNullOrEmpty(iv.Text) ? (iv.Placeholder != null ? "(" + iv.Placeholder + ")" : "\"\"") : "\"" + iv.Text + "\"";
                case Switch sw: return sw.IsToggled ? "on" : "off";
                case Slider sl: return Num(sl.Value);
                case Stepper stp: return Num(stp.Value);
                case Picker pk: return pk.SelectedIndex >= 0 && pk.SelectedIndex < pk.Items.Count ? pk.Items[pk.SelectedIndex] : "(" + pk.Title + ")";
                case ActivityIndicator ai: return ai.IsRunning ? "running" : null;
                case ProgressBar pb: return Num(pb.Progress);
                case WebView wv: return wv.PageTitle != null ? wv.PageTitle + " (" + wv.Source + ")" : wv.Source?.ToString();
                case TextCell tc: return tc.Detail == null ? tc.Text : tc.Text + " / " + tc.Detail;
                case ToolbarItem ti: return ti.Text;
                case Span sp: return sp.Text;
                case Layout _: return null;
            }
            var p = e.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance);
            if (p != null && p.GetIndexParameters().Length == 0 && p.PropertyType == typeof(string)) return (string)p.GetValue(e);
            return null;
        }

        // ---- finding ----
        static IEnumerable<(Element e, Element[] path)> Walk(Element root, bool shownOnly)
        {
            var stack = new List<Element>();
            IEnumerable<(Element, Element[])> Rec(Element e)
            {
                if (shownOnly && !IsShown(e)) yield break;
                stack.Add(e);
                yield return (e, stack.ToArray());
                IEnumerable<Element> kids;
                if (e is Page pg && !(e is ContentPage)) kids = VisiblePageChildren(pg);
                else kids = e is Page cp ? cp.ToolbarItems.Cast<Element>().Concat(Children(e)) : Children(e);
                foreach (var c in kids.ToList())
                    foreach (var x in Rec(c)) yield return x;
                stack.RemoveAt(stack.Count - 1);
            }
            return Rec(root).ToList();
        }

        static IEnumerable<Element> VisiblePageChildren(Page p)
        {
            foreach (var t in p.ToolbarItems) yield return t;
            foreach (var c in p.VisibleChildPages()) yield return c;
            if (p is NavigationPage || p is MultiPageBase) yield break;
            foreach (var c in Children(p)) yield return c;
        }

        // hidden: an element not shown may be found by its name (not by tap)
        static (Element e, Element[] path) Find(string nameOrText, bool byText = true, bool hidden = true)
        {
            var page = Current;
            if (page == null) return default;
            var all = Walk(page, true);
            var hit = all.FirstOrDefault(x => x.e.StyleId == nameOrText);
            if (hit.e == null && byText) hit = all.FirstOrDefault(x => TextOf(x.e) == nameOrText && !(x.e is Layout));
            if (hit.e == null && byText) hit = all.FirstOrDefault(x => x.e is Label l && l.FormattedText != null && l.FormattedText.Spans.Any(s => s.Text == nameOrText));
            if (hit.e == null && byText) hit = all.FirstOrDefault(x => string.Equals(TextOf(x.e)?.Trim(), nameOrText.Trim(), StringComparison.OrdinalIgnoreCase) && !(x.e is Layout));
            if (hit.e == null) hit = all.FirstOrDefault(x => x.e is InputView iv && iv.Placeholder == nameOrText);
            // a shown cell's context action (the long-press menu): the first cell's; a button that does nothing yields to it
            if ((hit.e == null || hit.e is Button { DoesNothing: true }) && byText)
            {
                var menu = all.Where(x => x.e is Cell).SelectMany(x => ((Cell)x.e).ContextActions.Where(m => m.Text == nameOrText)
                    .Select(m => ((Element)m, x.path.Append(m).ToArray()))).FirstOrDefault();
                if (menu.Item1 != null || hit.e == null) hit = menu;
            }
            if (hit.e == null && hidden) hit = Walk(page, false).FirstOrDefault(x => x.e.StyleId == nameOrText);
            // an element built in code is named by its AutomationProperties.Name
            if (hit.e == null) hit = all.FirstOrDefault(x => AutomationProperties.GetName(x.e) == nameOrText);
            return hit;
        }

        // ---- actions ----
        public static string Tap(string textOrName)
        {
            var page = Current;
            if (page == null) return "no page";
            // the element shown on the page first (never a hidden one); when it does nothing, a tab of that title
            var (e, path) = Find(textOrName, true, false);
            var result = e == null ? "nothing named or showing \"" + textOrName + "\"" : TapElement(textOrName, e, path);
            return result != null && Tab(textOrName) == null ? null : result;
        }

        // taps the tab of that title (or name) in the tab bar
        public static string Tab(string titleOrName)
        {
            var page = Current;
            if (page == null) return "no page";
            foreach (var tp in Walk(page, true).Select(x => x.e).OfType<TabbedPage>())
            {
                var tab = tp.Children.FirstOrDefault(c => TitleOf(c) == titleOrName || c.StyleId == titleOrName);
                if (tab != null) { tp.CurrentPage = tab; return null; }
            }
            return "no tab \"" + titleOrName + "\"";
        }

        static string TapElement(string textOrName, Element e, Element[] path)
        {
            for (int i = path.Length - 1; i >= 0; i--)
            {
                var x = path[i];
                if (x is VisualElement ve && !ve.IsEnabled) return "\"" + textOrName + "\" is disabled";
                switch (x)
                {
                    case Button b: b.SendPressed(); b.SendReleased(); b.SendClicked(); return null;
                    case ImageButton ib: ib.SendPressed(); ib.SendReleased(); ib.SendClicked(); return null;
                    case MenuItem mi: mi.Activate(); return null;
                    case Switch sw: sw.IsToggled = !sw.IsToggled; return null;
                }
                if (x is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(v);
                    return null;
                }
                if (x is Span sp && sp.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    foreach (var g in sp.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(null);
                    return null;
                }
                if (i > 0 && path[i - 1] is IItemsHost host && host.TapItemView(x)) return null;
                if (i > 0 && path[i - 1] is ItemsViewBase items)
                {
                    int index = items.Realized.FindIndex(r => r.view == x);
                    if (index >= 0)
                    {
                        var r = items.Realized[index];
                        if (items.GroupHeaders.Contains(x)) return "\"" + textOrName + "\" is a group header";
                        items.TapItem(r.item, r.group, items.Realized.Take(index).Count(z => !items.GroupHeaders.Contains(z.view)));
                        return null;
                    }
                }
                if (x is ListView || x is Page) break;
            }
            // stand-in controls with their own tap
            var tapM = e.GetType().GetMethod("SendTapped", System.Type.EmptyTypes) ?? e.GetType().GetMethod("SendClicked", System.Type.EmptyTypes);
            if (tapM != null) { tapM.Invoke(e, null); return null; }
            return "\"" + textOrName + "\" does nothing when tapped";
        }

        public static string Type(string name, string text)
        {
            var d = Dialogs.Top;
            if (d != null && d.Kind == DialogKind.Prompt) { if (d.TypeField == null || !d.TypeField(name, text)) d.Text = text; return null; }
            var (e, _) = Find(name, false);
            if (e == null) return "no field named \"" + name + "\"";
            if (e is InputView iv) { if (!iv.IsEnabled || iv.IsReadOnly) return "\"" + name + "\" is read-only"; iv.Focus(); iv.Text = text; return null; }
            var p = e.GetType().GetProperty("Text");
            if (p != null && p.CanWrite && p.PropertyType == typeof(string)) { p.SetValue(e, text); return null; }
            return "\"" + name + "\" takes no text";
        }

        public static string Submit(string name)
        {
            var (e, _) = Find(name, false);
            switch (e)
            {
                case null: return "no field named \"" + name + "\"";
                case SearchBar sb: sb.OnSearchButtonPressed(); return null;
                case Entry en:
                    if (en.ReturnCommand != null && en.ReturnCommand.CanExecute(null)) en.ReturnCommand.Execute(null);
                    en.SendCompleted(); en.Unfocus(); return null;
                case InputView iv: iv.SendCompleted(); iv.Unfocus(); return null;
            }
            return "\"" + name + "\" cannot be submitted";
        }

        public static string Toggle(string name)
        {
            var (e, _) = Find(name);
            // a label names the switch beside it
            if (e != null && !(e is Switch) && e.Parent != null && !new[] { "IsChecked", "IsToggled", "IsOn" }.Any(n => e.GetType().GetProperty(n) != null))
            {
                var beside = Children(e.Parent).OfType<Switch>().ToList();
                if (beside.Count == 1) e = beside[0];
            }
            switch (e)
            {
                case null: return "nothing named \"" + name + "\"";
                case Switch sw: sw.IsToggled = !sw.IsToggled; return null;
            }
            foreach (var pn in new[] { "IsChecked", "IsToggled", "IsOn" })
            {
                var p = e.GetType().GetProperty(pn);
                if (p != null && p.CanWrite && (p.PropertyType == typeof(bool) || p.PropertyType == typeof(bool?)))
                {
                    var cur = p.GetValue(e) as bool?;
                    p.SetValue(e, !(cur ?? false));
                    return null;
                }
            }
            return "\"" + name + "\" cannot be toggled";
        }

        // drags the list item showing text (or named so) to position (1 based) in the list that holds it: a list with MoveItem(from, to)
        public static string Drag(string text, int position)
        {
            var (e, path) = Find(text);
            if (e == null) return "nothing named or showing \"" + text + "\"";
            for (int i = path.Length - 1; i > 0; i--)
            {
                var move = path[i - 1].GetType().GetMethod("MoveItem", new[] { typeof(int), typeof(int) });
                if (move == null) continue;
                int from = Children(path[i - 1]).ToList().IndexOf(path[i]);
                if (from < 0) continue;
                move.Invoke(path[i - 1], new object[] { from, position - 1 });
                return null;
            }
            return "\"" + text + "\" is not in a list that can be reordered";
        }

        public static string Pick(string name, string item)
        {
            var dialog = Dialogs.Top;
            if (dialog?.PickField != null) return dialog.PickField(name, item) ? null : "\"" + item + "\" is not in the dialog";
            var (e, _) = Find(name, false);
            if (e == null) return "nothing named \"" + name + "\"";
            if (e is Picker pk)
            {
                int i = pk.Items.IndexOf(item);
                if (i < 0) return "\"" + item + "\" is not in " + name;
                pk.SelectedIndex = i;
                return null;
            }
            var src = e.GetType().GetProperty("ItemsSource")?.GetValue(e) as IEnumerable;
            var sel = e.GetType().GetProperty("SelectedItem");
            if (src != null && sel != null && sel.CanWrite)
            {
                var match = src.Cast<object>().FirstOrDefault(o => o?.ToString() == item);
                if (match == null) return "\"" + item + "\" is not in " + name;
                sel.SetValue(e, match);
                return null;
            }
            return "\"" + name + "\" is not a picker";
        }

        // the font size an element shows its text in, as a notice (a formatted label: each span's)
        public static string Font(string textOrName)
        {
            var (e, _) = Find(textOrName);
            if (e is Label l && l.FormattedText != null) { AddNotice("font: " + string.Join(" ", l.FormattedText.Spans.Select(s => Num(s.FontSize)))); return null; }
            var p = e?.GetType().GetProperty("FontSize");
            if (p == null) return "nothing showing text named or showing \"" + textOrName + "\"";
            AddNotice("font: " + Num((double)p.GetValue(e)));
            return null;
        }

        public static string Slide(string name, double value)
        {
            var (e, _) = Find(name, false);
            switch (e)
            {
                case null: return "nothing named \"" + name + "\"";
                case Slider sl: sl.SendDragStarted(); sl.Value = value; sl.SendDragCompleted(); return null;
                case Stepper st: st.Value = value; return null;
            }
            var p = e.GetType().GetProperty("Value");
            if (p != null && p.CanWrite && (p.PropertyType == typeof(double) || p.PropertyType == typeof(float) || p.PropertyType == typeof(int)))
            { p.SetValue(e, Convert.ChangeType(value, p.PropertyType, CultureInfo.InvariantCulture)); return null; }
            return "\"" + name + "\" cannot slide";
        }

        public static string Answer(string button)
        {
            var d = Dialogs.Top;
            if (d == null) return "no alert is showing";
            if (!d.AllButtons.Contains(button)) return "the alert has no button \"" + button + "\"";
            Dialogs.Close(d, button);
            return null;
        }

        public static string Back()
        {
            var d = Dialogs.Top;
            if (d != null) { Dialogs.Close(d, d.Kind == DialogKind.Alert ? d.Cancel : null); return null; }
            var app = Application.Current;
            if (app == null) return "no app";
            var top = app.TopPage;
            if (top != null && top.SendBackButtonPressed()) return null;
            if (app.ModalList.Count > 0) { app.RemoveModal(top); return null; }
            BackAtRoot?.Invoke();
            return "nothing to go back to";
        }
    }
}
