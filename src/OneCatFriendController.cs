/*
 * A tappable friend character that the player picks for the trip, gated by a content type and a
 * per-character cooldown. ChangecharacterState decides what a tap does by assigning ClickAction.
 * With everything unlocked, a tap selects the friend directly. If the friend was never selected or
 * its wait is over, a tap opens a purchase or ad popup, or selects for free. Otherwise a countdown
 * bubble offers a purchase. Once chosen, each further SelectChar fades the character out, jumps it
 * to the next point of _pathOfCatFriend, fades it back in, moves the camera and, at the last
 * point, ends the step.
 */
using Analytics;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Zenject;

public class OneCatFriendController : AbstractButton, ITutorialItem
{
	/// <summary>
	/// Stays null until ChangecharacterState runs in Start; both tap handlers skip it while it is
	/// null.
	/// </summary>
	private System.Action ClickAction;

	[Inject]
	private GameCycleController _gameCycleController;

	[Inject]
	private IContentService _contentService;

	[Inject]
	private PopupManager _popupManager;

	[Inject]
	private VoiceController _voiceController;

	[Inject]
	private TutorialController _tutorialController;

	[Inject]
	private readonly IAnalyticsService _analyticsService;

	[SerializeField]
	private FriendCharactersId _friendCharacterId;

	[SerializeField]
	private CamController _mainCamController;

	[SerializeField]
	private StepChainController _stepChainController;

	[SerializeField]
	private AllFriendsController _allFriendsController;

	[SerializeField]
	private Animator _characterAnimator;

	[SerializeField]
	private List<Transform> _pathOfCatFriend;

	[SerializeField]
	private Transform _tutorHand;

	[SerializeField]
	private tk2dSprite _selfSprite;

	[SerializeField]
	private List<tk2dBaseSprite> _charSprites;

	[Header("Timing")]
	[SerializeField]
	private ContentType _contentType;

	[SerializeField]
	private List<string> _voiceAfterFriendChoosen;

	[SerializeField]
	private GameObject _bubble;

	[SerializeField]
	private GameObject _timeBubble;

	[SerializeField]
	private TextMeshPro _timing;

	[SerializeField]
	private GameObject _adsIcon;

	[SerializeField]
	private GameObject _inAppIcon;

	[SerializeField]
	private GameObject _freeIcon;

	[SerializeField]
	private string _selfSound;

	[SerializeField]
	private int _waitTime;

	/// <summary>
	/// Whole seconds left on the cooldown; TimingCorountine lowers it once per second.
	/// </summary>
	private int _secondsLeft;

	/// <summary>
	/// Index of the path point the next move goes to; it is raised only inside the move tween's
	/// completion callback.
	/// </summary>
	private int _pathPointCounter;

	/// <summary>
	/// The first SelectChar registers this friend as chosen, and later calls only move it along the
	/// path.
	/// </summary>
	private bool _friendChoosen;

	protected override void Awake()
	{
		base.Awake();
		// GetComponentsInChildren includes this object, and its results are appended to whatever
		// the inspector already put in the list, so the fades reach every child sprite.
		foreach (tk2dBaseSprite sprite in GetComponentsInChildren<tk2dBaseSprite>())
		{
			_charSprites.Add(sprite);
		}
	}

	private void Start()
	{
		ChangecharacterState();
		// The integer Random.Range excludes its maximum, so the arm animation fires once after 4
		// to 14 seconds.
		Invoke("DelayedArmMove", UnityEngine.Random.Range(4, 15));
	}

	public void DelayedArmMove()
	{
		_characterAnimator.SetTrigger("Arms");
	}

	protected override void OnEnable()
	{
		// Each subscription here is removed in OnDisable, so a disabled friend ignores global
		// enable/disable and unlock events.
		_allFriendsController.DisableFriends += DisableCollider;
		_allFriendsController.EnableFriends += EnableCollider;
		_contentService.OnUnlockAll += ChangecharacterState;
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		_contentService.OnUnlockAll -= ChangecharacterState;
		_allFriendsController.DisableFriends -= DisableCollider;
		_allFriendsController.EnableFriends -= EnableCollider;
		base.OnDisable();
	}

	private void DisableCollider()
	{
		SetColliderState(false);
		// Both bubbles are hidden as well, so no price or timer stays visible while friends are
		// locked.
		_bubble.SetActive(false);
		_timeBubble.SetActive(false);
	}

