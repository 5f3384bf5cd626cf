/*
 * On start, shows this object when every minigame is enabled or the current cycle's minigame list
 * is empty, and hides it otherwise.
 */
using UnityEngine;
using Zenject;
public class MinigameAllMinigameFinished : MonoBehaviour
{
    [Inject]
    private GameCycleController _gamecycleController;

    private void Start()
    {
        if (_gamecycleController.IsEnableAll)
        {
            gameObject.SetActive(true);
        }
        else if (_gamecycleController.CurrentCycleData.Minigames.IsNullOrEmpty())
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
