// Stand-in for FairyGUI: UIPanel, the MonoBehaviour that shows one component of a UI package, and the
// loader that builds components from the view files Resources/UI/<Package>.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace FairyGUI
{
    public class UIPanel : MonoBehaviour
    {
        public string packageName;
        public string componentName;
        GComponent _ui;

        /// <summary>Built from the view on first access, once per instance.</summary>
        public GComponent ui => _ui ??= ViewLoader.Build(packageName, componentName);

        /// <summary>An Instantiate copy builds its own view instead of sharing the original's.</summary>
        protected override void OnAfterClone() => _ui = null;

        /// <summary>Ends the transitions whose time is up and calls their callbacks.</summary>
        void Update()
        {
            if (_ui != null) Tick(_ui);
        }

        static void Tick(GComponent com)
        {
            foreach (var t in com._transitions.ToArray()) t.Update();
            for (int i = 0; i < com.numChildren; i++)
                if (com.GetChildAt(i) is GComponent child) Tick(child);
        }
    }

    /// <summary>Reads a view file: package > component (name, type, size); inside a component its
    /// controllers (pages), transitions (autoPlay) and children, each element named by its type
    /// (button, label, text, input, list, loader, slider, component). A child's src names a component
    /// of the package to copy; a list's item names its item component.</summary>
    static class ViewLoader
    {
        static readonly Dictionary<string, XElement> _Packages = new Dictionary<string, XElement>();

        internal static GComponent Build(string package, string component)
        {
            var pkg = Package(package);
            return (GComponent)Create(pkg, Def(pkg, component));
        }

        static XElement Package(string package)
        {
            string path = Path.Combine(Engine.ResourcesFolder, "UI", package + ".xml");
            if (!_Packages.TryGetValue(path, out var root))
            {
                if (!File.Exists(path)) throw new FileNotFoundException("No UI package " + package + " (" + path + ")");
                _Packages[path] = root = XDocument.Load(path).Root;
            }
            return root;
        }

        static XElement Def(XElement pkg, string component) =>
            pkg.Elements("component").FirstOrDefault(e => (string)e.Attribute("name") == component)
            ?? throw new ArgumentException("UI package " + (string)pkg.Attribute("name") + " has no component " + component);

        static GObject Create(XElement pkg, XElement e)
        {
            string src = (string)e.Attribute("src");
            var def = src != null ? Def(pkg, src) : e;
            string type = e.Parent == pkg ? (string)e.Attribute("type") ?? "component" : e.Name.LocalName;
            GObject obj = type switch
            {
                "button" => new GButton(),
                "label" => new GLabel(),
                "text" => new GTextField(),
                "input" => new GTextInput(),
                "list" => new GList(),
                "loader" => new GLoader(),
                "slider" => new GSlider(),
                "component" => new GComponent(),
                _ => throw new ArgumentException("Unknown UI object type " + type + " in package " + (string)pkg.Attribute("name")),
            };
            obj.name = (string)e.Attribute("name");
            Apply(pkg, obj, def);
            if (def != e) Apply(pkg, obj, e);
            if (obj is GComponent com)
                foreach (var c in def.Elements())
                {
                    if (c.Name == "controller") com._controllers.Add(new Controller((string)c.Attribute("name"), (int)c.Attribute("pages")));
                    else if (c.Name == "transition") com._transitions.Add(new Transition((string)c.Attribute("name"), (bool?)c.Attribute("autoPlay") ?? false));
                    else com.AddChild(Create(pkg, c));
                }
            return obj;
        }

        static void Apply(XElement pkg, GObject obj, XElement e)
        {
            foreach (var a in e.Attributes())
            {
                string v = a.Value;
                switch (a.Name.LocalName)
                {
                    case "width": obj.width = Num(v); break;
                    case "height": obj.height = Num(v); break;
                    case "text": obj.text = v; break;
                    case "icon": obj.icon = v; break;
                    case "mode": ((GButton)obj)._mode = v; break;
                    case "value": ((GSlider)obj).value = Num(v); break;
                    case "max": ((GSlider)obj).max = Num(v); break;
                    case "layout": ((GList)obj)._row = v == "row"; break;
                    case "gap": ((GList)obj)._gap = Num(v); break;
                    case "item":
                        var list = (GList)obj;
                        var item = Def(pkg, v);
                        list.defaultItem = v;
                        list._newItem = () => Create(pkg, item);
                        list._itemWidth = Num((string)item.Attribute("width") ?? "100");
                        list._itemHeight = Num((string)item.Attribute("height") ?? "100");
                        break;
                }
            }
        }

        static float Num(string v) => float.Parse(v, CultureInfo.InvariantCulture);
    }
}
