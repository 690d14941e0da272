// The start: the player's typed commands (one a line) and the text screen printed by `show`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps input between frames: held stick vectors, timed key releases and queued drag points. Run
/// parses a line, Frame replays the held input and steps the engine, and Busy reports whether wait,
/// hold or a drag is still pending.
/// </summary>
public class Commands
{
    readonly TextWriter _out;
    /// <summary>
    /// Each stick maps to the vector last given. Frame re-drives it every frame until "release"
    /// removes it.
    /// </summary>
    readonly Dictionary<ETCJoystick, Vector2> _sticks = new Dictionary<ETCJoystick, Vector2>();
    /// <summary>
    /// Each key with the time at which Frame releases it.
    /// </summary>
    readonly List<(KeyCode key, float until)> _keys = new List<(KeyCode, float)>();
    /// <summary>
    /// Mouse positions, consumed one per Frame.
    /// </summary>
    readonly Queue<Vector3> _drag = new Queue<Vector3>();
    /// <summary>
    /// Set by wait and hold; Busy compares it with Time.time.
    /// </summary>
    float _busyUntil;

    /// <summary>
    /// Set by the quit command for the caller to read; nothing in this class acts on it.
    /// </summary>
    public bool Quit;
    /// <summary>True while a command (wait, hold, drag) is still running.</summary>
    public bool Busy => Time.time < _busyUntil || _drag.Count > 0;

    public Commands(TextWriter output) { _out = output; }

    /// <summary>One frame: held sticks and keys stay pressed, a drag moves the mouse, then the engine steps.</summary>
    public void Frame(float deltaTime)
    {
        // The loop runs over a copy because the body may remove the entry. The Unity null check is
        // true for a destroyed joystick, which is then dropped. Each drive is wrapped in Try, so
        // one failing stick does not skip the others.
        foreach (var stick in _sticks.ToArray())
            Try(() => { if (stick.Key != null) stick.Key.Drive(stick.Value.x, stick.Value.y); else _sticks.Remove(stick.Key); });
        // A key is released on the first Frame at or after its time, before the engine steps.
        foreach (var k in _keys.ToArray())
            if (Time.time >= k.until) { Engine.SetKey(k.key, false); _keys.Remove(k); }
        if (_drag.Count > 0)
        {
            var p = _drag.Dequeue();
            // One point goes out per frame. The flag is true while more points are queued and
            // false only for the final one.
            Engine.SetMouse(p, _drag.Count > 0);
        }
        // The engine steps after this frame's sticks, keys and mouse are applied.
        Engine.Step(deltaTime);
    }

    public void Run(string line)
    {
        // Runs of spaces collapse. A blank line or one starting with # does nothing.
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return;
        Try(() => Execute(a, line.Trim()));
    }

    // Each command's least number of arguments and its usage.
    static readonly Dictionary<string, (int args, string usage)> Usage = new Dictionary<string, (int, string)>
    {
        ["click"] = (1, "<path>"), ["type"] = (1, "<path> [text]"), ["item"] = (2, "<list> <index>"), ["scroll"] = (2, "<list> <index>"),
        ["slide"] = (2, "<path> <value>"), ["touch"] = (2, "<path> down|up"), ["stick"] = (2, "<Move|Rotation|Skill> <x> <y>, or <name> release"),
        ["key"] = (1, "<KeyCode>"), ["hold"] = (2, "<key> <seconds>"), ["drag"] = (4, "<x1> <y1> <x2> <y2>"), ["wait"] = (1, "<seconds>"),
        ["show"] = (0, ""), ["quit"] = (0, ""),
    };

    void Execute(string[] a, string line)
    {
        if (!Usage.TryGetValue(a[0], out var u)) throw new ArgumentException("unknown command " + a[0] + " (commands: " + string.Join(", ", Usage.Keys) + ")");
        // && binds tighter than ||, so a[2] is read only when at least two arguments exist. "stick
        // Move release" passes; "stick Move 0.5" fails.
        if (a.Length - 1 < u.args || a[0] == "stick" && a[2] != "release" && a.Length < 4) throw new ArgumentException("usage: " + a[0] + " " + u.usage);
        switch (a[0])
        {
            case "click": UIDriver.Click(a[1]); break;
            // This takes the text after the command and path from the trimmed line, so inner
            // spaces survive. For example, "type Login/Name hello world" gives "hello world".
            case "type": UIDriver.Type(a[1], line.Substring(a[0].Length).TrimStart().Substring(a[1].Length).Trim()); break;
            // int.Parse uses the current culture; a bad index throws FormatException, which Try
            // reports.
            case "item": UIDriver.ClickItem(a[1], int.Parse(a[2])); break;
            case "scroll": UIDriver.Scroll(a[1], int.Parse(a[2])); break;
            case "slide": UIDriver.Slide(a[1], Num(a[2])); break;
            case "touch": UIDriver.Touch(a[1], a[2] == "down"); break;
            case "stick":
                var stick = GameObject.Find("EasyTouchControlsCanvas")?.transform.Find(a[1] + " Joystick")?.GetComponent<ETCJoystick>()
                    ?? throw new ArgumentException("no joystick " + a[1] + " in this scene");
                // Removing the stick from the held set stops Frame from driving it again.
                if (a[2] == "release") { _sticks.Remove(stick); stick.Release(); }
                else { _sticks[stick] = new Vector2(Num(a[2]), Num(a[3])); stick.Drive(Num(a[2]), Num(a[3])); }
                break;
            case "key": Press(Key(a[1]), 0); break;
            // Busy stays true for the hold's length, so the caller waits before the next line.
            case "hold": Press(Key(a[1]), Num(a[2])); _busyUntil = Time.time + Num(a[2]); break;
            case "drag":
                // (x2-x1)*i is a float, so dividing by 10 does not truncate. For example, "drag 0
                // 0 100 50" queues 11 points: (0,0), (10,5), … (100,50).
                for (int i = 0; i <= 10; i++)
                    _drag.Enqueue(new Vector3(Num(a[1]) + (Num(a[3]) - Num(a[1])) * i / 10, Num(a[2]) + (Num(a[4]) - Num(a[2])) * i / 10, 0));
                // The end point is repeated, so the mouse reaches it once with more points pending
                // and once as the last point.
                _drag.Enqueue(_drag.Last());
                break;
            case "wait": _busyUntil = Time.time + Num(a[1]); break;
            case "show": _out.Write(Screen()); _out.Flush(); break;
            case "quit": Quit = true; break;
        }
    }

