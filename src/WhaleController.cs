/*
 * Moves the whale between hiding islands and decides when a photo counts. The trigger handlers
 * track whether a collider tagged Frame overlaps the whale, and Update times that overlap. Once
 * the overlap reaches _delayBeforeFrameExist, the fountain sprites play in sequence, and when the
 * last one fades out OnFrameExist tells the minigame controller to count a photo. The controller's
 * OnNotYetWin moves the whale to another random island through WhaleHide, which then raises
 * OnWhaleHides. OnWinGame stops the timing and swaps the body for the smiling whale.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class WhaleController : MonoBehaviour
{
    public event Action OnFrameExist;
    public event Action OnWhaleHides;

    [Inject]
    private readonly SoundManager _soundManager;

    [SerializeField]
    private PhotoWithWhaleMinigameController _photoWithWhaleMinigameController;
    [SerializeField]
    private List<Transform> _hidingIslands;
    [SerializeField]
    private List<tk2dSprite> _fountainSprites;
    [SerializeField]
    private Transform _whalesHead;
    [SerializeField]
    private Transform _whalesBody;
    [SerializeField]
    private Transform _smilingWhale;
    [SerializeField]
    private Transform _whaleFountain;
    [SerializeField]
    private Transform _tutorHandParent;
    [SerializeField]
    private Transform _onWinWhalePositionPoint;
    [SerializeField]
    private float _delayBeforeFrameExist;

    private Transform _newHidingPlace;
    /// <summary>
    /// Seconds of continuous overlap with the frame; reset when the frame leaves or when a photo
    /// fires.
    /// </summary>
    private float _timeInFrame;
    private bool _whaleInFrame;
    /// <summary>
    /// Set on a win so that Update stops counting further photos.
    /// </summary>
    private bool _gameWinned;

    private void Start()
    {
        WhaleHide();
    }

    private void Update()
    {
        if (_whaleInFrame && !_gameWinned)
        {
            if (_timeInFrame < _delayBeforeFrameExist)
            {
                _timeInFrame += Time.deltaTime;
            }
            else
            {
                // Clearing _whaleInFrame below stops the timer, so another photo needs a fresh
                // OnTriggerEnter from the frame.
                _soundManager.PlaySfx("s_whalePhoto");
                DoFountain();
                _timeInFrame = 0;
                _whaleInFrame = false;
            }
        }
    }

    private void OnEnable()
    {
        _photoWithWhaleMinigameController.OnWinGame += WinGame;
        _photoWithWhaleMinigameController.OnNotYetWin += WhaleHide;
    }

    private void OnDisable()
    {
        _photoWithWhaleMinigameController.OnWinGame -= WinGame;
        _photoWithWhaleMinigameController.OnNotYetWin -= WhaleHide;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Frame")
        {
            _whaleInFrame = true;
        }
    }
    private void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == "Frame")
        {
            _whaleInFrame = false;
            _timeInFrame = 0;
        }
    }

    private void DoFountain()
    {
        // Sets the fountain's depth 0.1 beyond the current island's z.
        _whaleFountain.SetZ(_newHidingPlace.transform.position.z + 0.1f);
        // Needs at least three sprites, which start 0, 0.2 and 0.4 seconds apart; only the last
        // one's fade-out raises OnFrameExist, so each fountain counts one photo.
        _fountainSprites[0].SetAlpha(1, 0.2f).SetDelay(0).OnComplete(() => _fountainSprites[0].SetAlpha(0, 0.1f).SetDelay(0));
        _fountainSprites[1].SetAlpha(1, 0.2f).SetDelay(0.2f).OnComplete(() => _fountainSprites[1].SetAlpha(0, 0.1f).SetDelay(0.2f));
        _fountainSprites[2].SetAlpha(1, 0.2f).SetDelay(0.4f).OnComplete(() => _fountainSprites[2].SetAlpha(0, 0.1f).SetDelay(0.3f).OnComplete(() => OnFrameExist()));
    }

    private void WhaleHide()
    {
        // Leaving out the current island forces a move, so at least two islands are needed for
        // there to be one to pick.
        var newPlacesList = _hidingIslands.FindAll(x => x != _newHidingPlace);
        _newHidingPlace = newPlacesList.GetRandomItem();
        var newPosition = _newHidingPlace.position;
        var islandCharacter = _newHidingPlace.GetComponentInChildren<IslandCharacter>();
        // A non-zero local x on the island's character sets the head's x scale directly; at zero,
        // the head's x is compared with the target instead, giving scale 1 when the target lies to
        // its left.
        if (islandCharacter.WhaleTailDirectionX() != 0)
        {
            _whalesHead.DOScaleX(islandCharacter.WhaleTailDirectionX(), 0);
        }
        else
        {
            if (_whalesHead.position.x > newPosition.x)
            {
                _whalesHead.DOScaleX(1, 0);
            }
            else
            {
                _whalesHead.DOScaleX(-1, 0);
            }
        }
        newPosition.z = _whalesHead.position.z;
        // The move and the scale changes take 0.01 seconds each, and the scale goes from 1 to 0.2
        // and back to 1; OnWhaleHides fires once the scale is restored.
        _whalesHead.DOMove(newPosition, 0.01f).OnPlay(() =>
        {
            _whalesHead.DOScale(_whalesHead.localScale * 0.2f, 0.01f).OnComplete(() =>
            {
                _whalesHead.DOScale(_whalesHead.localScale * 5, 0.01f).OnComplete(() =>
                {
                    OnWhaleHides();
                });
            });
        });
    }

    private void WinGame()
    {
        transform.DOKill();
        _gameWinned = true;
        _whalesBody.gameObject.SetActive(false);
        // The head drops almost instantly to 20 units below the win point, then, with the smiling
        // whale shown, rises to the win point over one second.
        _whalesHead.DOMoveY(_onWinWhalePositionPoint.position.y - 20, 0.01f).OnComplete(() =>
        {
            _smilingWhale.gameObject.SetActive(true);
            _whalesHead.DOMove(_onWinWhalePositionPoint.position, 1f);
        }
        );
    }
}
