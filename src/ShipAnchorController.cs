/*
 * Step in the scene's chain for lifting the anchor. InitStep enables the collider, shows the
 * bubble and plays the lift voice, retrying each second until it starts; after the voice, if the
 * anchor still waits, the wrong-thing button and tutorial hand appear. A click from the
 * ShipAnchorButton on this GameObject animates chain and anchor for one second, then EndStep
 * advances the chain.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class ShipAnchorController : StepChainController, ITutorialItem
{
    [Inject] private TutorialController _tutorialController;
    [Inject] private VoiceController _voiceController;
    [Inject] private SoundManager _soundManager;
    
    /* SelfRefs  */ 
    [SerializeField] private WrongThingButton _wrongThingButton;
    [SerializeField] private BubbleController _bubble;
    [SerializeField] private tk2dSprite _selfSprite;
    
    /* AnchorEvents */
    [SerializeField] private tk2dSlicedSprite _anchorChainBg;
    [SerializeField] private tk2dTiledSprite _anchorChainTexture;
    [SerializeField] private Transform _tutorHand;
    [SerializeField] private Transform _tutorPoint;
    
    [SerializeField] private Transform _fallingAnchor;
    [SerializeField] private Transform _anchorTargetPoint;
    
    private bool _anchorActive;

    protected override void OnEnable()
    {
        GetComponent<ShipAnchorButton>().OnAnchorClick += AnchorRaise;
    }

    protected override void OnDisable()
    {
        GetComponent<ShipAnchorButton>().OnAnchorClick -= AnchorRaise;
    }

    private void Start()
    {
    }
    
    public override void InitStep()
    {
        AnchorActive();
    }

    private void AnchorActive()
    {
        // AnchorActive re-enters through the 1 s retry, so the flag keeps collider and bubble
        // setup to the first call.
        if (!_anchorActive)
        {
            _anchorActive = true;
            GetComponent<Collider>().enabled = true;
            _bubble.ShowBubble(_selfSprite);
        }

        // PlayVoice returning false schedules another attempt in 1 s; once the voice starts, any
        // pending retry is cancelled.
        if (!_voiceController.PlayVoice("v_shipStart_liftAnchor",
            50,
            () =>
            {
                if (_anchorActive) 
                {
                    _wrongThingButton.gameObject.SetActive(true);
                    _tutorHand.SetX(_tutorPoint.position.x);
                    _tutorHand.SetY(_tutorPoint.position.y);
                    RegisterTutorial();
                }
            }))
        {
            Invoke(nameof(AnchorActive), 1f);
        }
        else
        {
            CancelInvoke(nameof(AnchorActive));
        }
    }

    private void AnchorRaise()
    {
        // Cancelling the retry stops setup from running again, and clearing _anchorActive makes a
        // voice callback that ends later skip the wrong-thing button and tutorial.
        CancelInvoke(nameof(AnchorActive));
        
        _anchorActive = false;
        _wrongThingButton.gameObject.SetActive(false);
        UnregisterTutorial();
        GetComponent<Collider>().enabled = false;
        _soundManager.PlaySfx("s_anchor");

        // Tweens the chain height from its current y to 8 over 1 s, writing the same size to the
        // background and the tiled texture so they stay matched.
        DOTween.To(x =>
            {
                var newSize = _anchorChainBg.dimensions;
                newSize.y = x;
                _anchorChainBg.dimensions = newSize;
                _anchorChainTexture.dimensions = newSize;
            }, _anchorChainBg.dimensions.y, 8.0f, 1f
        );

        _fallingAnchor.DOMoveY(_anchorTargetPoint.position.y, 1f).OnStart(() =>
        {
            _bubble.HideBubble();
        }).OnComplete(() =>
        {
            EndStep();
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
        if (!_tutorialController.TutorActive)
        {
            return;
        }
        if (!_voiceController.PlayVoice("v_t_shipStart", 5, () =>
        {
            Invoke(nameof(ShowTutorial), 7);
        }))
        {
            Invoke(nameof(ShowTutorial), 3);
        }

        _tutorHand.gameObject.SetActive(true);
    }

    public void HideTutorial()
    {
        _tutorHand.gameObject.SetActive(false);
        // CancelInvoke with no name drops every pending Invoke on this behaviour, the ShowTutorial
        // loop and any AnchorActive retry alike.
        CancelInvoke();
    }
}