	private void EnableCollider()
	{
		SetColliderState(true);
	}

	protected override void ButtonAction()
	{
		if (ClickAction != null)
		{
			ClickAction();
		}
		UnregisterTutorial();
	}

	protected override void ButtonPressed()
	{
		if (ClickAction != null)
		{
			ClickAction();
		}
		base.ButtonPressed();
		UnregisterTutorial();
	}

	public void ToHandWheel()
	{
		// Called from outside as the character reaches the wheel. With 5 path points, a counter of
		// 3 plays the own sound, and a counter of 4 retries the start voice every second until
		// PlayVoice accepts it.
		if (_pathPointCounter == _pathOfCatFriend.Count - 2)
		{
			_voiceController.PlayVoice(_selfSound);
		}
		if (_pathPointCounter == _pathOfCatFriend.Count - 1 && !_voiceController.PlayVoice("v_shipStart_setDriver"))
		{
			Invoke("ToHandWheel", 1f);
		}
	}

	private void SelectChar()
	{
		StopCoroutine("TimingCorountine");
		_bubble.SetActive(false);
		_timeBubble.SetActive(false);
		// First tap: hand this friend and its sprite to AllFriendsController, record the id in the
		// game cycle and play a random confirmation line. Later taps: reparent onto the current
		// path point before moving.
		if (!_friendChoosen)
		{
			_soundManager.PlaySfx("s_tapGood1");
			_friendChoosen = true;
			_allFriendsController.CatFriend = this;
			_allFriendsController.SelfSprite = _selfSprite;
			_gameCycleController.SetSelectedCharacter(_friendCharacterId);
			_voiceController.PlayVoice(_voiceAfterFriendChoosen.GetRandomItem());
		}
		else
		{
			_soundManager.PlaySfx("s_tapGood1");
			base.transform.SetParent(_pathOfCatFriend[_pathPointCounter]);
		}
		// The collider stays off until AllFriendsController raises EnableFriends.
		SetColliderState(false);
		MoveCatfriend();
	}

	private void MoveCatfriend()
	{
		_allFriendsController.HideBubble();
		HideChar();
		// The 0.01 s move after a 0.25 s delay is effectively a jump, hidden by the 0.5 s
		// fade-out. With 5 points, index 3 also plays the end voice, and index 4 ends the step
		// before the counter rises to 5.
		base.transform.DOMove(_pathOfCatFriend[_pathPointCounter].position, 0.01f).SetDelay(0.25f).OnComplete(delegate
		{
			ShowChar();
			if (_pathPointCounter == _pathOfCatFriend.Count - 2)
			{
				_voiceController.PlayVoice("v_advPrepare_end", 50);
				_mainCamController.MoveCamera();
			}
			else
			{
				_mainCamController.MoveCamera();
			}
			if (_pathPointCounter == _pathOfCatFriend.Count - 1)
			{
				_stepChainController.EndStep();
			}
			_pathPointCounter++;
		});
	}

	private void ShowChar()
	{
		foreach (tk2dBaseSprite charSprite in _charSprites)
		{
			charSprite.SetAlpha(1f, 0.5f);
		}
	}

	private void HideChar()
	{
		foreach (tk2dBaseSprite charSprite in _charSprites)
		{
			charSprite.SetAlpha(0.0f, 0.5f);
		}
	}

