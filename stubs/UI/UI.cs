// Stand-in: Unity UI namespace, which the game imports but never uses.
namespace UnityEngine.UI
{
    /// <summary>Marks the namespace; the game uses no Unity UI type.</summary>
    public static class UINamespace { }
}
