/*
 * One treasure prefab for the new-treasure popup; its id selects it, and Fade takes all its
 * sprites to transparent over 0.7 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupNewTreasureTreasure : MonoBehaviour {

    [SerializeField]
    private TreasureId _treasure;

    [SerializeField]
    private List<tk2dBaseSprite> _treasuresSprites;

    public TreasureId Treasure {
        get {
            return _treasure;
        }
    }

    public void Fade() {
        _treasuresSprites.ForEach(a => a.SetAlpha(0f, 0.7f));
    }
}
