// Stand-in for the Unity engine: coroutines and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
    }

    /// <summary>A running coroutine; resumed by Engine.Step after Update.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _root;
        internal bool _stopped, _finished;
        object _wait;
        float _until;
        int _frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _root = routine; }

        // A coroutine ends with its object: destroyed or deactivated (a `new` MonoBehaviour has none and runs on).
        internal bool Done
        {
            get
            {
                if (_owner._go != null && (_owner._destroyed || !_owner._go.activeInHierarchy)) _stopped = true;
                return _stopped || _finished;
            }
        }

        /// <summary>
        /// Any other yielded value, null included, resumes on the next frame here, whereas Unity's
        /// WaitForFixedUpdate and WaitForEndOfFrame resume at their own points in the frame.
        /// </summary>
        internal bool Ready() => _wait switch
        {
            WaitForSeconds _ => Time.time >= _until,
            WaitUntil u => u._predicate(),
            Coroutine c => c.Done,
            _ => Engine.Frame > _frame,
        };

        internal void Advance()
        {
            try
            {
                if (!_root.MoveNext()) { _finished = true; return; }
            }
            catch (Exception e) { Debug.LogError(e); _finished = true; return; }
            _wait = _root.Current;
            _frame = Engine.Frame;
            if (_wait is WaitForSeconds w) _until = Time.time + w._seconds;
            else if (_wait is IEnumerator nested) _wait = Engine.StartCoroutine(_owner, nested);
        }
    }
}
