/*
 * Each friend object stays active only if its id matches the character selected in the current
 * cycle, and this is checked once at Start.
 */
using UnityEngine;
using Zenject;

public class MainMinigameCatFriend : MonoBehaviour
{
    [Inject]
    private GameCycleController _gameCycleController;

    [SerializeField]
    private FriendCharactersId _id;

    private void Start()
    {
        gameObject.SetActive(_id == _gameCycleController.CurrentCycleData.SelectedCharacterId);
    }
}
