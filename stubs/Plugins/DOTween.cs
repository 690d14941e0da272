// Stand-in for DOTween (DG.Tweening): the one Goto overload the scripts call.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly Dictionary<string, (bool value, float at)> _bools = new Dictionary<string, (bool, float)>();

        /// <summary>Tweens the bool named id to endValue over duration seconds (a bool changes at the end).</summary>
        public static void Goto(string id, float duration, bool endValue) => _bools[id] = (endValue, Time.time + duration);
    }
}
