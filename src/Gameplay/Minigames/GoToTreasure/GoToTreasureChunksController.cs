/*
 * Builds a level of a given length along x and scrolls ground under the camera. GenerateWay places
 * the finish, spreads random obstacles, lays a chain of chunk waypoints and fills a pool with just
 * enough chunks to cover the screen. Each frame, CheckChunks moves any chunk that has scrolled
 * past the left border to the next unused waypoint, and releases chunks once the waypoints run
 * out. GenerateWay must run before the first Update, since CheckChunks uses the pool and the
 * waypoints it creates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Gameplay.Minigames.GoToTreasure {
	public class GoToTreasureChunksController : MonoBehaviour {
		[Inject(Id = "MainCamera")]	private tk2dCamera _camera;
		[Inject] private DiContainer _container;

		[SerializeField] private Transform _beginPoint;
		[SerializeField] private GoToTreasureBaseChunk _beginChunk;
		[SerializeField] private GoToTreasureBaseChunk _defaultChunk;
		[SerializeField] private List<GoToTreasureBaseObstacle> _obstacles;
		private Transform _finishPoint;

		private List<Transform> _chunkWaypoints;
		private GenericPool<GoToTreasureBaseChunk> _poolChunk;

		private int _nextChunkWp;
		private float _endOfVisibleParts;
		private GoToTreasureWay _compiledWay;

		public float EndOfVisibleParts { get => _endOfVisibleParts; }
		public GoToTreasureWay CompiledWay { get => _compiledWay; }

		public void GenerateWay(float lenght, int countObstacle) {
			var obstacles = new List<GoToTreasureBaseObstacle>();

			_finishPoint = new GameObject("Finish").transform;
			var newPos = _beginPoint.transform.position;
			newPos.x += lenght;
			_finishPoint.position = newPos;

			// Obstacles sit evenly between start and finish: a length of 100 with 4 obstacles
			// gives spacing 20 and positions 20, 40, 60 and 80.
			var obstacleLenght = lenght / (countObstacle + 1);
			for (int i = 0; i < countObstacle; i++) {
				var newObstacle = _container.InstantiatePrefabForComponent<GoToTreasureBaseObstacle>(_obstacles.GetRandomItem());
				newPos = _beginPoint.position;
				newPos.x += obstacleLenght * (i + 1);
				newObstacle.transform.position = newPos;
				obstacles.Add(newObstacle);
			}

			// The count is rounded up so the chunks cover the full length, so 100 / 30 gives 4
			// waypoints. The first waypoint sits at the begin chunk's end, and each later one is a
			// child of the one before it.
			var lenghtInChunk = Mathf.CeilToInt(lenght / _defaultChunk.Lenght);
			_chunkWaypoints = new List<Transform>();
			for (int i = 0; i < lenghtInChunk; i++) {
				var waypoint = new GameObject().transform;
				if (i == 0) {
					newPos = _beginChunk.transform.position;
					newPos.x += _beginChunk.Lenght;
					waypoint.position = newPos;
					_chunkWaypoints.Add(waypoint);
				}
				else {
					newPos = _chunkWaypoints[i - 1].transform.position;
					newPos.x += _defaultChunk.Lenght;
					waypoint.SetParent(_chunkWaypoints[i - 1]);
					waypoint.position = newPos;
					_chunkWaypoints.Add(waypoint);
				}
			}
			_endOfVisibleParts = _chunkWaypoints.Last().position.x + _defaultChunk.Lenght;
			// One extra chunk covers partial overlap at the edges: a screen width of 20 with chunk
			// length 8 gives 3 + 1 = 4 pooled chunks.
			var countVisiblePart = Mathf.CeilToInt(_camera.ScreenExtents.width / _defaultChunk.Lenght) + 1;
			_nextChunkWp = countVisiblePart;
			_poolChunk = new GenericPool<GoToTreasureBaseChunk>(_container, _defaultChunk.gameObject, countVisiblePart, _beginChunk.transform);
			for (int i = 0; i < countVisiblePart; i++) {
				// Needs at least countVisiblePart waypoints, or _chunkWaypoints[i] goes out of range.
				_poolChunk.GetObjectFromPool(true).transform.position = _chunkWaypoints[i].position;
			}

			_compiledWay = new GoToTreasureWay();
			_compiledWay.InitWay(_beginPoint, obstacles, _finishPoint);
		}

		private void Update() {
			CheckChunks();
		}

		private void CheckChunks() {
			var leftBorder = _camera.transform.position.x + _camera.ScreenExtents.x;
			_poolChunk.GetAllActiveObjects().ForEach(a => {
				// A chunk's position plus its length is taken as its right edge, and the chunk is
				// recycled once that edge passes left of the border.
				if (a.transform.position.x + _defaultChunk.Lenght < leftBorder) {
					if (_nextChunkWp > _chunkWaypoints.Count - 1)
						_poolChunk.ReleaseObject(a);
					else {
						a.transform.position = _chunkWaypoints[_nextChunkWp].position;
						_nextChunkWp++;
					}

				}
			});
		}
	}

}
