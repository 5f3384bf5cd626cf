/*
 * Sums the areas segments register and the areas they report cleaned, giving progress as a
 * fraction. Past 90% it reports 1 and raises OnFillAll, so the remaining segments fade, and
 * OnFilled once. Each event starts with an empty handler, so it can be raised with no subscribers.
 */
using System;
using UnityEngine;

public class WhaleCleaningWhaleSet : MonoBehaviour
{
    private float _fullArea;
    private float _filledArea;
    private int _countSegmet;
    private bool _finished;

    public event Action OnUpdate = () => { };
    public event Action OnFilled = () => { };
    public event Action OnFillAll = () => { };

    public void AddArea(float area)
    {
        _fullArea += area;
        _countSegmet++;
    }
    public void AddFilledArea(float area)
    {
        _filledArea += area;
       // Segments still not reported; reaching zero is the second way the game can end.
       _countSegmet --;

        if (!_finished && GetProgress() > 0.9f)
        {
            _finished = true;
            OnFillAll();
            OnFilled();
        }

        OnUpdate();

        // Reaching zero fires OnFilled only when the 90% rule above has not already fired it.
        if (_countSegmet == 0 && !_finished)
        {
            OnFilled();
        }
    }
    public float GetProgress()
    {
        if (_finished)
            return 1;

        return _filledArea / _fullArea;
    }
}
