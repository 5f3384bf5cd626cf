/*
 * On start, sets this object's visibility from the state of one minigame scene in the current
 * cycle. With IsEnableAll it is always shown. Otherwise it is shown when the scene is still listed
 * as pending and _activeNotFinishMinigame is set, or listed as finished and
 * _activeFinishedMinigame is set, and hidden in every other case. _inverse flips those last three
 * outcomes but not the IsEnableAll one.
 */
using UnityEngine;
using Zenject;

public class MinigameDependObject : MonoBehaviour
{
    [Inject]
    private GameCycleController _cycleController;

    [SerializeField]
    private LevelId _miniGameScene;
    [SerializeField]
    private bool _activeNotFinishMinigame;
    [SerializeField]
    private bool _activeFinishedMinigame;
    [SerializeField]
    private bool _inverse;

    protected void Start()
    {
        if (_cycleController.IsEnableAll)
        {
            gameObject.SetActive(true);
        }
        else if (_activeNotFinishMinigame && _cycleController.CurrentCycleData.Minigames.Contains(_miniGameScene))
        {
            gameObject.SetActive(!_inverse);
        }
        else if (_activeFinishedMinigame && _cycleController.CurrentCycleData.FinishedMinigames.Contains(_miniGameScene))
        {
            gameObject.SetActive(!_inverse);
        }
        else
        {
            gameObject.SetActive(_inverse);
        }
    }
}
