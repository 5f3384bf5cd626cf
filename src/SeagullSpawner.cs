/*
 * Spawns and tracks seagulls for the burger minigame, using two pools built in Init. Peaceful
 * seagulls cross on a self-repeating Invoke chain, while SpawnAngrySeagulls sends hunters at the
 * current burger. Each seagull in flight takes one of six depth layers, so overlapping birds get
 * distinct z. If a hunter grabs the burger, the rest are sent away and cooking restarts; if every
 * hunter flies away, the burger goes to the basket. GameController and BurgerController must be
 * set before hunters spawn.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;

public class SeagullSpawner : MonoBehaviour {
    [Inject] private readonly DiContainer _diContainer;

    [Space(10), Header("Flying zone")]
    [SerializeField] private Transform _leftTopPoint;
    [SerializeField] private Transform _rightBottomPoint;

    [Space(10), Header("Prefab for pool")]
    [SerializeField] private PeacefullSeagullController _peacefullSeagullControllerPrefab;
    [SerializeField] private AngrySeagullController _angrySeagullControllerPrefab;

    private ChasingAwaySeagullsMinigameController _gameController;
    private BurgerController _burgerController;
    private List<AngrySeagullController> _burgerHuntersSeagulls = new List<AngrySeagullController>();

    /// <summary>
    /// z is offset by layer times SEAGULL_FAT, so layer -2 sits 0.6 below the zone's z and layer 3
    /// sits 0.9 above it.
    /// </summary>
    private List<int> _seagullLayers = new List<int> { 1, 2, 3, -1, -2, -3 };
    /// <summary>
    /// Layers held by seagulls in flight. A new seagull picks at random among the layers that are
    /// still free.
    /// </summary>
    private List<int> _seagullLayersInUse = new List<int>();
    private Dictionary<AngrySeagullController, int> _angrySeagullLayers = new Dictionary<AngrySeagullController, int>();

    private GenericPool<PeacefullSeagullController> _seagullsPool;
    private GenericPool<AngrySeagullController> _angrySeagullsPool;

    /// <summary>
    /// Toggled after each hunter, so hunters alternate sides, starting from the left.
    /// </summary>
    private bool _spawnAngrySeagullFromRight;

    private const float SEAGULL_FAT = 0.3f;

    public ChasingAwaySeagullsMinigameController GameController {
        set => _gameController = value;
    }

    public BurgerController BurgerController {
        set => _burgerController = value;
    }

    public void Init () {
        // Both pools start with 3 instances and are given the DI container.
        _seagullsPool =
                new GenericPool<PeacefullSeagullController>(_diContainer, _peacefullSeagullControllerPrefab.gameObject, 3,
                        transform);
        _angrySeagullsPool =
                new GenericPool<AngrySeagullController>(_diContainer, _angrySeagullControllerPrefab.gameObject, 3,
                        transform);
    }

    public void SpawnAngrySeagulls (float chaseDelay) {
        AngrySeagullController seagull = _angrySeagullsPool.GetObjectFromPool();

        int seagullLayer = _seagullLayers.FindAll(obj => !_seagullLayersInUse.Contains(obj)).GetRandomItem();

        _seagullLayersInUse.Add(seagullLayer);
        // A hunter's layer is freed when it has flown away or is released unflown.
        _angrySeagullLayers[seagull] = seagullLayer;

        Vector3 positionFrom = new Vector3(_spawnAngrySeagullFromRight ? _rightBottomPoint.position.x : _leftTopPoint.position.x,
                UnityEngine.Random.Range(_rightBottomPoint.position.y, _leftTopPoint.position.y),
                _leftTopPoint.position.z + seagullLayer * SEAGULL_FAT);

        // The target is the opposite edge: a start within 0.1 of the left x flies to the right x,
        // and any other start flies left. Y is rolled separately, so paths slant.
        Vector3 positionTo = new Vector3(Math.Abs(positionFrom.x - _leftTopPoint.position.x) < 0.1f
                ? _rightBottomPoint.position.x
                : _leftTopPoint.position.x,
                UnityEngine.Random.Range(_rightBottomPoint.position.y, _leftTopPoint.position.y), _leftTopPoint.position.z + seagullLayer * SEAGULL_FAT);

        seagull.GameController = _gameController;
        seagull.SetParams(_burgerController, positionFrom, positionTo, SeagullGrabBurger, SeagullFlyAway, _angrySeagullsPool);
        // chaseDelay comes from the controller and staggers hunters by 2.3 or 3 seconds each.
        seagull.PrepeareFoodGrab(chaseDelay);

        _burgerHuntersSeagulls.Add(seagull);

        _spawnAngrySeagullFromRight = !_spawnAngrySeagullFromRight;
    }

    private void SeagullGrabBurger () {
        // One hunter took the burger, so every hunter is dropped at once. The list is cleared
        // after the ForEach, because changing a List inside its ForEach throws.
        _burgerHuntersSeagulls.ForEach(obj => {
            if ( obj.FlyInProgress ) {
                obj.FlyAway(false);
            }
            else {
                obj.Release();
                _seagullLayersInUse.Remove(_angrySeagullLayers[obj]);
            }
        });

        _burgerHuntersSeagulls.Clear();

        _gameController.SeagullSpawner.StartBGSeagulSpawner();

        // Restarts the background flow and the cook cycle for the next burger.
        _gameController.PrepeareNewBurgerWithDelay();
    }

    private void SeagullFlyAway (AngrySeagullController seagull) {
        _seagullLayersInUse.Remove(_angrySeagullLayers[seagull]);

        // Seagulls already dropped by SeagullGrabBurger only free their layer here.
        if ( _burgerHuntersSeagulls.Contains(seagull) ) {
            _burgerHuntersSeagulls.Remove(seagull);

            // If the last hunter is removed here, none of them grabbed the burger, since a grab
            // clears the list. The burger then moves to the basket and background seagulls resume.
            if ( _burgerHuntersSeagulls.IsNullOrEmpty() ) {
                _gameController.SeagullSpawner.StartBGSeagulSpawner();
                _burgerController.MoveToBasket();
            }
        }
    }

    public void StartBGSeagulSpawner () {
        // Each spawn schedules the next one in 1 to 2 seconds, so one start begins a chain that
        // runs until StopBGSeagulSpawner cancels it.
        Invoke("SpawnBGSeagull", UnityEngine.Random.Range(1f, 2f));
    }

    public void StopBGSeagulSpawner () {
        CancelInvoke("SpawnBGSeagull");
    }

    private void SpawnBGSeagull () {
        PeacefullSeagullController seagull = _seagullsPool.GetObjectFromPool();

        int seagullLayer = _seagullLayers.FindAll(obj => !_seagullLayersInUse.Contains(obj)).GetRandomItem();

        _seagullLayersInUse.Add(seagullLayer);

        // The seagull starts at the left or right edge with even odds.
        Vector3 positionFrom = new Vector3(
                UnityEngine.Random.Range(0f, 1f) > 0.5f ? _leftTopPoint.position.x : _rightBottomPoint.position.x,
                UnityEngine.Random.Range(_rightBottomPoint.position.y, _leftTopPoint.position.y),
                _leftTopPoint.position.z + seagullLayer * SEAGULL_FAT);

        Vector3 positionTo = new Vector3(Math.Abs(positionFrom.x - _leftTopPoint.position.x) < 0.1f
                ? _rightBottomPoint.position.x
                : _leftTopPoint.position.x,
                UnityEngine.Random.Range(_rightBottomPoint.position.y, _leftTopPoint.position.y), _leftTopPoint.position.z + seagullLayer * SEAGULL_FAT);

        // The callback captures this spawn's layer and frees it when the seagull goes back to the
        // pool.
        seagull.SetParams(positionFrom, positionTo, () => { _seagullLayersInUse.Remove(seagullLayer); }, _seagullsPool);
        seagull.Fly();

        Invoke("SpawnBGSeagull", UnityEngine.Random.Range(1f, 2f));
    }
}
