/*
 * Empties the TextMeshPro label when the object starts, so it shows no text.
 */
using TMPro;
using UnityEngine;

namespace MainMenu
{
    public class OneSignalUserID : MonoBehaviour
    {
        [SerializeField] private TextMeshPro _label;

        private void Start()
        {
            _label.text = string.Empty;
        }
    }
}
