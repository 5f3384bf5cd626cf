/*
 * Step that presents things one at a time. Awake builds _thingsForThisCycle from the required
 * things, the minigame things and a random subset of the randomized things, appended in that order
 * after any entries set in the inspector. Each GetThingsItem call shows the next thing in the
 * bubble, enables its collider and plays its sound; once the list is used up it turns off the
 * target collider and wrong-thing button and ends the step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

public class ThingsController : StepChainController
{
    [Inject] private GameCycleController _gameCycleController;
    [Inject] private VoiceController _voiceController;
    [SerializeField] private BubbleController _bubble;
    [SerializeField] private WrongThingButton _wrongThingButton;
    [SerializeField] private List<OneThingController> _recuiredThings;
    [SerializeField] private List<OneThingController> _forMinigamesThings;
    [SerializeField] private List<OneThingController> _randomizedThings;
    [SerializeField] private List<OneThingController> _thingsForThisCycle;
    [SerializeField] private Collider _targetPlaceCollider;
    [SerializeField] private int _listRecordsCounter;
    [SerializeField] private int _targetRandomThingsCount;

    private OneThingController _currentThing;

    public OneThingController CurrentThing => _currentThing;

    private void Awake()
    {
        AddRequiredItems();
        AddItemsForCurrentCycle();
        AddRandomItems();
    }

    public override void InitStep()
    {
        FillItemsList();
    }

    private void FillItemsList()
    {
        GetThingsItem();
    }

    private void AddRequiredItems()
    {
        if (_recuiredThings.Count > 0)
        {
            _thingsForThisCycle.AddRange(_recuiredThings);
        }
    }
    
    private void AddItemsForCurrentCycle()
    {
        if (_forMinigamesThings.Count > 0)
        {
           _thingsForThisCycle.AddRange(_forMinigamesThings);
        }
    }
    
    private void AddRandomItems()
    {
        if (_randomizedThings.Count > 0)
        {
            // Removes random entries until _targetRandomThingsCount remain, deactivating each
            // removed object; 5 things with a target of 2 runs for k = 5, 4, 3 and keeps 2, while
            // a target at or above the count removes none.
            for (int k = _randomizedThings.Count; k > _targetRandomThingsCount; k--)
            {
                var indexToRemove = Random.Range(0, _randomizedThings.Count);
                _randomizedThings[indexToRemove].gameObject.SetActive(false);
                _randomizedThings.RemoveAt(indexToRemove);
            }
            _thingsForThisCycle.AddRange(_randomizedThings);
        }
    }

    public void HideBubble()
    {
        _bubble.HideBubble();
    }
    
    public void DisableWrongThingButton()
    {
        _wrongThingButton.SetColliderState(false);
    }
    
    public void EnableWrongThingButton()
    {
        _wrongThingButton.SetColliderState(true);
    }
    
    public void GetThingsItem()
    {
        // InitStep shows the first thing; each later call to this public method moves on by one,
        // with _listRecordsCounter indexing the next entry.
        if (_listRecordsCounter < _thingsForThisCycle.Count)
        {
            _currentThing = _thingsForThisCycle[_listRecordsCounter];
            _bubble.ShowBubble(_currentThing.SelfSprite);
            _currentThing.EnableCollider();
            _currentThing.PlaySound();
            
            _listRecordsCounter += 1;
        }
        else
        {
            _targetPlaceCollider.enabled = false;
            DisableWrongThingButton();
            EndStep();
        }
    }
}
