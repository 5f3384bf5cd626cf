/// <summary>
/// Obstacle kinds on a treasure path; none is 0 and the default.
/// </summary>
public enum GoToTreasureObstacleType
    {
        none,
        plank,
        stone,
        bush,
        puddle
    }
