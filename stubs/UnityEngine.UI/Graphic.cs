// Stand-in for UnityEngine.UI: the game imports the namespace and uses none of its members; Graphic is
// here as the base of TextMeshPro's texts, keeping their colour. No rendering.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }
}
