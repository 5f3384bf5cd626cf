using UnityEngine;
using Zenject;

public class CameraTransformConverter
{
    [Inject]
    private readonly PopupManager _popupManager;

    /// <summary>
    /// Passes the waypoint through its tk2d UI camera to the screen, then back through the popup
    /// camera, giving the world position where the popup camera shows the waypoint.
    /// </summary>
    public Vector3 Convert(Transform waypoint)
    {
        Camera camera = tk2dUIManager.Instance.GetUICameraForControl(waypoint.gameObject);

        Vector3 screenPos = camera.WorldToScreenPoint(waypoint.position);

        return _popupManager.PopupCamera.Camera.ScreenToWorldPoint(screenPos);
    }
}