    void Press(KeyCode key, float seconds)
    {
        Engine.SetKey(key, true);
        // A tap still gets a release time slightly after now, so the key stays down until a later
        // frame's check.
        _keys.Add((key, Time.time + Math.Max(seconds, 0.001f)));
    }

    /// <summary>
    /// Case-insensitive. An unknown name makes Enum.Parse throw ArgumentException, which Try prints
    /// as a usage error.
    /// </summary>
    static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    /// <summary>
    /// Invariant culture, so "0.5" parses the same everywhere.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>A wrong command gets its message on the output; a script's exception is logged (stderr) as Unity would.</summary>
    void Try(Action action)
    {
        // Bad usage, unknown keys and bad numbers print "! message". Any ArgumentException from a
        // script, including its subclasses, lands in that first branch too; every other exception
        // is logged and summarised.
        try { action(); }
        catch (Exception e) when (e is ArgumentException || e is FormatException) { _out.WriteLine("! " + e.Message); _out.Flush(); }
        catch (Exception e) { Debug.LogError(e); _out.WriteLine("! exception in a script: " + e.GetType().Name + ": " + e.Message); _out.Flush(); }
    }

    /// <summary>The scene name, the visible UI (tips included, and tips a scene change or a newer tip cut short), the menu
    /// preview models (turn and outfit), the sounds playing, and every player's id, team, HP and position.</summary>
    public static string Screen()
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendLine("=== scene " + SceneManager.GetActiveScene().name + " at " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s");
        sb.Append(UIDriver.Render());
        foreach (var tip in TipWatch.CutShort) sb.AppendLine("tip (gone) \"" + tip + "\"");
        // Cut-short tips are printed once and then cleared, so the next show does not repeat them.
        TipWatch.CutShort.Clear();
        // Menu preview models: turn and outfit; sounds playing.
        foreach (var m in UnityEngine.Object.FindObjectsOfType<ChangeAni>())
        {
            var o = m.GetComponent<PlayerOptions>();
            // Reflection lists PlayerParts' public fields and keeps only those holding a
            // GameObject.
            var parts = typeof(PlayerParts).GetFields().Select(f => (f.Name, go: f.GetValue(o._PlayerParts) as GameObject)).Where(p => p.go != null);
            // Turn is the model's local y angle; the label is the parent's name, such as Player0.
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "preview {0} turn {1:0} skin {2} face {3}{4}", m.transform.parent.name,
                m.transform.localEulerAngles.y, Name(o._Skin.material), Name(o._Face.material), string.Concat(parts.Select(p => " " + p.Name.TrimStart('_') + " " + Name(p.go)))));
        }
        // Playing sources are grouped by clip name (or object name), volume and Audios type, so
        // duplicates print once with "xN".
        var sounds = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).GroupBy(s => string.Format(CultureInfo.InvariantCulture,
            "{0} ({1} vol {2:0.##})", s.clip != null ? s.clip.name : Name(s.gameObject), s.GetComponent<Audios>()?._AudioSourceType, s.volume)).ToArray();
        if (sounds.Length > 0) sb.AppendLine("sounds:" + string.Concat(sounds.Select(g => " " + g.Key + (g.Count() > 1 ? " x" + g.Count() : ""))));
        var builds = UnityEngine.Object.FindObjectsOfType<BuildingAction>();
        // Standing and fallen counts come from each BuildingAction's _IsDie.
        if (builds.Length > 0) sb.AppendLine("buildings " + builds.Count(b => !b._IsDie) + " standing, " + builds.Count(b => b._IsDie) + " fallen");
        foreach (var item in UnityEngine.Object.FindObjectsOfType<ItemData>())
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "item {0} at ({1:0.0}, {2:0.0})", item.ItemType, item.transform.position.x, item.transform.position.z));
        foreach (var turret in UnityEngine.Object.FindObjectsOfType<EmitTurret>())
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "turret {0} at ({1:0.0}, {2:0.0})", turret.name, turret.transform.position.x, turret.transform.position.z));
        foreach (var p in UnityEngine.Object.FindObjectsOfType<Player>())
        {
            var pos = p.transform.position;
            // Players are listed by _Id, _Team and _PlayerHp, with only x and z of the position; "
            // dead" follows the state's _IsDie.
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "player {0} team {1} hp {2} at ({3:0.0}, {4:0.0}){5}",
                p._Id, p._Team, p._PlayerHp, pos.x, pos.z, p._PlayerState._IsDie ? " dead" : ""));
        }
        sb.AppendLine("===");
        return sb.ToString();
    }

    /// <summary>
    /// Unity's null check also treats destroyed objects as null, which print as "-". The "(Clone)"
    /// and " (Instance)" suffixes are removed.
    /// </summary>
    static string Name(UnityEngine.Object o) => o == null ? "-" : o.name.Replace("(Clone)", "").Replace(" (Instance)", "");
}
