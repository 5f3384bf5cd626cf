using System;
using UnityEngine;

public class MapDrawingMapSet : MonoBehaviour
{
    [SerializeField]
    private tk2dBaseSprite _whitePlane;
    public event Action OnUpdate = () => { };
    public event Action OnFilled = () => { };
    private bool _isFilled;
    private float _fullArea;
    private float _filledArea;
    private int _countSegmet;
    /// <summary>
    /// Each segment adds its area once. The counter tracks segments not yet filled.
    /// </summary>
    public void AddArea(float area)
    {
        _fullArea += area;
        _countSegmet++;
    }
    public void AddFilledArea(float area)
    {
        _filledArea += area;
        _countSegmet--;
        OnUpdate.Invoke();
        // Fires when the count of unfilled segments reaches zero; with 12 registered, the 12th
        // fill triggers it, unless the controller's 90% rule has already filled the map and won.
        if (_countSegmet == 0 && !_isFilled)
        {
            OnFilled.Invoke();
        }
    }

    public void FillAll()
    {
        _whitePlane.SetAlpha(1, 0.5f);
        _isFilled = true;
    }

    public float GetProgress()
    {
        if (_isFilled)
        {
            return 1;
        }
        // Area-weighted, so 30 of 120 units filled gives 0.25.
        return _filledArea / _fullArea;
    }
}
