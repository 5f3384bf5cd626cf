/*
 * Drives two steps of the chain with one component, told apart by _catsOnShip. Without it,
 * InitStep shows the cats' bubble and voice after 0.2 s and registers the tutorial hand; a click
 * moves the cats onto the ship, raises CatsUpToShip and calls EndStep 3 s later. With it, a random
 * cat is picked to raise the flag; a click hides the bubble and starts that cat's raise, and
 * OnFlagIsRaised calls EndStep, which plays the closing voice before advancing.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Zenject;

public class ThreeCatsController : StepChainController, ITutorialItem
{
    [Inject] private VoiceController _voiceController;
    [Inject] private SoundManager _soundManager;
    [Inject] private TutorialController _tutorialController;
    [SerializeField] private ThreeCatsButton _threeCatsButton;
    [SerializeField] private BubbleController _bubble;
    [SerializeField] private ShipFlagController _shipFlagController;
    
    [SerializeField] private List<OneCatOfThree> _everyOfThreeCats;
    [SerializeField] private Transform _navPointOnShip;
    [SerializeField] private Transform _tutorHand;
    [SerializeField] private tk2dSprite _selfSprite;

    private OneCatOfThree _oneOfThree;
    private bool _catsOnShip;

    public event Action CatsUpToShip;

    protected override void OnEnable()
    {
        _shipFlagController.OnFlagIsRaised += EndStep;
        _threeCatsButton.OnCatsClick += CatsAction;
    }

    protected override void OnDisable()
    {
        _shipFlagController.OnFlagIsRaised -= EndStep;
        _threeCatsButton.OnCatsClick -= CatsAction;
    }
    
    public override void InitStep()
    {
        if (_catsOnShip)
        {
            Invoke(nameof(ShowOneCatBubble), 0.2f);
        }
        else
        {
            base.InitStep();
            Invoke(nameof(ShowCatsBubble), 0.2f);
            RegisterTutorial();
        }
    }

    public void ShowOneCatBubble()
    {
        _oneOfThree = _everyOfThreeCats.GetRandomItem();
        _oneOfThree.GetComponent<Collider>().enabled = true;
        _bubble.ShowBubble(_oneOfThree.SelfSprite);
        PlayOneCatVoice();
    }

    private void PlayOneCatVoice()
    {
        // Retries every second until the voice starts, and only then registers the chosen cat's
        // tutorial.
        if (!_voiceController.PlayVoice("v_shipStart_liftFlag", 14))
        {
            Invoke(nameof(PlayOneCatVoice), 1f);
        }
        else
        {
            _oneOfThree.RegisterTutorial();
        }
    }
    
    public void ShowCatsBubble()
    {
        GetComponent<Collider>().enabled = true;
        _voiceController.PlayVoice("v_advPrepare_char_threeCats", 12);
        _bubble.ShowBubble(_selfSprite);
    }

    public void CatsAction()
    {
        _soundManager.PlaySfx("s_tapGood1");
        if (_catsOnShip)
        {
            _bubble.HideBubble();
            _oneOfThree.StartRaiseFlag();
        }
        else
        {
            CatsMove();
        }
    }

    private void CatsMove()
    {
        _soundManager.PlaySfx("s_advPrepare_catRun");
        UnregisterTutorial();
        GetComponent<Collider>().enabled = false;
        CatsUpToShip.Invoke();
        _bubble.HideBubble();
        // Reparents the cats to the ship point and snaps local x and y to 0 with zero-duration
        // tweens.
        transform.SetParent(_navPointOnShip);
        transform.DOLocalMoveX(0f, 0);
        transform.DOLocalMoveY(0f, 0);
        Invoke(nameof(EndStep), 3);
    }

    public override void EndStep()
    {
        if (_catsOnShip)
        {
            // On the ship the chain advances only from the callback that runs when the closing
            // voice ends.
            _voiceController.PlayVoice("v_shipStart_end", 60, () =>
            {
                base.EndStep();
            });
        }
        else
        { 
            // Set before base.EndStep because StepSwitch calls InitStep synchronously, so if the
            // next step is this component it already takes the on-ship branch.
            _catsOnShip = true;
            base.EndStep();
        }
    }

    private void RegisterTutorial()
    {
        _tutorHand.SetX(transform.position.x);
        _tutorHand.SetY(transform.position.y);
        _tutorialController.RegisterTutorial(this);
    }
    
    private void UnregisterTutorial()
    {
        _tutorialController.UnregisterTutorial(this);
    }
    
    public void ShowTutorial()
    {
        _tutorHand.gameObject.SetActive(true);
    }

    public void HideTutorial()
    {
        _tutorHand.gameObject.SetActive(false);
        // CancelInvoke with no name also drops a pending ShowCatsBubble, PlayOneCatVoice or
        // EndStep invoke.
        CancelInvoke();
    }
}
