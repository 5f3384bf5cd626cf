/*
 * Shows tutorial hints after the player has been idle for a set time. Items register while
 * enabled. Update counts idle seconds only while no popup is open, and when the limit is reached
 * it shows every item. Any touch or mouse press hides them and restarts the count. A level's first
 * intro waits 1.7 s, later visits 9 s.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;
public class TutorialController : MonoBehaviour
{
	[Inject] private readonly LevelChanger _levelChanger;
    [Inject] private PopupManager _popupManager;

	public bool TutorActive => _tutorActive;

	private bool _tutorTimerIsActive = true;
	private const float DEFAULT_TUTOR_TIME = 9f;
	private readonly List<ITutorialItem> _tutorialItems = new List<ITutorialItem>();
	private bool _tutorActive;
	private float _tutorTime;
	private float _time;
	private SerializedPrefsBool _firstIntroPrefs;
	private bool _firstIntro;
	/// <summary>
	/// The first read loads the per-level prefs value and writes false at once, so only this
	/// instance sees true and later loads wait the full 9 s.
	/// </summary>
	public bool FirstIntro
	{
		get
		{
			if(_firstIntroPrefs == null)
			{
				_firstIntroPrefs = new SerializedPrefsBool($"Common.{_levelChanger.CurrentLevel}.FirstIntro", true);
				_firstIntro = _firstIntroPrefs.Value;
				_firstIntroPrefs.Value = false;
			}
			return _firstIntro;
		}
	}

	private void Awake()
	{
		if(FirstIntro)
		{
			_tutorTime = 1.7f;
		}
		else
		{
			_tutorTime = DEFAULT_TUTOR_TIME;	
		}
	}

    private void OnEnable()
    {
        _popupManager.OnPopupShow += PopupOpen;
        _popupManager.OnPopupClose += PopupClose;
    }

    private void OnDisable()
    {
        _popupManager.OnPopupShow -= PopupOpen;
        _popupManager.OnPopupClose -= PopupClose;
    }

    private void PopupClose(PopupId popupId)
    {
        _tutorTimerIsActive = true;
    }

    private void PopupOpen(PopupId popupId)
    {
        // Opening a popup hides any hints and pauses counting; closing one resumes it without
        // clearing the idle time.
        CancelTutor();
        _tutorTimerIsActive = false;
    }

    public void RegisterTutorial(ITutorialItem tutorialItem)
	{
		if(_tutorialItems.Contains(tutorialItem))
			return;
		_tutorialItems.Add(tutorialItem);
		// An item added while hints are active shows its hint at once.
		if(_tutorActive)
			tutorialItem.ShowTutorial();
	}

	public void UnregisterTutorial(ITutorialItem tutorialItem)
	{
		ITutorialItem targetItem = _tutorialItems.Find(a=>a==tutorialItem);
		_tutorialItems.Remove(tutorialItem);
		if (_tutorActive && targetItem != null)
		{
			targetItem.HideTutorial();
		}

		// Clears the active state for the whole controller, but only the removed item gets
		// HideTutorial.
		_tutorActive = false;
	    
		if (_tutorialItems.IsNullOrEmpty())
		{
			_time = 0;
		} 
	}

	private void CancelTutor()
	{
		if (!_tutorActive)
			return;
		
		_tutorialItems.ForEach(a=>a.HideTutorial());
		_tutorActive = false;
		_time = 0;
	}
	
	private void Update()
	{
        if (_tutorialItems.IsNullOrEmpty() || !_tutorTimerIsActive)
			return;
		// Any touch or a held left mouse button resets the idle time and hides active hints.
		if(Input.touchCount>0 || Input.GetMouseButton(0))
		{
			_time = 0;
			if(_tutorActive)
				CancelTutor();
			return;
		}
		// E.g. with 9 s at 60 frames per second, about 540 frames without input show the hints.
		if(_time >= _tutorTime && !_tutorActive)
		{
			_tutorActive = true;
			_tutorialItems.ForEach(a=>a.ShowTutorial());
			return;
		}
		// Time stops counting while hints are shown, until input or a popup cancels them.
		if(_tutorActive)
			return;
		_time += Time.deltaTime;
	}
}
