/*
 * Moves the ship through obstacles and storm waves and reports back through events. MoveStop and
 * MoveNormal carry a tween duration, ShipBalanceOffset carries a tilt of -1, 0 or 1, and
 * ProgressFill fires once per cleared obstacle. A barrier or a falling anchor stops the ship;
 * WayIsClean or a click on the anchor chain fills progress and resumes movement. On each storm
 * wave the ship tilts to alternate sides after a delay and shows the balance button for the
 * opposite side. SetShipBalanced levels it again, raises StormComplete, and fills progress when
 * the rotation ends.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Zenject;

public class ShipCharacter : MonoBehaviour, ITutorialItem
{
    [SerializeField]
    private InOpenSeaMinigameController _inOpenSeaMinigameController;

    [SerializeField]
    private BubbleController _bubbleController;

    [SerializeField]
    private AnchorController _anchorController;

    [SerializeField]
    private tk2dSprite _anchorSprite;

    [SerializeField]
    private Collider _anchorCollider;

    [Inject]
    private readonly SoundManager _soundManager;

    [Inject]
    private TutorialController _tutorialController;

    [Inject]
    private VoiceController _voiceController;

    [SerializeField]
    private Transform _tutorHand,
                      _leftBalanceButton,
                      _rightBalanceButton,
                      _anchorChain,
                      _fallingAnchor,
                      _anchorStartPoint,
                      _shipBalanceButtons,
                      _rescueRing;

    [SerializeField]
    private float _timeBetweenWaves;

    /// <summary>
    /// Flipped on every wave: true makes the next tilt go to +15 degrees and shows the right
    /// button.
    /// </summary>
    [SerializeField]
    private bool _shipRotateDirection;

    /// <summary>
    /// These events start as null, so each must have a subscriber, such as the game controller,
    /// before an obstacle fires.
    /// </summary>
    public event Action<float> MoveStop;

    public event Action<float> MoveNormal;

    public event Action<int> ShipBalanceOffset;

    public event Action ProgressFill;

    public event Action StormComplete;

    private void OnEnable()
    {
        _anchorController.OnAnchorChainClick += AnchorRaise;
        _inOpenSeaMinigameController.OnStormWavesStageBegin += RotateShip;
        _inOpenSeaMinigameController.OnStormWavesStageComplete += StormWavesStageComplete;
    }

    private void OnDisable()
    {
        _anchorController.OnAnchorChainClick -= AnchorRaise;
        _inOpenSeaMinigameController.OnStormWavesStageBegin -= RotateShip;
        _inOpenSeaMinigameController.OnStormWavesStageComplete -= StormWavesStageComplete;
    }

    public void BarrierOnWay()
    {
        _soundManager.PlaySfx("s_shipSwim_alert", string.Empty, null, false, false);
        MoveStop(0.5f);
        ShipBalanceOffset(1);
        // After 0.5 s CatsStayNormal sets the offset back to 0; Invoke finds the method by its
        // exact name.
        Invoke("CatsStayNormal", 0.5f);
    }

    public void AnchorFall()
    {
        _anchorCollider.enabled = true;
        MoveStop(0.5f);
        ShipBalanceOffset(1);
        Invoke("CatsStayNormal", 0.5f);
        // The empty callback leaves the anchor down until the chain click calls AnchorRaise.
        _anchorController.Fall(() => { });
        _bubbleController.ShowBubble(_anchorSprite);
    }

    private void CatsStayNormal()
    {
        ShipBalanceOffset(0);
    }

    public void AnchorRaise()
    {
        _bubbleController.HideBubble();
        // Progress is counted before the raise animation, while movement only resumes in Raise's
        // callback.
        ProgressFill();
        _anchorCollider.enabled = false;
        _anchorController.Raise(() =>
        {
            MoveNormal(0.5f);
        });
    }

    public void WayIsClean()
    {
        ProgressFill();
        MoveNormal(0.5f);
    }

    private void RotateShip()
    {
        // InitStormWavesStage raises the complete event, which hides this container, before the
        // begin event on every wave, so the container is hidden and shown again each time.
        _shipBalanceButtons.gameObject.SetActive(true);

        if (_shipRotateDirection)
        {
            BalanceToLeft();
        }
        else
        {
            BalanceToRight();
        }
    }

    private void BalanceToLeft()
    {
        // The hand is placed on the button this tilt will show, the right one for a tilt to the
        // left.
        _tutorHand.SetY(_rightBalanceButton.position.y);
        _tutorHand.SetX(_rightBalanceButton.position.x);
        _shipRotateDirection = false;
        var shipRotation = new Vector3(0f, 0f, 15f);

        // OnPlay runs only after the _timeBetweenWaves delay, so the sound, the button swap and
        // the stop happen then, and the tutorial is registered once the 2 s tilt completes.
        transform.DORotate(shipRotation, 2f).SetEase(Ease.InOutBack).SetDelay(_timeBetweenWaves).OnPlay(() =>
        {
            _soundManager.PlaySfx("s_shipSwim_shipStorm", string.Empty, null, false, false);
            _leftBalanceButton.gameObject.SetActive(false);
            _rightBalanceButton.gameObject.SetActive(true);
            ShipBalanceOffset(1);
            MoveStop(3f);
        }).OnComplete(() =>
        {
            RegisterTutorial();
        });
    }

    private void BalanceToRight()
    {
        _tutorHand.SetY(_leftBalanceButton.position.y);
        _tutorHand.SetX(_leftBalanceButton.position.x);
        _shipRotateDirection = true;
        var shipRotation = new Vector3(0f, 0f, -15f);

        transform.DORotate(shipRotation, 2f).SetEase(Ease.InOutBack).SetDelay(_timeBetweenWaves).OnPlay(() =>
        {
            _soundManager.PlaySfx("s_shipSwim_shipStorm", string.Empty, null, false, false);
            _leftBalanceButton.gameObject.SetActive(true);
            _rightBalanceButton.gameObject.SetActive(false);
            ShipBalanceOffset(-1);
            MoveStop(3f);
        }).OnComplete(() =>
        {
            RegisterTutorial();
        });
    }

    public void SetShipBalanced()
    {
        UnregisterTutorial();
        // DOKill cancels a tilt that is still running or waiting on its delay, so its callbacks do
        // not fire after the ship is levelled.
        transform.DOKill();
        _leftBalanceButton.gameObject.SetActive(false);
        _rightBalanceButton.gameObject.SetActive(false);
        var shipRotation = new Vector3(0f, 0f, 0f);

        // With no delay, OnPlay fires at once, so StormComplete reaches StormController before
        // ProgressFill lets the controller switch waves.
        transform.DORotate(shipRotation, 2f).SetEase(Ease.InOutBack).OnPlay(() =>
        {
            _soundManager.PlaySfx("s_shipSwim_shipStorm", string.Empty, null, false, false);
            ShipBalanceOffset(0);
            MoveNormal(3f);
            StormComplete();
        }).OnComplete(() =>
        {
            // Progress, and so the next wave, comes only after the 2 s levelling rotation
            // finishes.
            ProgressFill();
        });
    }

    private void StormWavesStageComplete()
    {
        _shipBalanceButtons.gameObject.SetActive(false);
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

        // Repeats the hint 7 s after the voice ends (unless hidden by then), or retries after 3 s
        // if it did not play.
        if (!_voiceController.PlayVoice("v_t_shipSwim_giantWave", 5, () => { if (_tutorHand.gameObject.activeSelf) Invoke("ShowTutorial", 7f); }))
        {
            Invoke("ShowTutorial", 3f);
        }

        _tutorHand.gameObject.SetActive(true);
    }

    public void HideTutorial()
    {
        _tutorHand.gameObject.SetActive(false);
        // CancelInvoke also drops a pending CatsStayNormal, not only the ShowTutorial repeat.
        CancelInvoke();
    }
}
