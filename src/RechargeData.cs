/// <summary>
/// One recharge pack. type holds a RechargeType number; price is in yuan, give and firstGive in
/// coins.
/// </summary>
public class RechargeData
{
    public int type;
    public int price;
    public int give;
    public int firstGive;
    public string iconPath;
    public int sortIndex;
}
