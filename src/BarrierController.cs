/*
 * Handles a tappable obstacle on the ship's route, or, when _isBarrier is false, a trigger that
 * drops the anchor. Entering its trigger either tells ShipCharacter a barrier is in the way and
 * registers the tutorial hand, or tells the ship the anchor falls. A tap plays the destroy
 * animation and disables the collider. After 1.5 s it fades the sprite, tells the ship the way is
 * clear and sets the shared LastBarrierDestroyed flag on BarriersBaseLayerController. When the
 * barrier is enabled again, that flag and OnFirstTimeAfterEnableDestroyingComplete decide whether
 * it shows itself or switches off.
 */
using UnityEngine;
using System.Collections;
using Zenject;

public class BarrierController : AbstractButton, ITutorialItem
{

    [Inject]
    private VoiceController _voiceController;

    [Inject]
    private TutorialController _tutorialController;

    [SerializeField]
    private BarriersBaseLayerController _barriersBaseLayerController;

    [SerializeField]
    private ShipCharacter _shipCharacter;

    [SerializeField]
    private Transform _tutorHand;

    [SerializeField]
    private tk2dSprite _barrierSprite;

    [SerializeField]
    private string _barrierTypeSound;

    [SerializeField]
    private bool _isBarrier;

    public event System.Action OnAnchorFall = () => { };

    public event System.Action OnBarrierOnWay = () => { };

    public event System.Action OnWayIsClean = () => { };

    protected override void OnEnable()
    {

        base.OnEnable();

        // When the layer is first activated, the layer raises this event, and each barrier that
        // subscribed marks the flag and deactivates itself.
        _barriersBaseLayerController.OnBarriersLayerEnable += DisableBarriers;

        // The flag is false during the layer's own first activation, so barriers skip this block
        // and are then switched off by DisableBarriers.
        if (_barriersBaseLayerController.OnFirstTimeAfterEnableDestroyingComplete)
        {
            // A barrier shows only if the previous one was destroyed, and it sets the flag back to
            // false. This lets one barrier appear for each one cleared; any other barrier enabled
            // meanwhile turns itself off.
            if (!_barriersBaseLayerController.LastBarrierDestroyed)
            {
                
                gameObject.SetActive(false);
            }
            else
            {
                _barriersBaseLayerController.LastBarrierDestroyed = false;
                // The collider is turned back on because a tap disables it.
                Collider.enabled = true;
                
                if (_isBarrier)
                {
                    
                    // This restores the sprite that ClearTheWay faded out on an earlier pass.
                    _barrierSprite.SetAlpha(1f, 0.01f);
                    
                    PlaySound();
                }
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _barriersBaseLayerController.OnBarriersLayerEnable -= DisableBarriers;
    }

    protected override void ButtonAction()
    {
        UnregisterTutorial();
        GetComponent<Animator>().SetTrigger("DestroyBarrier");
        // The collider is disabled so that repeated taps cannot start ClearTheWay again.
        Collider.enabled = false;
        StartCoroutine(ClearTheWay());
    }

    protected override void ButtonPressed()
    {
        UnregisterTutorial();
        GetComponent<Animator>().SetTrigger("DestroyBarrier");
        Collider.enabled = false;
        StartCoroutine(ClearTheWay());
    }

    private void PlaySound()
    {
        _voiceController.PlayVoice(_barrierTypeSound, 12);
    }

    private IEnumerator ClearTheWay()
    {
        _soundManager.PlaySfx("s_shipSwim_obstacleDisappear");
        // The wait lets the DestroyBarrier animation play before the fade and the ship's release.
        yield return new WaitForSeconds(1.5f);
        _barrierSprite.SetAlpha(0f, 1f);
        _shipCharacter.WayIsClean();
        // The flag is set last, so the next barrier enabled after this point will show itself.
        _barriersBaseLayerController.LastBarrierDestroyed = true;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Only real barriers register the tutorial and point the hand at the sprite; the anchor
        // variant just makes the ship drop anchor.
        if (_isBarrier)
        {
            _tutorHand.SetX(_barrierSprite.transform.position.x);
            _tutorHand.SetY(transform.position.y);

            RegisterTutorial();

            _shipCharacter.BarrierOnWay();
        }
        else
        {
            _shipCharacter.AnchorFall();
        }
    }

    public void OnAnchorFallVoiceAlarm()
    {
        _voiceController.PlayVoice(_barrierTypeSound, 11);
    }

    private void DisableBarriers()
    {
        // Setting the flag before hiding means the first barrier enabled after the layer appears
        // is allowed to show.
        _barriersBaseLayerController.LastBarrierDestroyed = true;
        gameObject.SetActive(false);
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

        // The same self-rescheduling loop as the other tutorial items: 7 s after the voice ends,
        // or 3 s if it did not start.
        bool playing = _voiceController.PlayVoice("v_t_shipSwim", 5, () => 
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
        CancelInvoke();
    }
}
