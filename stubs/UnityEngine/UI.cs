// Stand-in for the Unity engine's uGUI namespace: the game names it in `using` lines and builds its screens with NGUI instead.
namespace UnityEngine.UI
{
    internal static class Namespace { }
}
