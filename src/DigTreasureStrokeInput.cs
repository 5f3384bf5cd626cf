/*
 * Turns pointer input into drawing on the treasure set. A press starts drawing at the pointer's
 * world position. Each frame while pressed, it moves the drawing point and hands every layer-8
 * segment under the pointer to the set. Release ends the stroke.
 */
using UnityEngine;
using Zenject;

public class DigTreasureStrokeInput : MonoBehaviour
{
    [SerializeField] private tk2dUIItem _uiItem;
    [Inject(Id = "MainCamera")] private tk2dCamera _camera;

    [SerializeField] private DigTreasureStrokeSet _strokeSet;

    public DigTreasureStrokeSet StrokeSet { set => _strokeSet = value; }

    private bool _isPressed;

    private void OnEnable()
    {
        // Subscriptions are paired with OnDisable so repeated enables do not stack handlers.
        _uiItem.OnDown += OnPress;
        _uiItem.OnUp += OnUp;
    }


    private void OnPress()
    {
        // Ignores a second down event while a stroke is already in progress.
        if (_isPressed)
        {
            return;
        }

        _isPressed = true;
        _strokeSet.SetDrawingPos(_camera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition));
    }

    private void OnUp()
    {
        // An up event without an earlier press is ignored, so ReleaseDrawing runs once per stroke.
        if (!_isPressed)
        {
            return;
        }

        _strokeSet.ReleaseDrawing();
        _isPressed = false;
    }

    private void Update()
    {
        if (!_isPressed)
        {
            return;
        }

        // Screen coordinates are turned into world space through the tk2d screen camera.
        _strokeSet.SetDrawingPos(_camera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition));

        var hits =
            Physics.RaycastAll(_camera.ScreenCamera.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, 1 << 8);

        if (hits.IsNullOrEmpty())
        {
            return;
        }

        foreach (var hit in hits)
        {
            var segment = hit.collider.GetComponent<DigTreasureStrokeSegment>();
            if (segment != null)
            {
                // Every segment under the pointer is offered, and the set decides whether it
                // connects.
                _strokeSet.Connect(segment);
            }
        }
    }


    private void OnDisable()
    {
        _uiItem.OnDown -= OnPress;
        _uiItem.OnUp -= OnUp;
    }
}
