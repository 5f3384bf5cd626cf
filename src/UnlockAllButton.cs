/*
 * Cheat-only button that sets the cycle controller's IsEnableAll flag. It stays active only when
 * cheats are enabled at Start.
 */
using UnityEngine;
using Zenject;

public class UnlockAllButton : AbstractButton
{
    #region Private

    [Inject] private CheatsController _cheatsController;

    [Inject] private GameCycleController _gameCycleController;
	
    #endregion

    #region Monobehaviour

    private void Start()
    {
        gameObject.SetActive(_cheatsController.CheatEnabled);
    }

    #endregion

    #region Unitybutton

    protected override void ButtonAction()
    {
        base.ButtonAction();

        _gameCycleController.IsEnableAll = true;
    }

    #endregion
}
