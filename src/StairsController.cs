/*
 * Step in the chain for clearing the ladder. InitStep enables the collider and bubble and replays
 * the ladder voice every second until it starts; after the voice, if the ladder still waits, the
 * wrong-thing button and tutorial hand appear. A click from the StairsButton on the same
 * GameObject shrinks the ladder and ends the step.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

public class StairsController : StepChainController, ITutorialItem
{
    [Inject] private TutorialController _tutorialController;
    [Inject] private VoiceController _voiceController;
    [SerializeField] private BubbleController _bubble;
    [SerializeField] private WrongThingButton _wrongThingButton;
    [SerializeField] private CamController _camController;
    
    [SerializeField] private Transform _tutorHand;
    [SerializeField] private Transform _tutorPoint;
    [SerializeField] private tk2dSprite _selfSprite;
    
    private bool _stairsActive;

    protected override void OnEnable()
    {
        GetComponent<StairsButton>().OnStairsClick += StairsRaise;
    }

    protected override void OnDisable()
    {
        GetComponent<StairsButton>().OnStairsClick -= StairsRaise;
        
        // Disabling also drops this item from the tutorial controller.
        UnregisterTutorial();
    }

    public override void InitStep()
    {
        StairsActive();
    }

    public void StairsActive()
    {
        // Retries call StairsActive again, so the flag limits collider and bubble setup to the
        // first call.
        if (!_stairsActive)
        {
            _stairsActive = true;
            GetComponent<Collider>().enabled = true;
            _bubble.ShowBubble(_selfSprite);
        }
        
        if (!_voiceController.PlayVoice("v_shipStart_clearLadder", 
            50,
            () =>
            {
                if (_stairsActive)
                {
                    _wrongThingButton.gameObject.SetActive(true);
                    _tutorHand.SetX(_tutorPoint.position.x);
                    _tutorHand.SetY(_tutorPoint.position.y); 
                    RegisterTutorial();
                }
            }))
        {
            Invoke(nameof(StairsActive), 1f);
        }
        else
        {
            CancelInvoke(nameof(StairsActive));
        }
    }

    private void StairsRaise()
    {
        // Cancels a pending retry and clears _stairsActive, so a voice callback that ends after
        // the click skips showing the wrong-thing button and hand.
        CancelInvoke(nameof(StairsActive));
        
        _stairsActive = false;
        _wrongThingButton.gameObject.SetActive(false);
        UnregisterTutorial();
        GetComponent<Collider>().enabled = false;

        // Squashes the object's Y scale to 0 over 1 s; the bubble hides when the tween starts and
        // EndStep advances the chain when it finishes.
        transform.DOScaleY(0.0f, 1f).OnStart(() =>
        {
            _bubble.HideBubble();
        }).
            OnComplete(() =>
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
        // Hint loop. It repeats 7 s after the voice ends, or after 3 s if the voice could not
        // start. HideTutorial's CancelInvoke ends it, and a voice that ends after it schedules
        // nothing.
        if (!_voiceController.PlayVoice("v_t_shipStart", 5, () =>
        {
            if (_tutorHand.gameObject.activeSelf)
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
        // Cancels every pending Invoke here, including a StairsActive retry, not only the hint
        // loop.
        CancelInvoke();
    }
}
