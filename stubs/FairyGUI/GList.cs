// Stand-in for FairyGUI: GList (plain, virtual and looping lists) and its ScrollPane.
using System;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    /// <summary>Items are laid out in one row ("row" layout) or one column, each item's size plus the
    /// gap apart. A plain list holds every item; a virtual list holds only the items in view, and a
    /// looping one repeats its items endlessly, its scroll position wrapping round.</summary>
    public class GList : GComponent
    {
        /// <summary>The item component of the view (its item attribute).</summary>
        public string defaultItem;
        public ListItemRenderer itemRenderer;
        public bool scrollItemToViewOnClick = true;
        public EventListener onClickItem { get; }
        internal bool _row;
        internal float _itemWidth = 100, _itemHeight = 100, _gap;
        internal Func<GObject> _newItem;
        bool _virtual, _loop;
        int _numItems, _first;

        public GList()
        {
            onClickItem = new EventListener(this);
            scrollPane = new ScrollPane(this);
        }

        public void SetVirtual() => _virtual = true;
        public void SetVirtualAndLoop() { _virtual = true; _loop = true; }

        /// <summary>Setting it renders the items in view through itemRenderer.</summary>
        public int numItems
        {
            get => _numItems;
            set
            {
                _numItems = value;
                scrollPane.Clamp();
                Refresh();
            }
        }

        public int ChildIndexToItemIndex(int index)
        {
            if (!_virtual) return index;
            if (!_loop || _numItems == 0) return _first + index;
            return ((_first + index) % _numItems + _numItems) % _numItems;
        }

        /// <summary>Scrolls as little as needed to show the item whole (to put it first with setFirst).</summary>
        public void ScrollToView(int index, bool ani = false, bool setFirst = false)
        {
            float start = Slot(index) * Pitch, pos = Pos;
            if (setFirst || start < pos) pos = start;
            else if (start + _itemSize > pos + View) pos = start + _itemSize - View;
            scrollPane.SetPos(_row ? pos : scrollPane.posX, _row ? scrollPane.posY : pos, false);
        }

        float _itemSize => _row ? _itemWidth : _itemHeight;
        internal float Pitch => _itemSize + _gap;
        internal float Pos => _row ? scrollPane.posX : scrollPane.posY;
        internal float View => _row ? viewWidth : viewHeight;
        internal bool Loops => _loop && _numItems > 0;
        internal float Content => Loops ? _numItems * Pitch : Math.Max(0, _numItems * Pitch - _gap);

        /// <summary>The item's place nearest the scroll position (a looping list has it many times).</summary>
        int Slot(int index)
        {
            if (!Loops) return index;
            int current = (int)Math.Floor(Pos / Pitch);
            return index + (int)Math.Round((current - index) / (double)_numItems) * _numItems;
        }

        /// <summary>Lays out and renders the items in view (every item for a plain list), reusing children.</summary>
        internal void Refresh()
        {
            int from = 0, to = _numItems;
            if (_virtual && _numItems > 0)
            {
                from = (int)Math.Floor(Pos / Pitch);
                to = (int)Math.Ceiling((Pos + View) / Pitch);
                if (!_loop) { from = Math.Max(from, 0); to = Math.Min(to, _numItems); }
            }
            _first = from;
            int count = Math.Max(0, to - from);
            while (numChildren > count) RemoveChildAt(numChildren - 1);
            for (int i = 0; i < count; i++)
            {
                var item = i < numChildren ? GetChildAt(i) : AddChild(_newItem?.Invoke() ?? throw new InvalidOperationException("List " + name + " has no item component"));
                if (_row) item.x = (from + i) * Pitch; else item.y = (from + i) * Pitch;
                itemRenderer?.Invoke(ChildIndexToItemIndex(i), item);
            }
        }

        /// <summary>The child showing that item, or null when it is not in view.</summary>
        internal GObject ChildOfItem(int index)
        {
            for (int i = 0; i < numChildren; i++)
                if (ChildIndexToItemIndex(i) == index) return GetChildAt(i);
            return null;
        }

        /// <summary>A player's click on an item: brought into view, then onClickItem with the item.</summary>
        internal void ClickItem(int index)
        {
            if (index < 0 || index >= _numItems)
                throw new ArgumentException("List " + name + " has no item " + index + " (" + _numItems + " items)");
            if (scrollItemToViewOnClick || ChildOfItem(index) == null) ScrollToView(index);
            var item = ChildOfItem(index);
            item.Click();
            onClickItem.Call(item);
        }

        /// <summary>A player's drag that leaves the item in the middle of the view; onScroll follows.</summary>
        internal void DragToCenter(int index)
        {
            if (index < 0 || index >= _numItems)
                throw new ArgumentException("List " + name + " has no item " + index + " (" + _numItems + " items)");
            float pos = Slot(index) * Pitch + _itemSize / 2 - View / 2;
            scrollPane.SetPos(_row ? pos : scrollPane.posX, _row ? scrollPane.posY : pos, true);
        }
    }

    public class ScrollPane
    {
        readonly GList _owner;
        public float posX { get; private set; }
        public float posY { get; private set; }
        public float scrollStep = 25;
        public EventListener onScroll { get; }

        internal ScrollPane(GList owner)
        {
            _owner = owner;
            onScroll = new EventListener(this);
        }

        public void ScrollLeft(float ratio, bool ani) => SetPos(posX - scrollStep * ratio, posY, false);
        public void ScrollRight(float ratio, bool ani) => SetPos(posX + scrollStep * ratio, posY, false);
        public void SetPercX(float value, bool ani) => SetPos(value * Overlap(true), posY, false);
        public void SetPercY(float value, bool ani) => SetPos(posX, value * Overlap(false), false);

        float Overlap(bool horizontal) => horizontal == _owner._row ? Math.Max(0, _owner.Content - _owner.View) : 0;

        /// <summary>Along the list a looping position wraps round, any other is kept within the content.</summary>
        float Fit(float pos, bool horizontal)
        {
            if (horizontal != _owner._row) return 0;
            if (!_owner.Loops) return Math.Clamp(pos, 0, Overlap(horizontal));
            float period = _owner.Content;
            return (pos % period + period) % period;
        }

        internal void Clamp() { posX = Fit(posX, true); posY = Fit(posY, false); }

        /// <summary>Moves the view; when it moved (or always) the items in view are rendered and onScroll fires.</summary>
        internal void SetPos(float x, float y, bool always)
        {
            x = Fit(x, true);
            y = Fit(y, false);
            bool moved = x != posX || y != posY;
            posX = x;
            posY = y;
            if (moved) _owner.Refresh();
            if (moved || always) onScroll.Call();
        }
    }
}
