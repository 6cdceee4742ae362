/// <summary>
/// MainUI's names for the RechargeType packs that have a button there; no pack removes the ads, so
/// RemoveAd is 0, which matches no pack.
/// </summary>
public enum eRechargeType
{
    RemoveAd = 0,
    Advance = (int)RechargeType.GaoShou,
    Car = (int)RechargeType.GongLue
}
