/// <summary>
/// Open-sea stages are numbered explicitly from 1 to 3, so the default 0 matches no member.
/// </summary>
public enum InOpenSeaStages
{
	SwimWithBarriers = 1,
	Storm = 2,
	FatherFallsOut = 3
}
