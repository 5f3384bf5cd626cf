/*
 * Drives one pooled seagull through a single raid on a burger: it flies an approach path, waits
 * above the burger, swoops in, grabs it and flies to an exit point. SetParams must run first to
 * supply the burger, the start and end points, the callbacks and the pool. PrepeareFoodGrab starts
 * the approach tween, whose completion chains into MoveToFood, then GrabBurger, then FlyAway. A
 * tap (ButtonAction) cuts this chain short and sends the bird off without the burger. The fly and
 * look tween handles are shared by all these steps, and the tutorial finger shows only while the
 * bird waits and a tutorial has been requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

public class AngrySeagullController : SeagullController, ITutorialItem
{
    /// <summary>
    /// Static, so the count is shared by every seagull and survives pooling; it decides which grab
    /// triggers a "stolen" voice line.
    /// </summary>
    private static int _burgersCountGrabbed;

    [Inject] private readonly VoiceController _voiceController;
    [Inject] private readonly SoundManager _soundManager;
    [Inject] private readonly TutorialController _tutorialController;
    [SerializeField] private ChasingAwaySeagullsMinigameController _awaySeagullsMinigameController;
    [SerializeField] private Transform _tutorialParent;
    [SerializeField] private Transform _tutorialFinger;
    [SerializeField] private Transform _burgerInClawParent;
    [SerializeField] private Transform _prepeareGrabBurgerLookPoint;
    [SerializeField] private List<Transform> _prepeareGrabBurgerPath;
    [SerializeField] private List<Transform> _grabBurgerPath;

    private Transform _tutorialFingerInstance;
    private bool _flyInProgress;
    private ChasingAwaySeagullsMinigameController _gameController;
    private BurgerController _burger;
    private Vector3 _startPoint;
    private Vector3 _endPoint;
    private GenericPool<AngrySeagullController> _myPool;
    private string _previousStolenSound;
    private bool _movedFromRight;
    private bool _seagullWaitingForGrabBurger;
    private bool _tutorialCalled;
    private Tweener _lookTweener;
    private bool _rotationToOutPointStarted;

    private event Action _onGrabBurger = () => { };
    private event Action<AngrySeagullController> _onSeagullFlyAway = value => { };

    public bool FlyInProgress => _flyInProgress;

    public ChasingAwaySeagullsMinigameController GameController
    {
        set => _gameController = value;
    }

    public BurgerController Burger
    {
        get { return _burger; }
        set { _burger = value; }
    }

    /// <summary>
    /// Burger position moved onto the seagull's z plane, then offset by the claw anchor's position
    /// in the seagull's local space; used only to decide which side the burger is on.
    /// </summary>
    private Vector3 burgerPos
    {
        get
        {
            var newPos = _burger.transform.position;
            newPos.z = transform.position.z;
            newPos -= transform.InverseTransformPoint(_burgerInClawParent.position);

            return newPos;
        }
    }

    public void SetParams(BurgerController burger, Vector3 startPoint, Vector3 endPoint, Action onGrabBurger,
        Action<AngrySeagullController> onSeagullFlyAway, GenericPool<AngrySeagullController> myPool)
    {
        _burger = burger;
        _myPool = myPool;
        _endPoint = endPoint;
        _startPoint = startPoint;
        _onGrabBurger = onGrabBurger;
        _onSeagullFlyAway = onSeagullFlyAway;

        transform.localPosition = _startPoint;
    }

    public void PrepeareFoodGrab(float startDelay)
    {
        Collider.enabled = true;
        _animator.SetBool("Snatch", false);

        // Mathf.Sign gives -1 when the burger is left of the bird and 1 otherwise. For example, a
        // bird at x=5 and a burger at x=2 give Sign(-3) = -1, so _movedFromRight is true.
        var directionX = Mathf.Sign(burgerPos.x - transform.position.x);
        _movedFromRight = Math.Abs(directionX + 1) < Mathf.Epsilon;
        // The z scale of the model is set to the direction (1 or -1), flipping it along z to face
        // the burger.
        _seagullObj.localScale = new Vector3(1f, 1f, directionX);

        // Path points are copied and moved to the bird's own depth, so the Sidescroller2D path
        // stays in one plane.
        var result = _prepeareGrabBurgerPath.Select(obj => obj.position).ToList();
        for (var i = 0; i < result.Count; i++)
        {
            var tempPos = result[i];
            tempPos.z = transform.position.z;
            result[i] = tempPos;
        }

        // The path is laid out for an approach from the right. For a bird coming from the left,
        // each point is mirrored around the burger's x as x' = bx - |x - bx|. For example, bx=0
        // turns x=3 into -3, while x=-1 stays at -1.
        if (!_movedFromRight)
        {
            for (var i = 0; i < result.Count; i++)
            {
                var tempPos = result[i];
                var distanceX = Mathf.Abs(tempPos.x - _burger.transform.position.x);
                tempPos.x = _burger.transform.position.x - distanceX;
                result[i] = tempPos;
            }
        }

        var tempLookPointPos = _prepeareGrabBurgerLookPoint.position;
        tempLookPointPos.z = transform.position.z;
        // Speed-based tween, so the value is units per second, varied per flight between 0.9 and
        // 1.2 times _flySpeed.
        var flySpeed = _flySpeed * Random.Range(0.9f, 1.2f);
        _flyTweener = transform.DOPath(result.ToArray(), flySpeed, PathType.CatmullRom, PathMode.Sidescroller2D)
            .SetSpeedBased()
            .SetDelay(startDelay)
            .SetEase(Ease.OutCubic)
            .SetLookAt(tempLookPointPos, Vector3.left)
            .OnStart(() => { _flyInProgress = true; })
            .OnUpdate(() =>
            {
                // Once 70% of the approach is covered, the animator switches to its waiting pose.
                if (_flyTweener.ElapsedPercentage() > 0.7f)
                    _animator.SetBool("Waiting", true);
            })
            .OnComplete(() =>
            {
                // Arrival starts the swoop tween right away, but its delay gives a tap window. If
                // ShowTutorial was called before arrival, _tutorialCalled makes the finger appear
                // now.
                MoveToFood();
                _soundManager.PlaySfx("s_coockingBurger_seagull");
                _seagullWaitingForGrabBurger = true;
                if (_tutorialCalled)
                    ShowTutorial();
            });
    }

    private void MoveToFood()
    {
        _gameController.SetMotherFright();
        var flySpeed = _flySpeed * Random.Range(0.9f, 1.2f);
        var result = _grabBurgerPath.Select(obj => obj.position).ToList();
        for (var i = 0; i < result.Count; i++)
        {
            var tempPos = result[i];
            tempPos.z = transform.position.z;
            result[i] = tempPos;
        }

        if (!_movedFromRight)
        {
            for (var i = 0; i < result.Count; i++)
            {
                var tempPos = result[i];
                var distanceX = Mathf.Abs(tempPos.x - _burger.transform.position.x);
                tempPos.x = _burger.transform.position.x - distanceX;
                result[i] = tempPos;
            }
        }

        var rotateTarget = transform.rotation.eulerAngles;
        rotateTarget.z -= 15;
        // A 15 degree tilt starts 0.1 s before the swoop path. Both delays are doubled while the
        // tutorial's first intro runs, giving a longer tap window.
        _lookTweener = transform.DORotate(rotateTarget, 0.3f).SetDelay(_tutorialController.FirstIntro ? 1.3f : 0.6f);
        _flyTweener = transform.DOPath(result.ToArray(), flySpeed, PathType.CatmullRom, PathMode.Sidescroller2D)
            .SetSpeedBased()
            .SetDelay(_tutorialController.FirstIntro ? 1.4f : 0.7f)
            .SetEase(Ease.InOutSine)
            .OnStart(() =>
            {
                // The waiting window and finger end the moment the swoop actually starts moving.
                _seagullWaitingForGrabBurger = false;
                HideTutorial();
            })
            .OnComplete(GrabBurger)
            .OnUpdate(() =>
            {
                // Halfway through the swoop the bird turns toward the exit once; the flag stops
                // the turn from restarting on every update.
                if (_flyTweener.ElapsedPercentage() > 0.5f && !_rotationToOutPointStarted)
                    RotateToFlyOutPoint();
            });
    }

    /// <summary>
    /// Kills the tilt tween, then takes the angle from the right axis to the exit point. A bird
    /// that came from the right is turned 180 degrees about y with z mirrored as 180 - angle; for
    /// example, a 30 degree exit gives (0, 180, 150).
    /// </summary>
    private void RotateToFlyOutPoint()
    {
        if (_lookTweener != null)
        {
            _lookTweener.Kill();
            _lookTweener = null;
        }

        var outRotation = Quaternion.FromToRotation(Vector3.right, _endPoint - transform.position);
        _lookTweener = transform.DORotate(new Vector3(0f, _movedFromRight ? 180f : 0f,
                _movedFromRight ? 180f - outRotation.eulerAngles.z : outRotation.eulerAngles.z), 0.2f)
            .SetEase(Ease.InOutSine);
        _rotationToOutPointStarted = true;
    }

    private void GrabBurger()
    {
        // A burger already taken by another gull is left alone here.
        if (_burger.GrabedBySeagull)
            return;

        // Parenting to the claw makes the burger follow the bird from now on.
        _burger.transform.SetParent(_burgerInClawParent);
        Collider.enabled = false;
        _burger.GrabedBySeagull = true;
        _onGrabBurger();

        // Every third grab plays a stolen line, unless the tutorial voice is playing. In that case
        // the count steps back so the next grab retries; for example, 2 goes to 3, then back to 2,
        // and the next grab reaches 3 again.
        _burgersCountGrabbed++;
        if (_burgersCountGrabbed % 3 == 0)
        {
            if (_soundManager.IsPlayed("v_t_cookingBurger"))
            {
                _burgersCountGrabbed--;
            }
            else
            {
                // Find returns the first entry that differs from the last one played, so the two
                // lines alternate; the first call (null) gives the first entry.
                _previousStolenSound = new List<string>
                    {
                        "v_cookingBurger_stolen",
                        "v_cookingBurger_stolen2"
                    }.Find(obj => obj != _previousStolenSound);
                _voiceController.PlayVoice(_previousStolenSound, 11);
            }
        }

        // Passes true when the count mod 3 is 2 (counts 2, 5, 8...), meaning the next grab is the
        // one that triggers the stolen line.
        _gameController.BurgerGrabBySeagull(_burgersCountGrabbed % 3 == 2);
        FlyAway(true);
    }

    /// <summary>
    /// Kills both tweens, makes sure the exit turn has started, hides the tutorial and moves
    /// linearly to _endPoint. On arrival the bird returns to its pool, releases the carried burger
    /// to the burger pool if withBurger is set, and notifies _onSeagullFlyAway.
    /// </summary>
    public void FlyAway(bool withBurger)
    {
        if (_flyTweener != null)
        {
            _flyTweener.Kill();
            _flyTweener = null;
        }

        if (_lookTweener != null)
        {
            _lookTweener.Kill();
            _lookTweener = null;
        }

        if (!_rotationToOutPointStarted)
            RotateToFlyOutPoint();

        _seagullWaitingForGrabBurger = false;
        HideTutorial();
        _animator.SetBool("Snatch", true);
        var flySpeed = _flySpeed * Random.Range(0.8f, 1.2f);
        _flyTweener = transform.DOMove(_endPoint, flySpeed).SetSpeedBased()
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                _flyTweener = null;
                // Checks the active list first because Release may already have returned this bird
                // to the pool.
                if (_myPool.GetAllActiveObjects().Contains(this))
                    _myPool.ReleaseObject(this);
                _flyInProgress = false;

                if (withBurger)
                    _burger.Release();

                _onSeagullFlyAway(this);
            });
    }

    /// <summary>
    /// Stops every tween on the transform and pools the bird; clearing the rotation flag lets its
    /// next flight turn toward the exit again.
    /// </summary>
    public void Release()
    {
        if (DOTween.IsTweening(transform))
            transform.DOKill();
        if (_myPool.GetAllActiveObjects().Contains(this))
            _myPool.ReleaseObject(this);
        _rotationToOutPointStarted = false;
    }

    /// <summary>
    /// Resets the per-flight state so a pooled bird starts its next use clean, and drops it from
    /// the tutorial controller's list.
    /// </summary>
    protected override void OnDisable()
    {
        _rotationToOutPointStarted = false;
        _animator.SetBool("Waiting", false);
        _seagullWaitingForGrabBurger = false;
        HideTutorial();
        _tutorialController.UnregisterTutorial(this);

        base.OnDisable();
    }

    protected override void OnEnable()
    {
        // The finger is created once per bird and kept hidden across pool cycles until
        // ShowTutorial activates it.
        if (_tutorialFingerInstance == null)
        {
            _tutorialFingerInstance = Instantiate(_tutorialFinger);
            _tutorialFingerInstance.SetParent(_tutorialParent);
            _tutorialFingerInstance.localPosition = Vector3.zero;
            _tutorialFingerInstance.gameObject.SetActive(false);
        }

        _tutorialController.RegisterTutorial(this);

        base.OnEnable();
    }

    /// <summary>
    /// The tap is reported to the minigame, every tween is killed and the collider is turned off so
    /// the same bird cannot be tapped twice, then the bird leaves without the burger.
    /// </summary>
    protected override void ButtonAction()
    {
        _awaySeagullsMinigameController.TapSeagull();
        if (DOTween.IsTweening(transform))
            transform.DOKill();
        if (_flyTweener != null)
        {
            _flyTweener.Kill();
            _flyTweener = null;
        }

        Collider.enabled = false;
        FlyAway(false);
    }

    private void Update()
    {
        // Resets the finger holder's world rotation each frame so it stays upright while the bird
        // tilts.
        _tutorialParent.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Records the request even when the bird is not waiting yet; PrepeareFoodGrab's completion
    /// shows the finger later in that case.
    /// </summary>
    public void ShowTutorial()
    {
        _tutorialCalled = true;
        if (!_seagullWaitingForGrabBurger)
            return;
        _tutorialFingerInstance.gameObject.SetActive(true);
    }

    public void HideTutorial()
    {
        // Also clears the request, so a hide before arrival cancels a pending show.
        _tutorialCalled = false;
        _tutorialFingerInstance.gameObject.SetActive(false);
    }
}
