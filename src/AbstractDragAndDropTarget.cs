using UnityEngine;

/// <summary>
/// A place that dragged items are dropped on; its collider is the drop area. Compare says whether it
/// takes the item of that id.
/// </summary>
public abstract class AbstractDragAndDropTarget<TId> : MonoBehaviour
{
    public abstract bool Compare(TId id);
}
