/*
 * Sets the camera's x on each call so the following point sits ScreenExtents.x plus _leftOffset to
 * its right, leaving y and z alone. Does nothing once IsFollowing is false.
 */
using UnityEngine;

public class GoToTreasureCameraFollowing : MonoBehaviour {
	[SerializeField] private float _leftOffset;
	[SerializeField] private tk2dCamera _camera;
	[SerializeField] private Transform _followingPoint;
	private bool _isFollowing = true;

	public bool IsFollowing { get => _isFollowing; set => _isFollowing = value; }

	public void MoveToFollowing() {
		if(!_isFollowing)
			return;
		var newPos = transform.position;
		newPos.x = _followingPoint.position.x - _camera.ScreenExtents.x - _leftOffset;
		transform.position = newPos;
	}
}
