/*
 * Lowers and raises an anchor by tweening the chain sprites' height and moving the anchor
 * transform, and shows a tutorial hand while the anchor is down. Fall sets _anchorFall, stretches
 * the chain from 13 to 406 and moves the anchor to _fallingPos over 1 s. When that finishes, it
 * alerts the barrier controller and registers with the tutorial if the anchor is still down. Raise
 * clears the flag, unregisters, and shrinks the chain back to 13. Taps only forward to
 * OnAnchorChainClick, which has no default handler, so a subscriber must exist before any click.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

public class AnchorController : AbstractButton, ITutorialItem
{

    [Inject]
    private TutorialController _tutorialController;
    
    [Inject]
    private VoiceController _voiceController;

    [SerializeField]
    private BarrierController _barrierController;

    [SerializeField]
    private tk2dSlicedSprite _anchorChainBg;

    [SerializeField]
    private tk2dTiledSprite _anchorChainTexture;

    [SerializeField]
    private Transform _tutorHand;

    [SerializeField]
    private Transform _anchor;

    [SerializeField]
    private Transform _defaultPos;

    [SerializeField]
    private Transform _fallingPos;

    private bool _anchorFall;

    public event System.Action OnAnchorChainClick;

    protected override void ButtonAction()
    {
        OnAnchorChainClick();
    }

    protected override void ButtonPressed()
    {
        OnAnchorChainClick();
    }

    public void Raise(System.Action callback = null)
    {
        // The flag is cleared before anything else so that a Fall tween still finishing will skip
        // RegisterTutorial once a raise has begun.
        _anchorFall = false;

        UnregisterTutorial();
        _soundManager.PlaySfx("s_anchor");
        DOTween.To(x =>
        {
            Vector2 vec = _anchorChainBg.dimensions;
            vec.y = x;
            _anchorChainBg.dimensions = vec;
            _anchorChainTexture.dimensions = vec;
        }, _anchorChainBg.dimensions.y, 13f, 1f);
        _anchor.DOLocalMove(_defaultPos.localPosition, 1f).OnComplete(
        delegate()
        {

            if (callback != null)
            {
                callback();
            }
        });
              
    }

    public void Fall(System.Action callback = null)
    {
        _anchorFall = true;
        _tutorHand.SetX(transform.position.x);
        _tutorHand.SetY(transform.position.y);

        DOTween.To(x =>
        {
            Vector2 vec = _anchorChainBg.dimensions;
            vec.y = x;
            _anchorChainBg.dimensions = vec;
            _anchorChainTexture.dimensions = vec;
        }, 13f, 406f, 1f);
        _anchor.DOLocalMove(_fallingPos.localPosition, 1f).OnComplete(
        delegate()
        {
            _barrierController.OnAnchorFallVoiceAlarm();

            if (callback != null)
            {
                callback();
            }

            // The flag is read when the move completes, not when Fall was called: if Raise ran
            // during the 1 s fall, the tutorial is not registered.
            if(_anchorFall)
            {
                RegisterTutorial();
            }
        });
    }

    private void RegisterTutorial()
    {
        _tutorialController.RegisterTutorial(this);
    }

    private void UnregisterTutorial()
    {
        _tutorialController.UnregisterTutorial(this);
    }

    public void ShowTutorial()
    {
        if(!_tutorialController.TutorActive)
        {
            return;
        }

        // ShowTutorial reschedules itself, 7 s after the voice line ends if it started, or after 3
        // s if PlayVoice returned false. The loop ends through HideTutorial or once TutorActive is
        // false.
        bool playing = _voiceController.PlayVoice("v_t_shipSwim_anchorFall", 5, () => 
        {
            Invoke("ShowTutorial", 7);
        });

        if(!playing)
        {
            Invoke("ShowTutorial", 3);
        }

        _tutorHand.gameObject.SetActive(true);

    }

    public void HideTutorial()
    {
        _tutorHand.gameObject.SetActive(false);
        // CancelInvoke drops every pending Invoke on this component, which stops the ShowTutorial
        // retry loop.
        CancelInvoke();
    }

}
