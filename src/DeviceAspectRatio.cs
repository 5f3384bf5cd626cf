/// <summary>
/// Aspect ratio buckets from 4:3 to 2:1; none comes first, so it is the default 0.
/// </summary>
public enum DeviceAspectRatio
{
	none,
	ratio_4x3,
	ratio_3x2,
	ratio_16x10,
	ratio_16x9,
	ratio_2x1
}
