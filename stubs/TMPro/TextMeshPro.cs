// Stand-in for TextMeshPro: texts keep what was set, no rendering.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        [SerializeField] private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
