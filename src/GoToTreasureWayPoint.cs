/// <summary>
/// One path point pairs an X value with an obstacle kind, its obstacle object and a
/// SpeedProportionCrossing value.
/// </summary>
public struct GoToTreasureWayPoint
    {
        public float X;
        public GoToTreasureObstacleType ObstacleType;
        public GoToTreasureBaseObstacle Obstacle;
        public float SpeedProportionCrossing;
    }
