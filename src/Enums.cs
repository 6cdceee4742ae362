/*
 * Four enumerations, each a small named set of integer choices.
 */
using UnityEngine.UI;

public enum RechargeType
{
    /// <summary>
    /// Counting starts at 1, so Shop is 6.
    /// </summary>
    XinShou = 1,
    GaoShou,
    BuChong,
    Jump,
    GongLue,
    Shop
}

public enum UITPTYPE
{
    TALK = 0, THINK,
}

public enum UITPPlaceH
{
    LEFT = 0,
    RIGHT,
}

public enum UITPPlaceV
{
    TOP = 0,
    BOTTON,
}
