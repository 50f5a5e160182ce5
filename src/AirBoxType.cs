/// <summary>
/// Five box kinds, numbered implicitly from zero, with None as default.
/// </summary>
public enum AirBoxType
{
    None,
    ShopBox,
    FreeBox,
    AirDropBox,
    VedioBuyBox,
}
