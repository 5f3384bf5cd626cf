/*
 * Basket drop target that accepts any dropped food and counts it.
 */
using System;
using Zenject;
using UnityEngine;

public class FoodDragTarget : AbstractDragAndDropTarget<Transform> {
    public event Action OnFoodDroppedInBasket = () => { };

    private int _hamburgersCooked = 0;

    public int HamburgersCooked => _hamburgersCooked;

    public override bool Compare (Transform id) {
        // The event fires before the count goes up, so a handler reading HamburgersCooked sees the
        // previous value.
        OnFoodDroppedInBasket();
        _hamburgersCooked += 1;

        return true;
    }
}
