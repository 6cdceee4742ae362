/*
 * Holds the player's level progress. Init turns saved level records into LevelVO objects linked to
 * their config data, kept both in a list sorted by config index and in a dictionary by id.
 * LevelResult applies a win or loss to in-memory counters, money, save data and the SDK account
 * level, and reports the outcome by notification and return value. LevelVO uses the shared
 * dictionary to decide whether a level is open from its predecessor's finish state.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class ChapterProxy : Proxy
{
    public const string P_NAME = "ChapterProxy";
    public const string ON_LEVEL_RESULT_SUCCESS = "ON_LEVEL_RESULT_SUCCESS";
    public List<LevelVO> levelVOList;
    public Dictionary<string, LevelVO> levelVODic;

    /// <summary>
    /// Kept in memory on this proxy and sent with ON_LEVEL_RESULT_SUCCESS.
    /// </summary>
    public int winTimes = 0;
    public int loseTimes = 0;
    public int showSequenceIndex = 0;

    public LevelVO guideLevelVO;
    public ChapterProxy() : base(P_NAME)
    {
        this.levelVOList = new List<LevelVO>();
        this.levelVODic = new Dictionary<string, LevelVO>();
    }
    public void Init(List<LevelSaveData> levelSDList)
    {
        for (var i = 0; i < levelSDList.Count; i++)
        {
            var levelSD = levelSDList[i];
            var levelVO = new LevelVO();
            levelVO.id = levelSD.id;
            levelVO.isFinish = levelSD.isFinish;
            for (int j = 0; j < levelSD.hintArr.Length; j++)
            {
                levelVO.hintArr[j] = levelSD.hintArr[j];
            }
            // Each saved id must have an entry in LevelConfig.instance.levelDataDic; a missing key
            // throws from the dictionary indexer.
            levelVO.levelData = LevelConfig.instance.levelDataDic[levelVO.id];
            // Every LevelVO shares this proxy's dictionary, so isOpen also sees levels added later
            // in the loop.
            levelVO.levelVODic = levelVODic;
            levelVOList.Add(levelVO);
            levelVODic[levelVO.id] = levelVO;
            if (levelVO.levelData.type=="guide")
            {
                // If several levels have type "guide", the last one in save order is kept.
                guideLevelVO = levelVO;
            }
        }
        // Orders by levelData.index ascending.
        this.levelVOList.Sort((x, y) => {
            if (x.levelData.index > y.levelData.index)
                return 1;

            return x.levelData.index < y.levelData.index ? -1 : 0;
        });
    }
    public int[] LevelResult(LevelVO levelVO, bool value)
    {
        var gold = 0;
        var isRecharge = 0;
        if (value)
        {
            TDGAMission.OnCompleted(levelVO.levelData.id);
            winTimes++;
            if (!levelVO.isFinish)
            {
                gold = GameConfig.levelRewardMoney;
                levelVO.isFinish = true;
                var rechargeProxy = Facade.RetrieveProxy("RechargeProxy") as RechargeProxy;
                rechargeProxy.AddMoney(gold);
                var storageProxy = Facade.RetrieveProxy("StorageProxy") as StorageProxy;
                storageProxy.SaveGameData();
            }
        }
        else
        {
            TDGAMission.OnFailed(levelVO.levelData.id,"normal");
            loseTimes++;
            var storageProxy = Facade.RetrieveProxy("StorageProxy") as StorageProxy;
            storageProxy.gameSaveData.lostCount++;
            var rechargeProxy = Facade.RetrieveProxy("RechargeProxy") as RechargeProxy;
            // When lostCount has reached GameConfig.rewardGLCount and a GongLue recharge is still
            // allowed, the first configured GongLue entry is added, every hint is unlocked, and
            // the result reports 1.
            if (storageProxy.gameSaveData.lostCount>=GameConfig.rewardGLCount&&rechargeProxy.CanDoRecharge(RechargeType.GongLue))
            {
                isRecharge = 1;
                var rechargeState = RechargeConfig.instance.GetRechargeByType(RechargeType.GongLue)[0];
                rechargeProxy.rechargeDataList.Add(rechargeState);
                var chapterProxy = Facade.RetrieveProxy(ChapterProxy.P_NAME) as ChapterProxy;
                chapterProxy.UnLockAllLevelHints();
            }
            storageProxy.SaveGameData();
        }
        this.SendNotification(ON_LEVEL_RESULT_SUCCESS, new object[] { winTimes, loseTimes, value });
        var currentFinishLevelIndex = 0;
        // The list is sorted by index ascending, so this ends at the highest index among finished
        // levels: with indices 0 to 4 and 0, 1 and 3 finished it is 3 and the account level
        // becomes 4; with none finished it stays 0 and sets 1.
        for (int i = 0; i < levelVOList.Count; i++)
        {
            if (levelVOList[i].isFinish)
            {
                currentFinishLevelIndex =levelVOList[i].levelData.index;
            }
        }
        if (SDKManager.instance.account!=null)
        {
            SDKManager.instance.account.SetLevel(currentFinishLevelIndex+1);
        }
        // Element 0 is the gold awarded; element 1 is 1 when the GongLue recharge was triggered,
        // else 0.
        return new int[] { gold,isRecharge };
    }
    public void UnLockAllLevelHints()
    {
        for (int i = 0; i < levelVOList.Count; i++)
        {
            for (int j = 0; j < levelVOList[i].hintArr.Length; j++)
            {
                levelVOList[i].hintArr[j] = 1;
            }
        }
        var storageProxy = Facade.RetrieveProxy("StorageProxy") as StorageProxy;
        storageProxy.SaveGameData();
    }
}
public class LevelVO
{
    public string id;
    public bool isFinish;
    public LevelData levelData;
    public Dictionary<string,LevelVO> levelVODic;
    public int[] hintArr = new int[3];
    public bool isOpen
    {
        get {
            LevelVO preLevelVO = null;
            if (levelData.preLevelId == "-1")
            {
                preLevelVO = null;
            }else{
                preLevelVO = levelVODic[levelData.preLevelId];
            }
            // Open when there is no predecessor ("-1") or the predecessor is finished; any other
            // preLevelId must exist in levelVODic.
            return preLevelVO == null || preLevelVO.isFinish;
        }
    }
}
