// Stand-in: Unity UI namespace, which the game imports but never uses.
namespace UnityEngine.UI { }