	/// <summary>
	/// Reruns at Start, when everything is unlocked, when the countdown reaches zero, and from the
	/// ad popup callbacks.
	/// </summary>
	private void ChangecharacterState()
	{
		StopCoroutine("TimingCorountine");
		if (_contentService.IsUnlockAll)
		{
			_bubble.SetActive(false);
			_timeBubble.SetActive(false);
			ClickAction = SelectChar;
			return;
		}
		// Looks up this friend's entry in the shared timing list to find when it was last used.
		DateTime usedTime = _gameCycleController.CharacterTimingInfo.Find((CharacterInfo a) => a._id == _friendCharacterId)._usedTime;
		TimeSpan timeSpan = DateTime.Now.Subtract(usedTime);
		// Example: with _waitTime 300 and the friend selected 120 s ago, neither test passes, so
		// the countdown branch runs with 180 seconds left.
		if (!_gameCycleController.CharacterTimingInfo.Find((CharacterInfo a) => a._id == _friendCharacterId)._selected || timeSpan.TotalSeconds > _waitTime)
		{
			// A content type matching none of the three cases falls through to the countdown
			// branch below.
			if (_contentType == ContentType.Inapp)
			{
				_bubble.SetActive(true);
				_timeBubble.SetActive(false);
				_adsIcon.SetActive(false);
				_inAppIcon.SetActive(true);
				_freeIcon.SetActive(false);
				_timing.gameObject.SetActive(false);
				ClickAction = delegate
				{
					SendAnalitics("paid");
					ShowInAppPopup();
				};
				return;
			}
			if (_contentType == ContentType.Ads)
			{
				_bubble.SetActive(true);
				_timeBubble.SetActive(false);
				_adsIcon.SetActive(true);
				_inAppIcon.SetActive(false);
				_freeIcon.SetActive(false);
				_timing.gameObject.SetActive(false);
				ClickAction = delegate
				{
					SendAnalitics("ads");
					ShowAdsPopup();
				};
				return;
			}
			if (_contentType == ContentType.Free)
			{
				_bubble.SetActive(true);
				_timeBubble.SetActive(false);
				_adsIcon.SetActive(false);
				_inAppIcon.SetActive(false);
				_freeIcon.SetActive(true);
				_timing.gameObject.SetActive(false);
				ClickAction = delegate
				{
					SendAnalitics("no_timer");
					SelectChar();
				};
				return;
			}
		}
		// Truncation keeps this whole: 120.7 s elapsed of 300 gives 300 - 120 = 180.
		_secondsLeft = _waitTime - (int)timeSpan.TotalSeconds;
		_bubble.SetActive(true);
		_timeBubble.SetActive(true);
		_adsIcon.SetActive(false);
		_inAppIcon.SetActive(false);
		_freeIcon.SetActive(false);
		_timing.gameObject.SetActive(true);
		StartCoroutine(TimingCorountine());
		ClickAction = delegate
		{
			SendAnalitics("with_timer");
			ShowInAppWithTiming();
		};
	}

	private IEnumerator TimingCorountine()
	{
		// When the loop reaches zero, the elapsed time has normally passed _waitTime, so the
		// recheck switches to the content-type bubble.
		while (_secondsLeft > 0)
		{
			UpdateTime();
			yield return new WaitForSeconds(1f);
			_secondsLeft--;
		}
		ChangecharacterState();
		yield return null;
	}

	private void UpdateTime()
	{
		// Minutes and seconds, each zero-padded: 125 seconds shows as 02:05.
		_timing.text = $"{_secondsLeft / 60:00}:{_secondsLeft % 60:00}";
	}

	private void ShowInAppWithTiming()
	{
		_popupManager.ShowPopup(PopupId.FullVersion, null, PopupFullversionType.InAppOnly, "v_popupFullVer_timer");
	}

	private void ShowInAppPopup()
	{
		_popupManager.ShowPopup(PopupId.FullVersion, null, PopupFullversionType.InAppOnly);
	}

	private void ShowAdsPopup()
	{
		// The first callback does nothing. The second switches this friend to Free, refreshes the
		// bubble and selects it at once. The third only refreshes the bubble.
		_popupManager.ShowPopup(PopupId.FullVersion, null, PopupFullversionType.WithAds, new System.Action(delegate
		{
		}), new System.Action(delegate
		{
			_contentType = ContentType.Free;
			ChangecharacterState();
			SelectChar();
		}), new System.Action(ChangecharacterState));
	}

	public void RegisterTutorial()
	{
		// The tutorial hand is placed over the character before it registers.
		_tutorHand.SetX(base.transform.position.x);
		_tutorHand.SetY(base.transform.position.y);
		_tutorialController.RegisterTutorial(this);
	}

	public void UnregisterTutorial()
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
		// CancelInvoke also drops any pending DelayedArmMove or ToHandWheel retry on this
		// component.
		CancelInvoke();
	}

	private void SendAnalitics(string typeOfCats)
	{
		// The event carries the action name, the friend id and which kind of bubble was tapped.
		_analyticsService.LogEvent("GAME", new List<string>
		{
			"tap_to_choose_characters",
			_friendCharacterId.ToString(),
			typeOfCats
		});
	}
}
