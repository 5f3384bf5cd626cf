using UnityEngine;

/// <summary>
/// The camera the popups are drawn by.
/// </summary>
public class PopupCamera : MonoBehaviour
{
    [SerializeField] private Camera _camera;

    public Camera Camera => _camera;
}
