/*
 * A traceable treasure outline. It adds a treasure id, a voice key, a reveal effect, and a
 * tutorial hand on top of the generic points-connection set. Stroking start and stop register and
 * unregister the hand hint, which points at the next segment to trace.
 */
using GameMechanicsStorage.PointsConnection;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DG.Tweening;

public class DigTreasureStrokeSet : PointsConnectionSet<DigTreasureStrokeSegment>, ITutorialItem
{
    [Inject] private TutorialController _tutorialController;
    [SerializeField] private TreasureId _treasureId;
    [SerializeField] private string _overrideSoundKey;
    [Inject(Id = "tutorHand")] private Transform _tutorHand;
    public TreasureId TreasureId => _treasureId;

    [SerializeField] private Transform _treasureParent;
    [SerializeField] private tk2dBaseSprite _treasureShadowSprites;

    public string GetKey
    {
        get
        {
            // Falls back to "v_treasure_" plus the enum name of _treasureId when no override key
            // is set.
            return string.IsNullOrEmpty(_overrideSoundKey) ? "v_treasure_" + _treasureId : _overrideSoundKey;
        }
    }

    public void Show()
    {
        // Two yoyo loops shrink the treasure to 0.7 and back over 0.4 s in total.
        _treasureParent.transform.DOScale(0.7f, 0.2f).SetLoops(2, LoopType.Yoyo);
        _treasureShadowSprites.SetAlpha(0, 0.4f);
    }

    public override void StartStroking()
    {
        base.StartStroking();
        _tutorialController.RegisterTutorial(this);
    }

    public override void StopStroking()
    {
        base.StopStroking();
        _tutorialController.UnregisterTutorial(this);
    }

    public void ShowTutorial()
    {
        // No hint is shown once every segment is connected.
        if (IsComplete)
        {
            return;
        }

        // Moves the hand onto the next segment the player should trace.
        _tutorHand.position = _nextSegment.transform.position;
        _tutorHand.gameObject.SetActive(true);
    }
    public void HideTutorial()
    {
        _tutorHand.gameObject.SetActive(false);
    }
}
