/*
 * An item the player loads onto the ship, either by tap or by drag. A tap flies it above the ship
 * at double speed, then down onto its place. A drag that enters a trigger tagged "Ship" releases
 * the drag and moves the item straight to its place. Both paths end with
 * ThingsController.GetThingsItem and parenting onto the ship. PlaySound announces the item and,
 * once the voice ends, registers the tutorial and enables the wrong-thing button.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class OneThingController : AbstractDragAndClickItem<Transform, ThingDragTarget>, ITutorialItem
{
	[Inject]
	private TutorialController _tutorialController;

	[Inject]
	private VoiceController _voiceController;

	[Inject]
	private SoundManager _soundManager;

	[SerializeField]
	private ThingsController _thingsController;

	[SerializeField]
	private Transform _tutorHand;

	[SerializeField]
	private Transform _targetPlaceOnShip;

	[SerializeField]
	private Transform _targetPlaceAboveShip;

	[SerializeField]
	private List<string> _goodChildSounds;

	[SerializeField]
	private string _soundThingName;

	[SerializeField]
	private float _thingMoveSpeed;

	[SerializeField]
	private tk2dSprite _selfSprite;

	private string _lastGoodSound;

	public tk2dSprite SelfSprite => _selfSprite;

	/// <summary>
	/// Placement is handled in OnTriggerEnter, so nothing happens here.
	/// </summary>
	protected override void OnTargetPlace(ThingDragTarget target)
	{
	}

	protected override void OnClick()
	{
		_thingsController.DisableWrongThingButton();
		base.Collider.enabled = false;
		MoveToMiddlePoint();
		GoodTapVoice();
		_soundManager.PlaySfx("s_tapGood1");
	}

	public void EnableCollider()
	{
		base.Collider.enabled = true;
	}

	public void GoodTapVoice()
	{
		if (!_goodChildSounds.IsNullOrEmpty())
		{
			if (_goodChildSounds.Count == 1)
			{
				_lastGoodSound = _goodChildSounds[0];
			}
			else
			{
				// Leaving out the last sound prevents an immediate repeat; with exactly two
				// sounds, they alternate.
				_lastGoodSound = _goodChildSounds.FindAll((string a) => a != _lastGoodSound).GetRandomItem();
			}
			_voiceController.StopVoice();
			_voiceController.PlayVoice(_lastGoodSound, 50);
		}
	}

	public void PlaySound()
	{
		_voiceController.StopVoice();
		_voiceController.PlayVoice(_soundThingName, 50, delegate
		{
			RegisterTutorial();
			_thingsController.EnableWrongThingButton();
		});
		_tutorHand.SetX(base.transform.position.x);
		_tutorHand.SetY(base.transform.position.y);
	}

	private void OnTriggerEnter(Collider collider)
	{
		// The collider check makes this fire once, since the first hit disables it.
		if (collider.gameObject.tag == "Ship" && base.Collider.enabled)
		{
			uiItem.Release();
			_thingsController.DisableWrongThingButton();
			base.Collider.enabled = false;
			DragEnabled = false;
			_soundManager.PlaySfx("s_tapGood1");
			MoveToTargetPlace();
			GoodTapVoice();
		}
	}

	private void MoveToMiddlePoint()
	{
		UnregisterTutorial();
		// Speed-based, so the first leg runs at twice _thingMoveSpeed units per second.
		base.transform.DOMove(_targetPlaceAboveShip.position, _thingMoveSpeed * 2f).SetSpeedBased().OnComplete(delegate
		{
			MoveToTargetPlace();
		});
	}

	private void MoveToTargetPlace()
	{
		UnregisterTutorial();
		base.transform.DOMove(_targetPlaceOnShip.position, _thingMoveSpeed).SetSpeedBased().OnStart(delegate
		{
			_thingsController.HideBubble();
		})
			.OnComplete(delegate
			{
				_thingsController.GetThingsItem();
				// Parenting onto the ship keeps the item in place as the ship moves.
				base.transform.SetParent(_targetPlaceOnShip);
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
		// If the hint voice plays, the hint repeats 7 s after it ends; if it is refused, it
		// retries in 3 s. This loops until HideTutorial cancels it or the tutorial turns off.
		if (!_voiceController.PlayVoice("v_t_advPrepare", 5, delegate
		{
			Invoke("ShowTutorial", 7f);
		}))
		{
			Invoke("ShowTutorial", 3f);
		}
		_tutorHand.gameObject.SetActive(true);
	}

	public void HideTutorial()
	{
		_tutorHand.gameObject.SetActive(false);
		CancelInvoke();
	}
}
