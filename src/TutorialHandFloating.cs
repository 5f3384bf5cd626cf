/*
 * Bobs the hand between its start and local Y -1.5, one second each way, forever.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialHandFloating : MonoBehaviour
{
    [SerializeField] private Transform _hand;

    private void Start()
    {
        _hand.DOLocalMoveY(-1.5f, 1f)
            .SetLoops(-1, LoopType.Yoyo);
    }
}
