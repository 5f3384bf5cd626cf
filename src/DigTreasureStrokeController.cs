/*
 * Runs the treasure-tracing game. It picks a treasure set, spawns it, and passes the spawned copy
 * to the input handler, which drives the stroking. When the set reports completion, it reveals the
 * treasure, records it with the cycle controller, and loads the next level after 5 s. InitGame
 * must run before StartGame, because StartGame uses the instance InitGame creates. While stroking
 * runs, a repeating voice hint is registered as the tutorial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using DG.Tweening;
using UnityEngine;
using Object = System.Object;

public class DigTreasureStrokeController : BaseGameController, ITutorialItem
{
    [Inject] private TutorialController _tutorialController;
    [Inject] private VoiceController _voiceController;
    [Inject] private DiContainer _container;
    [Inject] private PopupManager _popupManager;
    [Inject] private GameCycleController _cycleController;
    [Inject] private LevelChanger _levelChanger;
    [Inject] private readonly SoundManager _soundManager;


    [SerializeField] private List<DigTreasureStrokeSet> _treasures;
    [SerializeField] private List<DigTreasureStrokeSet> _finalTreasure;
    private DigTreasureStrokeSet _set;

    [SerializeField] private tk2dBaseSprite _screenShadow;
    [SerializeField] private Transform _lightTransform;
    [SerializeField] private ParticleSystem _starsEffect;

    [SerializeField] private DigTreasureStrokeInput _input;
    
    /// <summary>
    /// Empty override, so the base class Start does not run.
    /// </summary>
    protected override void Start()
    {
    }


    private void SegmetsConnected()
    {
        _soundManager.PlaySfx("s_tapGood1", string.Empty, null, false, false);
    }


    public override void InitGame()
    {
        base.InitGame();
        // Takes the first set in _treasures whose TreasureId is not yet in CollectedTreasures.
        _set = _treasures.Find(a => _cycleController.CollectedTreasures.All(x => x != a.TreasureId));
        _cycleController.CollectedTreasures.ForEach(x=>Debug.Log(x.ToString()));
        if (_set == null)
        {
            // Used once every regular treasure is collected. For example, cycle 5 with two final
            // sets picks index 1.
            _set = _finalTreasure[_cycleController.CycleNumber % _finalTreasure.Count];
        }

        // From here on, _set is the spawned copy, not the prefab, and the input handler receives
        // the same instance.
        _set = _container.InstantiatePrefabForComponent<DigTreasureStrokeSet>(_set, transform);
        _input.StrokeSet = _set;
        _screenShadow.SetAlpha(0);
        // Starts hidden: zero scale and a transparent shadow, so StartGame can fade and grow it
        // in.
        _set.transform.localScale = Vector3.zero;
    }

    public override void StartGame()
    {
        RegisterTutorial();
        _set.OnSegmentConnected += SegmetsConnected;
        _voiceController.PlayVoice("v_treasureDiscover_start", 13);
        _screenShadow.SetAlpha(0.7f, 2f).SetEase(Ease.Linear);
        _set.SegmentsParent.SetActive(false);
        // Tracing only becomes possible after the 2 s grow-in, because the completion handler and
        // StartStroking are hooked up in the callback.
        _set.transform.DOScale(1, 2).OnComplete(() =>
        {
            _set.OnSetCompleted += ShowTreasure;
            _set.StartStroking();
            base.StartGame();
        });
    }

    public void ShowTreasure()
    {
        _set.OnSegmentConnected -= SegmetsConnected;
        UnregisterTutorial();
        _soundManager.ChangeSoundVolume(SoundKeyType.tag, "music", 0.4f, 0.5f);
        _soundManager.PlaySfx("s_itemAppear", string.Empty, null, false, false);
        // The item-name voice plays first, and the treasure's own key follows in its callback.
        _voiceController.PlayVoice("v_treasureDiscover_itemName", 13, callback: () =>
        {
            _voiceController.PlayVoice(_set.GetKey, 14);
        });
        _set.OnSetCompleted -= ShowTreasure;
        _set.Show();
        _lightTransform.DOScale(1, 0.3f);
        // Incremental looping adds 360 degrees every 20 s without end, so the light keeps spinning
        // until the level changes.
        _lightTransform.DOLocalRotate(new Vector3(0, 0, 360f), 20, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Incremental);
        _starsEffect.Play();
        _cycleController.GameCycleFinish(_set.TreasureId);
        // Leaves 5 s for the reveal effects before WinGame loads the next level.
        Invoke("WinGame", 5);
    }


    public override void WinGame()
    {
        // Starts the level load before the base win logic runs.
        _levelChanger.StartLoadLevel(LevelId.CabinetGrandpa, withLoadscreen: true);
        base.WinGame();
    }

    protected override void EndGameDelayed()
    {
        base.EndGameDelayed();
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
        PlayTutorVoice();
    }

    private void PlayTutorVoice()
    {
        // Ends the repeating hint once the tutorial controller marks the tutor inactive.
        if (!_tutorialController.TutorActive)
        {
            return;
        }

        var playing =
            _voiceController.PlayVoice("v_t_treasureDiscover",
                5,
                () => { Invoke("PlayTutorVoice", 7); });
        // If the voice did not start, it retries in 3 s. Otherwise the callback schedules the next
        // hint 7 s after the voice ends.
        if (!playing)
        {
            Invoke("PlayTutorVoice", 3);
        }
    }

    public void HideTutorial()
    {
        // Cancels every pending Invoke on this component, which stops the hint loop.
        CancelInvoke();
    }
}
