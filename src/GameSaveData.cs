/*
 * Plain data holders for saved progress: a GameSaveData keeps money, user identity, share and loss
 * counters, recharge entries and one LevelSaveData per level.
 */
using System.Collections.Generic;

[System.Serializable]
public class LevelSaveData
{
    public string id;
    public bool isFinish;
    /// <summary>
    /// Each level has three hint slots, all zero by default.
    /// </summary>
    public int[] hintArr = new int[3];
}

public class GameSaveData
{
    public int money;
    public bool isStepToLogin;
    public List<LevelSaveData> levelList = new List<LevelSaveData>();
    public int createTime = -1;


    public int dayShareCount = 0;
    public int lastShareTimestamp = -1;
    public int lostCount = 0;
    public List<string> rechargeList = new List<string>();
    public string userId = string.Empty;
    public string userName = string.Empty;
}
