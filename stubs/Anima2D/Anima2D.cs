// Stand-in for Anima2D: sprite meshes keep their colour, no skinning or rendering.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public class SkinnedMeshCombiner : MonoBehaviour
    {
        /// <summary>The renderer of the combined mesh on this object (added if the object has none).</summary>
        public SkinnedMeshRenderer cachedSkinnedRenderer
        {
            get
            {
                var skinnedRenderer = GetComponent<SkinnedMeshRenderer>();
                return skinnedRenderer != null ? skinnedRenderer : gameObject.AddComponent<SkinnedMeshRenderer>();
            }
        }
    }
}
