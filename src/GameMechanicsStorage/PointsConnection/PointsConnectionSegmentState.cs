/*
 * Lists segment states: inactive, waiting for a connection, or connected.
 */
namespace GameMechanicsStorage.PointsConnection
{
	public enum PointsConnectionSegmentState
	{
		inactive,
		waitingForConnect,
		connected
	}
}
