/*
 * Pulses the object's scale to 0.8 and back forever, each way taking a random 1 to 1.5 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class PulsBubble : MonoBehaviour
{
    public void Start()
    {
        transform.DOScale(0.8f, Random.Range(1f, 1.5f)).SetLoops(-1, LoopType.Yoyo);
    }
}
