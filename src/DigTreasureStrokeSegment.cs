/*
 * Points-connection segment typed to DigTreasureStrokeSet, adding no members.
 */
using GameMechanicsStorage.PointsConnection;

public class DigTreasureStrokeSegment : PointsConnectionSegment<DigTreasureStrokeSet>
{
}
