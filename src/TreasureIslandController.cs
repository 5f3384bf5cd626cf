/*
 * Picks one treasure place at random and reveals it along with the matching island on the map.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasureIslandController : MonoBehaviour {
  
    [SerializeField]
    private List<Transform> _treasurePlaces;

    [SerializeField]
    private List<Transform> _treasureIslandsOnMap;

    private Transform _treasurePlace;

    public Transform TreasurePlace
    {
        get { return _treasurePlace; }
    }

    public void Init()
    {
        // Unity's integer Range excludes the maximum, so the index fits _treasurePlaces.
        // _treasureIslandsOnMap must be in the same order and at least as long.
        int placeIndex = Random.Range(0, _treasurePlaces.Count);

        _treasurePlace = _treasurePlaces[placeIndex];
        _treasureIslandsOnMap[placeIndex].gameObject.SetActive(true);
        _treasurePlace.gameObject.SetActive(true);
    }
}
