// Stand-in for the Unity engine: attributes, and the UnityEngine.UI and UnityEngine.EventSystems
// namespaces that scripts import without using anything from them.
namespace UnityEngine
{
    /// <summary>Marks a non-public field that Instantiate copies, as Unity serializes it.</summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute { }
}
namespace UnityEngine.UI { internal static class Placeholder { } }
namespace UnityEngine.EventSystems { internal static class Placeholder { } }
