/// <summary>
/// Lists five buying states with explicit values 0 through 4, Gold first at 0.
/// </summary>
public enum BuyPlaneType
{
    Gold = 0,
    Vedio = 1,
    Jewel = 2,
    NotBuy = 3,
    NotUnLock = 4,
}
