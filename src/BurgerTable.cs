/*
 * Gives scene references for the burger table. MoveToBasketPath returns a new list each time: the
 * authored path with a free basket slot added as its last point. Each call can end at a different
 * slot, and the serialized list stays unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BurgerTable : MonoBehaviour
{
    [SerializeField] private Transform _burgerPoint;
    [SerializeField] private BurgerBasketController _basketController;
    [SerializeField] private List<Transform> _moveToBasketPath;

    public Transform BurgerPoint
    {
        get { return _burgerPoint; }
    }

    public BurgerBasketController BasketController
    {
        get { return _basketController; }
    }

    public List<Transform> MoveToBasketPath
    {
        get
        {
            var result = _moveToBasketPath.ToList();
            result.Add(_basketController.GetFreePivot());

            return result;
        }
    }
}
