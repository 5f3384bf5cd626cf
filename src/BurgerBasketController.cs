/*
 * Returns the first basket slot with no child, where a delivered burger gets parented; First
 * throws if every slot is taken.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BurgerBasketController : MonoBehaviour
{
    [SerializeField] private List<Transform> _burgerPivots;

    public Transform GetFreePivot()
    {
        return _burgerPivots.First(obj => obj.childCount == 0);
    }
}
