/*
 * Sets single world position axes on a transform, and places copies of a prefab under a parent.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetX(this Transform transform, float x)
    {
        // position is a struct copy, so one axis is changed and the whole vector is written back.
        // The result is in world space, not local.
        var position = transform.position;
        position.x = x;
        transform.position = position;
    }

    public static void SetY(this Transform transform, float y)
    {
        var position = transform.position;
        position.y = y;
        transform.position = position;
    }

    public static void SetZ(this Transform transform, float z)
    {
        var position = transform.position;
        position.z = z;
        transform.position = position;
    }

    /// <summary>
    /// A copy of prefab under the transform, at its local origin.
    /// </summary>
    public static void InstantiateAsChild(this Transform parent, GameObject prefab)
    {
        // The copy is parented first, then moved to the parent's origin, whatever position the
        // prefab held.
        Object.Instantiate(prefab, parent).transform.localPosition = Vector3.zero;
    }
}
