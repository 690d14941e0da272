// Stand-in for FairyGUI: the host's driver (not FairyGUI API). Finds objects of the visible panels by
// path, works them as a player would, and prints the visible UI as text.
using System;
using System.Linq;
using System.Text;

namespace FairyGUI
{
    public static class UIDriver
    {
        /// <summary>Enabled panels on active, living GameObjects, newest first.</summary>
        public static UIPanel[] Panels() =>
            UnityEngine.Object.FindObjectsOfType<UIPanel>().Where(p => p != null && p.enabled).Reverse().ToArray();

        /// <summary>The visible object at a slash path ("LoginButton", "Room/StratButton") in the newest
        /// panel that has one, or null.</summary>
        public static GObject Find(string path)
        {
            foreach (var panel in Panels())
            {
                GObject o = panel.ui;
                foreach (string part in path.Split('/'))
                    o = (o as GComponent)?.GetChild(part) is GObject c && c.visible ? c : null;
                if (o != null) return o;
            }
            return null;
        }

        static T Get<T>(string path) where T : GObject =>
            Find(path) as T ?? throw new ArgumentException("No visible " + typeof(T).Name + " '" + path + "' in the UI");

        /// <summary>Clicks: a check button toggles, a radio button is selected, then onClick fires.</summary>
        public static void Click(string path) => Get<GObject>(path).Click();

        public static void Type(string path, string text) => Get<GTextInput>(path).text = text;

        /// <summary>Clicks the list's item of that item index (scrolled into view): onClickItem with the item.</summary>
        public static void ClickItem(string listPath, int index) => Get<GList>(listPath).ClickItem(index);

        /// <summary>Drags the list until that item is in the middle of the view; onScroll fires.</summary>
        public static void Scroll(string listPath, int index) => Get<GList>(listPath).DragToCenter(index);

        public static void Slide(string path, double value)
        {
            var slider = Get<GSlider>(path);
            slider.value = value;
            slider.onChanged.Call();
        }

        public static void Touch(string path, bool down)
        {
            var o = Get<GObject>(path);
            (down ? o.onTouchBegin : o.onTouchEnd).Call();
        }

        /// <summary>Every visible panel: its controllers' pages and its visible children with their text,
        /// icon, value and state; nested components indented, list items with their item index.</summary>
        public static string Render()
        {
            var sb = new StringBuilder();
            foreach (var panel in Panels())
            {
                sb.AppendLine("[" + panel.gameObject.name + "] " + panel.packageName + "/" + panel.componentName);
                Write(sb, panel.ui, "  ");
            }
            return sb.ToString();
        }

        static void Write(StringBuilder sb, GComponent com, string indent)
        {
            foreach (var c in com._controllers) sb.AppendLine(indent + c.name + ": page " + c.selectedIndex + "/" + c.pageCount);
            for (int i = 0; i < com.numChildren; i++)
            {
                var o = com.GetChildAt(i);
                if (!o.visible) continue;
                string head = com is GList list ? "[" + list.ChildIndexToItemIndex(i) + "] " : "";
                sb.AppendLine(indent + head + Describe(o));
                if (o is GComponent child) Write(sb, child, indent + "  ");
            }
        }

        static string Describe(GObject o)
        {
            var sb = new StringBuilder(o.name);
            if (!string.IsNullOrEmpty(o.text)) sb.Append(" \"" + o.text + "\"");
            if (!string.IsNullOrEmpty(o.icon)) sb.Append(" icon=" + o.icon);
            if (o is GLoader { texture: not null } loader) sb.Append(" texture=" + loader.texture.nativeTexture?.name);
            if (o is GButton { selected: true }) sb.Append(" (selected)");
            if (o is GSlider slider) sb.Append(" value=" + slider.value + "/" + slider.max);
            return sb.ToString();
        }
    }
}
