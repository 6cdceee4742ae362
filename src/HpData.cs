/*
 * Plain data holders: an hp record with label, maximum and current value, and an nq counterpart.
 */
using UnityEngine;

public class HpData{

    public string name = string.Empty;
    public string hpName = "内力";
    public float hpMax = 100;
    public float hp = 100;
    public string headImagePath = string.Empty;
}
public class NqData
{
    public float nq;
    public string nqName = "怒气";
    public float nqMax = 5;
}
