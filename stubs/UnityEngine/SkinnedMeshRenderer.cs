// Stand-in for the Unity engine: SkinnedMeshRenderer (what Anima2D hands out); state only.
namespace UnityEngine
{
    public partial class SkinnedMeshRenderer : Renderer
    {
    }
}
