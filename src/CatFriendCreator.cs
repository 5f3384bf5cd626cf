/*
 * On start, spawns the friend prefab chosen for the current game cycle as a child of this object,
 * using the friend id as the list index; the none id spawns nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class CatFriendCreator : MonoBehaviour {
    [Inject]
    private GameCycleController _gameCycleController;

    [SerializeField]
    private List<Transform> _catFriendsPrefabs;

    private void Start() {
        CreateFriend(_gameCycleController.CurrentCycleData.SelectedCharacterId);
    }

    private void CreateFriend(FriendCharactersId friendCharacterId) {
        if (friendCharacterId == FriendCharactersId.none) return;
        transform.InstantiateAsChild(_catFriendsPrefabs[(int)friendCharacterId].gameObject);
    }
}
