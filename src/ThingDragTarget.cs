/*
 * Drop target whose Compare returns true for any Transform, so every dragged thing is accepted.
 */
using System;
using UnityEngine;

public class ThingDragTarget : AbstractDragAndDropTarget<Transform>
{
    public event Action OnThingDropped = () => { };
    public override bool Compare (Transform id)
    {
        return true;
    }
}
