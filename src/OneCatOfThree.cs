/*
 * One of three tappable cats on the shore. A tap on any of them hides the wrong-thing button,
 * disables this cat's collider and notifies ThreeCatsController. When that controller raises
 * CatsUpToShip, every enabled cat runs along its own ship path. StartRaiseFlag, called from
 * outside, turns the cat around, runs it behind the cabin, fades it out, jumps it to the flag,
 * fades it in and raises the flag. The fades tween each renderer kind collected in Awake.
 */
using Anima2D;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class OneCatOfThree : AbstractButton, ITutorialItem
{
	[Inject]
	private VoiceController _voiceController;

	[Inject]
	private TutorialController _tutorialController;

	[SerializeField]
	private List<SpriteMeshInstance> _catSprite;

	[SerializeField]
	private List<SpriteRenderer> _catSpriteRenderer;

	[SerializeField]
	private List<tk2dSprite> _cattk2dSprite;

	[SerializeField]
	private WrongThingButton _wrongThingButton;

	[SerializeField]
	private ThreeCatsController _threeCatsController;

	[SerializeField]
	private ShipFlagController _shipFlagController;

	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private Transform[] _catPathPointsOnShip;

	[SerializeField]
	private Transform _lastPathPoint;

	[SerializeField]
	private Transform _navPointBehindTheCabin;

	[SerializeField]
	private Transform _navPointOnFlag;

	[SerializeField]
	private Transform _tutorHand;

	[SerializeField]
	private tk2dSprite _selfSprite;

	[SerializeField]
	private float _delayBeforeDoPath;

	public tk2dSprite SelfSprite => _selfSprite;

	protected override void Awake()
	{
		base.Awake();
		// Renderers found in children are appended to the inspector lists, so ShowChar and
		// HideChar reach all three renderer kinds.
		foreach (SpriteMeshInstance meshInstance in GetComponentsInChildren<SpriteMeshInstance>())
		{
			_catSprite.Add(meshInstance);
		}
		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
		{
			_catSpriteRenderer.Add(spriteRenderer);
		}
		foreach (tk2dSprite sprite in GetComponentsInChildren<tk2dSprite>())
		{
			_cattk2dSprite.Add(sprite);
		}
	}

	protected override void ButtonAction()
	{
		base.ButtonAction();
		_wrongThingButton.gameObject.SetActive(false);
		// Disabling the collider keeps a second tap from calling CatsAction again.
		base.Collider.enabled = false;
		_threeCatsController.CatsAction();
	}

	protected override void ButtonPressed()
	{
		base.ButtonPressed();
		_wrongThingButton.gameObject.SetActive(false);
		base.Collider.enabled = false;
		_threeCatsController.CatsAction();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		_threeCatsController.CatsUpToShip += MoveCatAnimation;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		_threeCatsController.CatsUpToShip -= MoveCatAnimation;
	}

	private void MoveCatAnimation()
	{
		// World positions are read before reparenting so the path targets stay where the points
		// are now.
		Vector3[] pathPositions = new Vector3[_catPathPointsOnShip.Length];
		for (int i = 0; i < _catPathPointsOnShip.Length; i++)
		{
			pathPositions[i] = _catPathPointsOnShip[i].position;
		}
		// Reparenting lets the cat move with _lastPathPoint's hierarchy once it is on board.
		base.transform.SetParent(_lastPathPoint);
		_animator.SetBool("Run", true);
		// With SetSpeedBased, 8 is units per second rather than a duration, and _delayBeforeDoPath
		// lets each cat start at its own time.
		base.transform.DOPath(pathPositions, 8f).SetEase(Ease.Linear).SetSpeedBased()
			.SetDelay(_delayBeforeDoPath)
			.OnComplete(delegate
			{
				_animator.SetBool("Run", false);
			});
	}

	public void StartRaiseFlag()
	{
		UnregisterTutorial();
		// Killing running tweens stops any unfinished ship path before the new moves start.
		base.transform.DOKill();
		// Negating the x scale mirrors the cat so it faces the cabin.
		base.transform.DOScaleX(base.transform.localScale.x * -1f, 0.01f);
		base.transform.DOMove(_navPointBehindTheCabin.position, 5f).SetSpeedBased().OnStart(delegate
		{
			_soundManager.PlaySfx("s_advPrepare_catGo");
			_animator.SetBool("Run", true);
		})
			.OnComplete(delegate
			{
				_animator.SetBool("Run", false);
				HideChar();
				// The 0.6 s delay lets the 0.5 s fade-out finish before the jump, so the teleport
				// is not seen.
				base.transform.DOMove(_navPointOnFlag.position, 0.01f).SetDelay(0.6f).OnComplete(delegate
				{
					ShowChar();
					_shipFlagController.FlagRaise();
					_animator.SetTrigger("RaiseUpFlag");
				});
			});
	}

	private void ShowChar()
	{
		Color color = new Color(1f, 1f, 1f, 1f);
		// The skinned mesh material and each renderer list fade in parallel, alpha 0 to 1 over 0.5
		// s.
		base.GetComponentInChildren<SkinnedMeshCombiner>().cachedSkinnedRenderer.material.DOColor(color, 0.5f);
		DOTween.To(delegate(float x)
		{
			color = Color.white;
			color.a = x;
			_cattk2dSprite.ForEach(delegate(tk2dSprite a)
			{
				a.color = color;
			});
		}, 0f, 1f, 0.5f);
		DOTween.To(delegate(float x)
		{
			color = Color.white;
			color.a = x;
			_catSprite.ForEach(delegate(SpriteMeshInstance a)
			{
				a.color = color;
			});
		}, 0f, 1f, 0.5f);
		DOTween.To(delegate(float x)
		{
			color = Color.white;
			color.a = x;
			_catSpriteRenderer.ForEach(delegate(SpriteRenderer a)
			{
				a.color = color;
			});
		}, 0f, 1f, 0.5f);
	}

	private void HideChar()
	{
		Color color = new Color(1f, 1f, 1f, 0f);
		// Mirrors ShowChar, with alpha running from 1 to 0 over 0.5 s.
		base.GetComponentInChildren<SkinnedMeshCombiner>().cachedSkinnedRenderer.material.DOColor(color, 0.5f);
		DOTween.To(delegate(float x)
		{
			color = Color.white;
			color.a = x;
			_cattk2dSprite.ForEach(delegate(tk2dSprite a)
			{
				a.color = color;
			});
		}, 1f, 0f, 0.5f);
		DOTween.To(delegate(float x)
		{
			color = Color.white;
			color.a = x;
			_catSprite.ForEach(delegate(SpriteMeshInstance a)
			{
				a.color = color;
			});
		}, 1f, 0f, 0.5f);
		DOTween.To(delegate(float x)
		{
			color = Color.white;
			color.a = x;
			_catSpriteRenderer.ForEach(delegate(SpriteRenderer a)
			{
				a.color = color;
			});
		}, 1f, 0f, 0.5f);
	}

	public void RegisterTutorial()
	{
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
		// Also cancels any Invoke pending on this cat.
		CancelInvoke();
	}
}
