/// <summary>
/// Device kind, phone or tablet; none is 0 and so the default.
/// </summary>
public enum DeviceType
{
    none,
    phone,
    tablet
}
