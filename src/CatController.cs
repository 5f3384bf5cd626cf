/*
 * Runs one cat's fishing cycle. FishPlay starts a bite with a looped sound and animation, and
 * opens the colliders a second later. CatchFish, reached by tapping the cat or its float, plays
 * the catch and flies a fish along a path into the bucket. _fishPlay stays true from FishPlay
 * until that flight ends, so the cat refuses new bites in between. IsFishing reports whether the
 * colliders are open, meaning a tap is expected.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class CatController : AbstractButton
{
	[SerializeField] List<Transform> _fishPath;
	[SerializeField] Vector3[] _fishPathPoints;

	[SerializeField] FishingMinigameController _fishingMinigameController;

	[SerializeField] Animator _catAnimator;
	[SerializeField] Collider _catCollider, _floatCollider;
	[SerializeField] Transform _world, _bucket;
	[SerializeField] Transform _fish, _fakeFish;
	[SerializeField] Vector3 _fakeFishDefaultPosRot;
	[SerializeField] float _delayBeforeFishFly;

	[SerializeField] Transform _tutorialPoint;





	bool _fishPlay = false;


	public Transform TutorPoint { get { return _tutorialPoint; } }
	public bool IsFishing { get { return _catCollider.enabled; } }



	void Start()
	{
		// Path positions are copied once, so _fishPathPoints must be at least as long as
		// _fishPath, and moving the path transforms later leaves the flight unchanged.
		for (var i = 0; i < _fishPath.Count; i++)
		{
			_fishPathPoints[i] = _fishPath[i].position;
		}
	}



	protected override void ButtonAction()
	{
		CatchFish();
	}



	protected override void ButtonPressed()
	{
		CatchFish();
	}



	public void CatchFish()
	{
		// This runs before the colliders close, so this cat still reads as fishing when the
		// controller checks for idle cats.
		_fishingMinigameController.GoodTapVoice();

		_floatCollider.enabled = false;
		_catCollider.enabled = false;

		_fish.gameObject.SetActive(true);
		_fakeFish.DOKill();
		_catAnimator.SetBool("PlayFish", false);
		_catAnimator.SetTrigger("GetFish");

		// The tag matches the looped sound started in FishPlay, so only this cat's bite sound
		// stops.
		_soundManager.StopSound(SoundKeyType.tag, "fishing" + transform.name, 0f);
		_soundManager.PlaySfx("s_tapGood1", string.Empty, null, false, false);

		_fakeFish.DORotate(_fakeFishDefaultPosRot, 0.01f, RotateMode.Fast);

		_fakeFish.SetParent(_fish);
		_fakeFish.DOMove(_fish.position, 0.01f).OnComplete(delegate ()
		{
			// The fake fish is first snapped onto the real fish, then follows the path for 2
			// seconds after the delay; the visual swap to the fake fish happens only when the
			// flight starts.
			_fakeFish.DOPath(_fishPathPoints, 2, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(_delayBeforeFishFly)
			.OnStart(delegate ()
			{
				_fakeFish.gameObject.SetActive(true);
				_fakeFish.SetParent(_bucket);
				_fish.gameObject.SetActive(false);
				_fakeFish.DORotate(Vector3.right, 2, RotateMode.Fast);
			})
			.OnComplete(delegate ()
			{
				_fishingMinigameController.ProgressFill();
				_fishPlay = false;

				// A copy stays in the bucket because _fakeFish itself is hidden and reused on the
				// next bite.
				Instantiate(_fakeFish, _fakeFish.position, _fakeFish.rotation, _bucket);
			});
		});
	}



	public bool FishPlay()
	{
		if (!_fishPlay)
		{
			_soundManager.PlaySfx("s_fishing", "fishing" + transform.name, null, true, false);
			_fakeFish.gameObject.SetActive(false);

			_catAnimator.SetBool("PlayFish", true);
			_fishPlay = true;

			// Taps in the first second after the bite starts find the colliders closed.
			Invoke("EnableColliders", 1);
			return true;
		}
		return false;
	}



	void EnableColliders()
	{
		_floatCollider.enabled = true;
		_catCollider.enabled = true;
	}

}
