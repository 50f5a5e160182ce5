/// <summary>
/// Three drop kinds, numbered implicitly from zero, with None as default.
/// </summary>
public enum AirDropType
{
    None,
    FourPlane,
    FiveMultipleEarning,
}
