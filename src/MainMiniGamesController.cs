/*
 * Drives the main minigame-choice screen. On Start it registers itself with the tutorial
 * controller and plays a greeting voice, chosen by whether the cycle's minigame list is null or
 * empty. When the tutorial is shown, a hand points at the island-finding game if it is active, or
 * else at a random active bubble. The chosen target is kept, and the voice repeats while the
 * tutorial stays active.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class MainMiniGamesController : MonoBehaviour, ITutorialItem
{
    [Inject]
    private GameCycleController _gameCycleController;

    [Inject]
    private TutorialController _tutorialController;

    [Inject]
    private VoiceController _voiceController;

    [SerializeField]
    private Transform _hand;

    [SerializeField]
    private List<Transform> _miniGamesBubbles;

    [SerializeField]
    private Transform _toFindIslandMiniGame;

    private string _tutorVoice;
    private Transform _tutorialPoint;

    private void Start()
    {
        _tutorialController.RegisterTutorial(this);

        if (_gameCycleController.CurrentCycleData.Minigames.IsNullOrEmpty())
        {
            _tutorVoice = "v_grandpaRoom_start1";
        }
        else
        {
            _tutorVoice = "v_chooseMinigame_start";
        }

        _voiceController.PlayVoice(_tutorVoice, 10);
    }

    public void ShowTutorial()
    {
        // The target is picked only once, so later calls do not move the hand to a different
        // bubble.
        if (_tutorialPoint == null)
        {
            if (_toFindIslandMiniGame.gameObject.activeInHierarchy)
            {
                _tutorialPoint = _toFindIslandMiniGame;
            }
            else
            {
                _tutorialPoint = _miniGamesBubbles.FindAll(a => a.gameObject.activeInHierarchy).GetRandomItem();
            }
        }

        PlayTutorVoice();
        _hand.position = _tutorialPoint.position;
        _hand.gameObject.SetActive(true);
    }

    private void PlayTutorVoice()
    {
        if (!_tutorialController.TutorActive)
        {
            return;
        }

        // Repeats 8 s after the voice ends, or retries after 5 s if it did not play. It stops once
        // the tutorial is inactive, or hidden before the voice ends.
        if (!_voiceController.PlayVoice(_tutorVoice, 10, () => { if (_hand.gameObject.activeSelf) Invoke("PlayTutorVoice", 8f); }))
        {
            Invoke("PlayTutorVoice", 5f);
        }
    }

    public void HideTutorial()
    {
        _hand.gameObject.SetActive(false);
        // CancelInvoke drops every pending Invoke on this component, which ends the repeating
        // PlayTutorVoice loop.
        CancelInvoke();
    }
}
