// Stand-in for the Unity engine: Resources.Load (prefabs registered by the host, text files beside the
// program, and blank named placeholders for art).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> _assets = new Dictionary<(string, Type), Object>();
        internal static void Reset() => _assets.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && Engine.LoadPrefab(path) is GameObject go) return go;
            if (_assets.TryGetValue((path, systemTypeInstance), out var a)) return a;
            Object asset = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in new[] { ".xml", ".txt", ".json", ".bytes" })
                {
                    var file = Path.Combine(Engine.ResourcesFolder, path + ext);
                    if (File.Exists(file)) { asset = new TextAsset { text = File.ReadAllText(file) }; break; }
                }
            // An untyped Load passes Object, which no placeholder type equals, so only prefabs and
            // text come back here; Unity returns any asset at the path.
            if (systemTypeInstance == typeof(Material)) asset = new Material(Path.GetFileName(path));
            else if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(AudioClip))
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            return _assets[(path, systemTypeInstance)] = asset;
        }
    }
}
