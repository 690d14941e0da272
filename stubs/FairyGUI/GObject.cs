// Stand-in for FairyGUI: GObject and the simple objects (GTextField, GTextInput, GLoader, NTexture),
// Controller and Transition.
using System;
using UnityEngine;

namespace FairyGUI
{
    public class GObject
    {
        public string name = string.Empty;
        public object data;
        public bool visible = true;
        public float x, y, width = 100, height = 100, scaleX = 1, scaleY = 1, rotation;
        /// <summary>The text of a text field, label or button (FairyGUI's title).</summary>
        public string text { get; set; }
        /// <summary>The icon of a label or button, the url of a loader.</summary>
        public string icon { get; set; }
        public GComponent parent { get; internal set; }
        public EventListener onClick { get; }
        public EventListener onTouchBegin { get; }
        public EventListener onTouchEnd { get; }

        public GObject()
        {
            onClick = new EventListener(this);
            onTouchBegin = new EventListener(this);
            onTouchEnd = new EventListener(this);
        }

        public void SetSize(float wv, float hv) { width = wv; height = hv; }
        public void SetScale(float wv, float hv) { scaleX = wv; scaleY = hv; }

        /// <summary>A point of this object in screen pixels from the top left (the panels sit at the origin).</summary>
        public Vector2 LocalToGlobal(Vector2 pt)
        {
            for (GObject o = this; o != null; o = o.parent) { pt.x += o.x; pt.y += o.y; }
            return pt;
        }

        public GComponent asCom => this as GComponent;
        public GButton asButton => this as GButton;
        public GLabel asLabel => this as GLabel;
        public GTextField asTextField => this as GTextField;
        public GTextInput asTextInput => this as GTextInput;
        public GList asList => this as GList;
        public GLoader asLoader => this as GLoader;
        public GSlider asSlider => this as GSlider;

        /// <summary>A click by the player: the object's own reaction, then onClick.</summary>
        internal virtual void Click() => onClick.Call();
    }

    public class GTextField : GObject { }

    public class GTextInput : GTextField { }

    public class GLoader : GObject
    {
        NTexture _texture;
        public float fillAmount = 1;
        public string url { get => icon; set { icon = value; if (value != null) _texture = null; } }
        public NTexture texture { get => _texture; set { icon = null; _texture = value; } }
    }

    public class NTexture
    {
        public NTexture(Texture texture) { nativeTexture = texture; }
        public Texture nativeTexture { get; }
    }

    public class Controller
    {
        int _selectedIndex;
        public string name { get; }
        public int pageCount { get; }

        public Controller(string name, int pageCount) { this.name = name; this.pageCount = pageCount; }

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (value < -1 || value >= pageCount)
                    throw new ArgumentException("Invalid selected index " + value + " for controller " + name + " (" + pageCount + " pages)");
                _selectedIndex = value;
            }
        }
    }

    public delegate void PlayCompleteCallback();

    /// <summary>Plays for Duration seconds of game time, then calls its callback (delivered by the
    /// UIPanel's Update). An autoPlay transition starts when its view is built.</summary>
    public class Transition
    {
        internal const float Duration = 0.3f;
        bool _autoPlay, _playing;
        float _end;
        PlayCompleteCallback _onComplete;
        public string name { get; }

        internal Transition(string name, bool autoPlay)
        {
            this.name = name;
            _autoPlay = autoPlay;
            if (autoPlay) Play();
        }

        public bool playing => _playing && Time.time < _end;

        public bool autoPlay
        {
            get => _autoPlay;
            set
            {
                if (_autoPlay == value) return;
                _autoPlay = value;
                if (value) Play(); else Stop();
            }
        }

        public void Play() => Play(null);
        public void Play(PlayCompleteCallback onComplete)
        {
            _playing = true;
            _end = Time.time + Duration;
            _onComplete = onComplete;
        }

        /// <summary>Stops at the end state without calling the callback, as FairyGUI's Stop().</summary>
        public void Stop() { _playing = false; _onComplete = null; }

        internal void Update()
        {
            if (!_playing || Time.time < _end) return;
            _playing = false;
            var callback = _onComplete;
            _onComplete = null;
            callback?.Invoke();
        }
    }
}
