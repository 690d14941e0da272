// Stand-in for FairyGUI: GComponent and the components built on it (GLabel, GButton, GSlider).
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        readonly List<GObject> _children = new List<GObject>();
        internal readonly List<Controller> _controllers = new List<Controller>();
        internal readonly List<Transition> _transitions = new List<Transition>();

        public int numChildren => _children.Count;
        /// <summary>Set on lists, null elsewhere.</summary>
        public ScrollPane scrollPane { get; internal set; }
        public float viewWidth => width;
        public float viewHeight => height;

        public GObject AddChild(GObject child)
        {
            child.parent = this;
            _children.Add(child);
            return child;
        }

        internal void RemoveChildAt(int index)
        {
            _children[index].parent = null;
            _children.RemoveAt(index);
        }

        /// <summary>Null when the view has no child of that name, as in FairyGUI.</summary>
        public GObject GetChild(string name) => _children.Find(c => c.name == name);

        public GObject GetChildAt(int index)
        {
            if (index < 0 || index >= _children.Count)
                throw new ArgumentException("Invalid child index " + index + " in " + name + " (" + _children.Count + " children)");
            return _children[index];
        }

        public int GetChildIndex(GObject child) => _children.IndexOf(child);
        public Controller GetController(string name) => _controllers.Find(c => c.name == name);
        public Transition GetTransition(string name) => _transitions.Find(t => t.name == name);
    }

    public class GLabel : GComponent
    {
        public string title { get => text; set => text = value; }
    }

    public class GButton : GComponent
    {
        bool _selected;
        /// <summary>"common", "check" (a click toggles selected) or "radio" (a click selects it and
        /// unselects the other radio buttons beside it), from the view's mode attribute.</summary>
        internal string _mode = "common";

        public string title { get => text; set => text = value; }

        /// <summary>Also sets the button's own "button" controller (page 1 down, 0 up) when it has one.</summary>
        public bool selected
        {
            get => _selected;
            set
            {
                _selected = value;
                var c = GetController("button");
                if (c != null) c.selectedIndex = value ? 1 : 0;
                if (!value || _mode != "radio" || parent == null) return;
                for (int i = 0; i < parent.numChildren; i++)
                    if (parent.GetChildAt(i) is GButton b && b != this && b._mode == "radio") b.selected = false;
            }
        }

        internal override void Click()
        {
            if (_mode == "check") selected = !selected;
            else if (_mode == "radio") selected = true;
            base.Click();
        }
    }

    public class GSlider : GComponent
    {
        public double value;
        public double max = 100;
        public EventListener onChanged { get; }

        public GSlider() { onChanged = new EventListener(this); }
    }
}
