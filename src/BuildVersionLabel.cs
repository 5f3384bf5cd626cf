/*
 * Writes the application version and the build version into a text label each time the component
 * is enabled.
 */
using TMPro;
using UnityEngine;

public class BuildVersionLabel : MonoBehaviour
{
    [SerializeField] private TMP_Text _textMesh;

    private void OnEnable()
    {
        _textMesh.text = string.Format("v {0}({1})", Application.version, BuildVersionHolder.GetVersion());
    }
}
