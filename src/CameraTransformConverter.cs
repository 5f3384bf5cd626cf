using UnityEngine;
using Zenject;

public class CameraTransformConverter
{
    [Inject]
    private readonly PopupManager _popupManager;

    /// <summary>
    /// Passes the waypoint through its tk2d UI camera, then the popup camera, giving a position in
    /// popup-camera screen space.
    /// </summary>
    public Vector3 Convert(Transform waypoint)
    {
        Camera camera = tk2dUIManager.Instance.GetUICameraForControl(waypoint.gameObject);

        Vector3 screenPos = camera.ScreenToWorldPoint(waypoint.position);
        screenPos = _popupManager.PopupCamera.Camera.WorldToScreenPoint(screenPos);

        return screenPos;
    }
}
