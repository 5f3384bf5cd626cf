/*
 * Describes one obstacle on the way: its type, its entry and exit waypoints and a serialized
 * crossing speed proportion. InObstacle plays the configured sound effect. OutObstacle is empty
 * here and is overridden by subclasses that animate.
 */
using Zenject;
using UnityEngine;

public class GoToTreasureBaseObstacle : MonoBehaviour {
	[Inject] private SoundManager _soundManager;

	[SerializeField] private GoToTreasureObstacleType _obstacleType;
	[SerializeField] private Transform _inWaypoint;
	[SerializeField] private Transform _outWaypoint;
	[SerializeField] private float _speedProportionCrossing;
	[SerializeField] private string _sfx;

	public GoToTreasureObstacleType ObstacleType { get => _obstacleType; }
	public float SpeedProportionCrossing { get => _speedProportionCrossing; }
	public Transform InWaypoint { get => _inWaypoint; }
	public Transform OutWaypoint { get => _outWaypoint; }

	public virtual void InObstacle()
	{
		_soundManager.PlaySfx(_sfx, string.Empty, null, false, false);
	}
	public virtual void OutObstacle() {  }
}
