/*
 * Returns this object's local x position, including zero, as the tail direction value.
 */
using UnityEngine;

public class IslandCharacter : MonoBehaviour
{
    public float WhaleTailDirectionX()
    {
        if (transform.localPosition.x != 0 )
        {
            return transform.localPosition.x;
        }
        return 0;
    }
}
