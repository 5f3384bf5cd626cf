/*
 * Plays the base sound on entry and raises the animator's InObstacle flag, clearing it two seconds
 * later or whenever OutObstacle is called.
 */
using UnityEngine;

public class GoToTreasureBushObstacle : GoToTreasureBaseObstacle {
	[SerializeField] private Animator _animator;

	public override void InObstacle() {
		base.InObstacle();
		_animator.SetBool("InObstacle", true);
		Invoke("OutObstacle", 2);
	}

	public override void OutObstacle() {
		base.OutObstacle();
		_animator.SetBool("InObstacle", false);
	}
}
