/*
 * Tells a click from a drag by distance. Press records the grab offset and stops any running
 * tween. Update moves the item only after the pointer has pulled it DragDistance away. From then
 * on it follows the pointer every frame. Drop then either clicks, places the item on an
 * overlapping target that accepts its id, or tweens it back to the local position recorded in
 * Awake.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// An item pressed through its tk2dUIItem. Released without moving, it is clicked; dragged, it follows
/// the pointer and, dropped over a target that takes its id, is placed there, else flies back home.
/// </summary>
public abstract class AbstractDragAndClickItem<TId, TTarget> : MonoBehaviour where TTarget : AbstractDragAndDropTarget<TId>
{
    private const float DragDistance = 0.1f;
    private const float BackHomeTime = 0.3f;

    [SerializeField] private TId _id;

    protected tk2dUIItem uiItem;

    private Vector3 _home;
    /// <summary>
    /// This is the item position minus the pointer position, so the item keeps the spot where it
    /// was grabbed instead of jumping to centre on the pointer.
    /// </summary>
    private Vector3 _grab;
    private bool _pressed;
    private bool _dragged;

    protected Collider Collider { get; private set; }

    protected bool DragEnabled { get; set; } = true;

    protected abstract void OnClick();

    protected abstract void OnTargetPlace(TTarget target);

    protected virtual void Awake()
    {
        Collider = GetComponent<Collider>();
        uiItem = GetComponent<tk2dUIItem>();
        uiItem.OnDown += Press;
        uiItem.OnUp += Drop;
        _home = transform.localPosition;
    }

    private void Press()
    {
        // This stops a fly-back that is still running, so a new grab starts from where the item is
        // now.
        transform.DOKill();
        _pressed = true;
        _dragged = false;
        _grab = transform.position - Pointer();
    }

    private void Update()
    {
        if (!_pressed || !DragEnabled)
            return;
        var to = Pointer() + _grab;
        // The distance is measured in two dimensions only. Once _dragged is set, this check no
        // longer applies, so even small moves are followed.
        if (!_dragged && Vector2.Distance(to, transform.position) < DragDistance)
            return;
        _dragged = true;
        // z is kept because the pointer point from Pointer carries the camera's depth, not the
        // item's.
        transform.position = new Vector3(to.x, to.y, transform.position.z);
    }

    private void Drop()
    {
        // An Up with no matching Down is ignored.
        if (!_pressed)
            return;
        _pressed = false;
        if (!_dragged)
        {
            OnClick();
            return;
        }
        var target = TargetUnder();
        if (target != null && target.Compare(_id))
            OnTargetPlace(target);
        else
            transform.DOLocalMove(_home, BackHomeTime);
    }

    private TTarget TargetUnder()
    {
        // Only the first enabled collider whose bounds overlap the item's bounds is taken. Its id
        // is the only one checked, so an overlapping target that comes later is never tried.
        foreach (var target in FindObjectsOfType<TTarget>())
        {
            var area = target.GetComponent<Collider>();
            if (area != null && area.enabled && area.bounds.Intersects(Collider.bounds))
                return target;
        }
        return null;
    }

    private static Vector3 Pointer() => Camera.main.ScreenToWorldPoint(Input.mousePosition);
}
