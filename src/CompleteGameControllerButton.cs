/*
 * Cheat-only button that wins the game at once through the assigned game controller. It hides
 * itself in Start unless cheats are enabled.
 */
using UnityEngine;
using Zenject;

public class CompleteGameControllerButton : AbstractButton
{
	#region Private

	[Inject] private CheatsController _cheatsController;

    [SerializeField] private BaseGameController _baseGameController;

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

        _baseGameController.WinGame();
	}

	#endregion
}
