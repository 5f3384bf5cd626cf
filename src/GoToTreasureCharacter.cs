/*
 * Moves one runner and reacts to waypoints. MoveChar advances it and adds up the distance in XPos.
 * NewWaypoint switches animations and SpeedConst by obstacle type, then raises OnWayPointChange.
 */
using System;
using Gameplay.Minigames.GoToTreasure;
using UnityEngine;

public class GoToTreasureCharacter : MonoBehaviour {
	[SerializeField] private Animator _animator;
	private GoToTreasureRunnerGameController _controller;

	public event Action<GoToTreasureCharacter> OnWayPointChange = delegate { };

	private GoToTreasureBaseObstacle _lastBaseObstacle;

	public bool _isLast;
	private bool _speedConst;
	public bool SpeedConst { get => _speedConst; }

	private float _xPos;
	public float XPos { get => _xPos; set => _xPos = value; }

	private GoToTreasureWay _way;
	private int _lastWp;
	public int LastWp { get => _lastWp; set => _lastWp = value; }

	private bool _canMove;

	public void MoveChar(float speed) {
		var move = speed * Time.deltaTime;
		// The animator value is normalized so full speed drives it at 5: speed 3 with CharSpeed 5
		// gives 3.
		_animator.SetFloat("Speed", speed / _controller.CharSpeed * 5);
		_xPos += move;
		transform.Translate(Vector3.right * move);
	}

	public void StartRun(GoToTreasureWay way, GoToTreasureRunnerGameController controller) {
		_animator.SetBool("Moving", true);
		_controller = controller;
		_way = way;
		// StartRun must run before MoveChar, which reads _controller.
		_way.SetCharacterToWay(this);
		_canMove = true;
	}

	public void NewWaypoint(GoToTreasureObstacleType obstacleType, GoToTreasureBaseObstacle obstacle) {
		// An out waypoint carries no obstacle, so the one entered last is kept for OutObstacle.
		if (obstacle != null) {
			_lastBaseObstacle = obstacle;
			_lastBaseObstacle.InObstacle();
		}
		switch (obstacleType) {
			case GoToTreasureObstacleType.none:
				_animator.SetBool("BreakPuddle", false);
				_animator.SetBool("CrossBushes", false);
				// Only the last character ends the obstacle's animation, so it keeps playing until
				// the whole group has passed.
				if (_isLast && _lastBaseObstacle != null) {
					_lastBaseObstacle.OutObstacle();
					_lastBaseObstacle = null;
				}
				_speedConst = false;
				break;
			// Every obstacle type sets SpeedConst, which the controller uses to hold speed at 1
			// until the group is through.
			case GoToTreasureObstacleType.plank:
			case GoToTreasureObstacleType.stone:
				_animator.SetTrigger("Jump");
				_speedConst = true;
				break;
			case GoToTreasureObstacleType.bush:
				_animator.SetBool("CrossBushes", true);
				_speedConst = true;
				break;
			case GoToTreasureObstacleType.puddle:
				_animator.SetBool("BreakPuddle", true);
				_speedConst = true;
				break;
		}
		OnWayPointChange(this);
	}

}
