/*
 * Keeps its GameObject active only when cheats are enabled, checked once in Start.
 */
using UnityEngine;
using Zenject;

public class CheatObject : MonoBehaviour
{
    #region Private

    [Inject] private CheatsController _cheatsController;

	#endregion


	#region Monobehaviour

	private void Start()
    {
        gameObject.SetActive(_cheatsController.CheatEnabled);
	}

    #endregion
}
