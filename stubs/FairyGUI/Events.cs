// Stand-in for FairyGUI: events (EventListener, EventContext and the callback delegates).
namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class EventContext
    {
        public object sender { get; internal set; }
        public object data;
    }

    /// <summary>One event of a GObject. As in FairyGUI, adding a callback twice keeps it once, and the
    /// callbacks taking a context run before the ones without.</summary>
    public class EventListener
    {
        readonly object _owner;
        EventCallback0 _callback0;
        EventCallback1 _callback1;

        public EventListener(object owner) { _owner = owner; }

        public void Add(EventCallback0 callback) { _callback0 -= callback; _callback0 += callback; }
        public void Add(EventCallback1 callback) { _callback1 -= callback; _callback1 += callback; }
        public void Remove(EventCallback0 callback) => _callback0 -= callback;
        public void Remove(EventCallback1 callback) => _callback1 -= callback;
        public void Clear() { _callback0 = null; _callback1 = null; }

        /// <summary>Fires the event (FairyGUI's Call; the host uses it as the player's input).</summary>
        public void Call() => Call(null);
        public void Call(object data)
        {
            _callback1?.Invoke(new EventContext { sender = _owner, data = data });
            _callback0?.Invoke();
        }
    }
}
