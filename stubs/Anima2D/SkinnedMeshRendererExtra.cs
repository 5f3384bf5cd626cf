// Stand-in engine extra (for Anima2D): UnityEngine.SkinnedMeshRenderer, the renderer a SkinnedMeshCombiner hands out; state only.
namespace UnityEngine
{
    public partial class SkinnedMeshRenderer : Renderer
    {
    }
}
