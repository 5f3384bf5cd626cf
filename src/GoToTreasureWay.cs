/*
 * Models a one-dimensional route along x, with waypoints measured relative to the begin point.
 * InitWay builds the list: the start at 0, then an in-point carrying each obstacle and a plain
 * out-point after it, then the end at Lenght. SetCharacterToWay places a character on the route
 * and resets its waypoint index. MoveChar, called after XPos changes, moves LastWp past every
 * waypoint the character has passed. It reports the new waypoint's obstacle and fires
 * OnFinishCrossed once per way.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoToTreasureWay {
    public event System.Action OnFinishCrossed;
    
    #region fields
    private bool _finishCrossed = false;
    private List<GoToTreasureWayPoint> _waypoints;
    private float _lenght;
    private Vector3 _beginPos;
    #endregion
    
    public float Lenght {
        get {
            return _lenght;
        }
    }
    
    /// <summary>
    /// Obstacles must be given in increasing x, since MoveChar stops at the first waypoint not yet
    /// passed. Example: begin x 2, an obstacle in at 5 and out at 7, end at 12 gives X values 0, 3,
    /// 5, 10 and a Lenght of 10.
    /// </summary>
    public void InitWay(Transform beginPoint, List<GoToTreasureBaseObstacle> obstacles, Transform endPoint) {
        _waypoints = new List<GoToTreasureWayPoint>();
        _beginPos = beginPoint.position;
        var wp = new GoToTreasureWayPoint();
        wp.X = 0f;
        wp.ObstacleType = GoToTreasureObstacleType.none;
        wp.SpeedProportionCrossing = 1f;
        _waypoints.Add(wp);
        foreach (var obstacle in obstacles) {
            wp = new GoToTreasureWayPoint();
            wp.X = obstacle.InWaypoint.position.x - _beginPos.x;
            wp.ObstacleType = obstacle.ObstacleType;
            wp.Obstacle = obstacle;
            wp.SpeedProportionCrossing = obstacle.SpeedProportionCrossing;
            _waypoints.Add(wp);
            wp = new GoToTreasureWayPoint();
            wp.X = obstacle.OutWaypoint.position.x - _beginPos.x;
            wp.Obstacle = null;
            wp.ObstacleType = GoToTreasureObstacleType.none;
            wp.SpeedProportionCrossing = 1f;
            _waypoints.Add(wp);
        }
        wp = new GoToTreasureWayPoint();
        wp.X = endPoint.position.x - beginPoint.position.x;
        _lenght = endPoint.position.x - beginPoint.position.x;
        wp.ObstacleType = GoToTreasureObstacleType.none;
        wp.SpeedProportionCrossing = 1f;
        _waypoints.Add(wp);
    }
    
    public void SetCharacterToWay(GoToTreasureCharacter character) {
        var pos = _beginPos;
        pos.x = character.transform.position.x;
        character.transform.position = pos;
        // The character keeps its own x but takes the begin point's y and z, and XPos is measured
        // from the begin point.
        character.XPos = pos.x - _beginPos.x;
        character.LastWp = 0;
    }
    
    public void MoveChar(GoToTreasureCharacter character) {
        // Once the character is at the last waypoint, no further changes are reported.
        if (character.LastWp == _waypoints.Count - 1) {
            return;
        }
        var ind = character.LastWp;
        // Example with X values 0, 3, 5, 10, XPos 4 and LastWp 0: 3 < 4 moves the index to 1, 5 is
        // not below 4, so it stops and NewWaypoint gets the obstacle at index 1.
        while (ind < _waypoints.Count - 1 && _waypoints[ind + 1].X < character.XPos) {
            ++ind;
        }
        if (ind == _waypoints.Count - 1 && !_finishCrossed) {
            // OnFinishCrossed has no default handler. _finishCrossed belongs to the way, so it
            // fires only for the first character to cross.
            OnFinishCrossed();
            _finishCrossed = true;
        }
        if (ind != character.LastWp) {
            character.LastWp = ind;
            character.NewWaypoint(_waypoints[ind].ObstacleType, _waypoints[ind].Obstacle);
        }
    }
}
