// The start (not Unity API): helpers that put together in code the scene objects and prefabs that the
// Unity editor would load from its files.
using System;
using FairyGUI;
using UnityEngine;

static class Build
{
    /// <summary>A GameObject under parent (or at the root) at a local position.</summary>
    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Adds a component and sets its inspector values.</summary>
    public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
    {
        var c = go.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    /// <summary>A GameObject showing a FairyGUI component, with the scripts that drive it.</summary>
    public static GameObject Panel(string name, string package, string component, params Type[] scripts)
    {
        var go = Go(name);
        go.Add<UIPanel>(p => { p.packageName = package; p.componentName = component; });
        foreach (var t in scripts) go.AddComponent(t);
        return go;
    }

    /// <summary>The options panel that the menu, battle and tutorial scenes hold.</summary>
    public static GameObject OptionsPanel() =>
        Panel("OptionsPanel", "OptionsPanel", "OptionsPanel", typeof(OptionsPanelView), typeof(OptionPanelLogic), typeof(OptionsPanelManager));

    public static Material Mat(string path) => Resources.Load(path, typeof(Material)) as Material;

    public static GameObject Prefab(string path) => Resources.Load(path) as GameObject;

    /// <summary>A character model under parent: the animator, the skin and face renderers and the anchors
    /// for weapon and outfit parts, set on options (a PlayerOptions on the model or above it).</summary>
    public static void Body(Transform model, PlayerOptions options)
    {
        options._PlayerAni = model.gameObject.Add<Animator>();
        options._Skin = Go("Skin", model).Add<MeshRenderer>(r => r.material = Mat("Materials/Cloth/Cloth_0"));
        options._Face = Go("Face", model, 0, 1.6f, 0).Add<MeshRenderer>(r => r.material = Mat("Materials/Face/Face_0"));
        options._LeftHand = Go("LeftHand", model, -0.4f, 1, 0).transform;
        options._RightHand = Go("RightHand", model, 0.4f, 1, 0).transform;
        options._OverHead = Go("OverHead", model, 0, 1.9f, 0).transform;
        options._Back = Go("Back", model, 0, 1.2f, -0.2f).transform;
        options._WaistU = Go("WaistU", model, 0, 1, 0).transform;
        options._WaistD = Go("WaistD", model, 0, 0.8f, 0).transform;
        options._ArmRU = Go("ArmRU", model, 0.3f, 1.3f, 0).transform;
        options._ArmRD = Go("ArmRD", model, 0.35f, 1.1f, 0).transform;
        options._ArmLU = Go("ArmLU", model, -0.3f, 1.3f, 0).transform;
        options._ArmLD = Go("ArmLD", model, -0.35f, 1.1f, 0).transform;
        options._PlayerParts = new PlayerParts();
    }
}
