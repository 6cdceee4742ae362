/*
 * Keeps one save object, read from and written to PlayerPrefs as JSON under a fixed key.
 * EnterLogin must run first: it loads or creates the save, pads it with levels, pushes it into
 * ChapterProxy and RechargeProxy, then writes it back. SaveGameData works the other way,
 * rebuilding money, bought packs and the level list from those two proxies before writing. The
 * proxies therefore hold the live state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using LitJson;

/// <summary>
/// Loads and writes the one save of the game, kept in PlayerPrefs as JSON.
/// </summary>
public class StorageProxy : Proxy
{
    public const string P_NAME = "StorageProxy";
    private const string SAVE_KEY = "GameSaveData";
    public GameSaveData gameSaveData;

    public StorageProxy() : base(P_NAME)
    {
    }

    /// <summary>
    /// Reads the save, or makes a new one, with an entry for every level of LevelConfig, and fills
    /// the chapter and recharge proxies from it.
    /// </summary>
    public void EnterLogin()
    {
        if (PlayerPrefs.HasKey(SAVE_KEY))
        {
            gameSaveData = JsonMapper.ToObject<GameSaveData>(PlayerPrefs.GetString(SAVE_KEY));
        }
        else
        {
            gameSaveData = new GameSaveData();
            gameSaveData.createTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            gameSaveData.userId = Guid.NewGuid().ToString();
        }
        // Only missing ids are added, so a level added to LevelConfig gets a blank entry while
        // saved entries are kept, including ids no longer in the config.
        foreach (var id in LevelConfig.instance.levelDataDic.Keys)
        {
            if (!gameSaveData.levelList.Exists(levelSD => levelSD.id == id))
            {
                LevelSaveData levelSD = new LevelSaveData();
                levelSD.id = id;
                gameSaveData.levelList.Add(levelSD);
            }
        }
        ChapterProxy chapterProxy = Facade.RetrieveProxy(ChapterProxy.P_NAME) as ChapterProxy;
        chapterProxy.Init(gameSaveData.levelList);

        RechargeProxy rechargeProxy = Facade.RetrieveProxy(RechargeProxy.P_NAME) as RechargeProxy;
        rechargeProxy.money = gameSaveData.money;
        foreach (var type in gameSaveData.rechargeList)
        {
            // Only the type is saved, so each reload takes the first pack of that type in
            // RechargeConfig. A saved type with no pack there makes the [0] index throw.
            rechargeProxy.rechargeDataList.Add(RechargeConfig.instance.GetRechargeByType((RechargeType)int.Parse(type))[0]);
        }
        SDKManager.instance.account = TDGAAccount.SetAccount(gameSaveData.userId);
        // Writing at once stores a new save and the padded level list.
        SaveGameData();
    }

    public void SaveGameData()
    {
        RechargeProxy rechargeProxy = Facade.RetrieveProxy(RechargeProxy.P_NAME) as RechargeProxy;
        ChapterProxy chapterProxy = Facade.RetrieveProxy(ChapterProxy.P_NAME) as ChapterProxy;
        gameSaveData.money = rechargeProxy.money;
        gameSaveData.rechargeList = rechargeProxy.rechargeDataList.ConvertAll(rechargeData => rechargeData.type + "");
        gameSaveData.levelList = chapterProxy.levelVOList.ConvertAll(levelVO =>
        {
            LevelSaveData levelSD = new LevelSaveData();
            levelSD.id = levelVO.id;
            levelSD.isFinish = levelVO.isFinish;
            levelSD.hintArr = (int[])levelVO.hintArr.Clone();
            return levelSD;
        });
        PlayerPrefs.SetString(SAVE_KEY, JsonMapper.ToJson(gameSaveData));
    }
}
