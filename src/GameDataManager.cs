/*
 * Defines the saved player state and stores it as JSON in PlayerPrefs, keyed by each record's
 * saveDataType name. UserInfo keeps per-language data in lists of three, indexed by currentLan
 * (PreInit maps Korean to 0, Japanese to 2 and anything else to 1). PreInit runs once: it
 * optionally wipes PlayerPrefs, prepares the default UserInfo from CommonSetting, loads the saved
 * record or that default into the static userInfoCache, and writes it back locally. Later,
 * SaveUserCache persists the cache and by default also passes the same JSON to
 * CloudServiceManager, which writes it only once the cloud store is ready and saving is not
 * paused.
 */
using System;
using System.Collections.Generic;
using RenneVio.Sdb;
using UnityEngine;

[Serializable]
public abstract class DataBase
{
    /// <summary>
    /// Its enum name becomes the PlayerPrefs key in SaveDataToJson and LoadDataFromJson.
    /// </summary>
    public SaveDataType saveDataType;
}
[SerializeField]
public class ListParent<T>
{
    public List<T> list;
}
[Serializable]
public class BonusData
{
    public StageLevel stageLevel;
    public string bonusWord;
}
[Serializable]
public class UserInfo : DataBase
{
    /// <summary>
    /// 0, 1 or 2, matching the per-language list index set in PreInit.
    /// </summary>
    public int currentLan;

    /// <summary>
    /// CloudServiceManager compares these per index to decide whether the cloud copy is further
    /// ahead.
    /// </summary>
    public List<int> gameCnt;
    public List<int> coin;

    public List<int> gauges;

    public bool isRemovedAd;
    public List<StageLevel> maxSL;

    public bool isReview;
    public bool isPlayedTutorial;

    public bool isPlayedTutorial2;
    public bool isPlayedTutorial3;
    public bool isPlayedTutorial4;

    public bool isHintFirst;
    public bool isInterFirst;

    public bool isPlayServiceFailed;
    public bool isBgmOn;
    public bool isSfxOn;

    public List<ListParent<Vector2>> hintList;
    
    public List<ListParent<BonusData>> gettedBonusWords;

    public List<ListParent<string>> bonusDictionary;
    public List<ListParent<string>> dictionaries;

    public List<ListParent<bool>> clearStage;

    public DateTime lastGetRewardTime;
    public DateTime outDateTime;
    public bool isFocusOuted;
    public int gameEndCount;

    public DateTime coinAdPopupTime;

    public DateTime resetMpCoinTime;

    /// <summary>
    /// Lists are left null here; the copy constructor turns null nested lists into three empty
    /// ones.
    /// </summary>
    public UserInfo()
    {
        isRemovedAd = false;
        currentLan = 0;
        isReview = false;
        isPlayedTutorial = false;
        isPlayServiceFailed = false;
        isBgmOn = true;
        isSfxOn = true;
        lastGetRewardTime = new DateTime(2000, 1, 1);   // 받을 수 있도록
        outDateTime = DateTime.Now;
        isFocusOuted = false;
        gameEndCount = 0;
        coinAdPopupTime = DateTime.Now;
        resetMpCoinTime = DateTime.Now;
    }
    /// <summary>
    /// Builds new outer lists so changes to the copy do not alter the source lists; the elements
    /// themselves are added as they are. gameCnt, coin, gauges and maxSL must be non-null, because
    /// AddRange throws on null.
    /// </summary>
    public UserInfo(UserInfo userInfo)
    {
        currentLan = userInfo.currentLan;
        gameCnt = new List<int>();
        gameCnt.AddRange(userInfo.gameCnt);

        coin = new List<int>();
        coin.AddRange(userInfo.coin);

        gauges = new List<int>();
        gauges.AddRange(userInfo.gauges);

        isRemovedAd = userInfo.isRemovedAd;
        maxSL = new List<StageLevel>();
        maxSL.AddRange(userInfo.maxSL);

        isReview = userInfo.isReview;
        isPlayedTutorial = userInfo.isPlayedTutorial;
        isPlayedTutorial2 = userInfo.isPlayedTutorial2;
        isPlayedTutorial3 = userInfo.isPlayedTutorial3;
        isPlayedTutorial4 = userInfo.isPlayedTutorial4;
        isPlayServiceFailed = userInfo.isPlayServiceFailed;
        isHintFirst = userInfo.isHintFirst;
        isInterFirst = userInfo.isInterFirst;

        isBgmOn = userInfo.isBgmOn;
        isSfxOn = userInfo.isSfxOn;

        hintList = new List<ListParent<Vector2>>();
        // A source without hintList, for example older JSON, gets three empty lists. Otherwise the
        // source must hold at least three entries, each with a non-null list.
        if (userInfo.hintList == null) {
            for (int i = 0; i < 3; i++)
            {
                hintList.Add(new ListParent<Vector2>());
                hintList[i].list = new List<Vector2>();
            }
        }
        else {
            for (int i = 0; i < 3; i++) {
                hintList.Add(new ListParent<Vector2>());
                hintList[i].list = new List<Vector2>();
                hintList[i].list.AddRange(userInfo.hintList[i].list);
            }
        }
        gettedBonusWords = new List<ListParent<BonusData>>();
        if (userInfo.gettedBonusWords == null)
        {
            for (int i = 0; i < 3; i++)
            {
                gettedBonusWords.Add(new ListParent<BonusData>());
                gettedBonusWords[i].list = new List<BonusData>();
            }
        }
        else {
            for (int i = 0; i < 3; i++) {
                gettedBonusWords.Add(new ListParent<BonusData>());
                gettedBonusWords[i].list = new List<BonusData>();
                gettedBonusWords[i].list.AddRange(userInfo.gettedBonusWords[i].list.ToArray());
            }
        }
        bonusDictionary = new List<ListParent<string>>();
        if (userInfo.bonusDictionary == null)
        {
            for (int i = 0; i < 3; i++)
            {
                bonusDictionary.Add(new ListParent<string>());
                bonusDictionary[i].list = new List<string>();
            }
        }
        else {
            for (int i = 0; i < 3; i++) {
                bonusDictionary.Add(new ListParent<string>());
                bonusDictionary[i].list = new List<string>();
                bonusDictionary[i].list.AddRange(userInfo.bonusDictionary[i].list.ToArray());
            }
        }
        dictionaries = new List<ListParent<string>>();
        if (userInfo.dictionaries == null)
        {
            for (int i = 0; i < 3; i++)
            {
                dictionaries.Add(new ListParent<string>());
                dictionaries[i].list = new List<string>();
            }
        }
        else {
            for (int i = 0; i < 3; i++) {
                dictionaries.Add(new ListParent<string>());
                dictionaries[i].list = new List<string>();
                dictionaries[i].list.AddRange(userInfo.dictionaries[i].list.ToArray());
            }
        }

        clearStage = new List<ListParent<bool>>();
        if (userInfo.clearStage == null)
        {
            for (int i = 0; i < 3; i++)
            {
                clearStage.Add(new ListParent<bool>());
                clearStage[i].list = new List<bool>();
            }
        }
        else {
            for (int i = 0; i < 3; i++) {
                clearStage.Add(new ListParent<bool>());
                clearStage[i].list = new List<bool>();
                clearStage[i].list.AddRange(userInfo.clearStage[i].list.ToArray());
            }
        }

        lastGetRewardTime = userInfo.lastGetRewardTime;
        outDateTime = userInfo.outDateTime;
        isFocusOuted = userInfo.isFocusOuted;
        gameEndCount = userInfo.gameEndCount;

        coinAdPopupTime = userInfo.coinAdPopupTime;
        resetMpCoinTime = userInfo.resetMpCoinTime;
    }
}
public class GameDataManager
{
    #region Singleton class
    static GameDataManager _instance;
    public static GameDataManager Instance {
        get {
            // Created on first access.
            return _instance ?? (_instance = new GameDataManager());
        }
    }
    #endregion

    #region Variables
    /// <summary>
    /// Static and shared: CloudServiceManager reads and replaces it directly.
    /// </summary>
    public static UserInfo userInfoCache;
    /// <summary>
    /// Makes PreInit run only once per process.
    /// </summary>
    public bool isInit = false;
    /// <summary>
    /// Set by LoadDataFromJson when no saved key exists, meaning the default was used.
    /// </summary>
    public bool isFirstAcces = false;
    #endregion

#region Load & Save Data
    public void PreInit() {
        if (isInit)
            return;
        isInit = true;
        isFirstAcces = false;

        var setting = SdbManager.GetSdbOrNull<CommonSetting>();

        // Wiping everything first makes the load below fall back to the default and set
        // isFirstAcces.
        if (setting.isAllDataRemove) {
            PlayerPrefs.DeleteAll();
        }
        // Changes the shared settings object itself, so the default carries the current time and
        // language.
        setting.defualtUserInfo.lastGetRewardTime = DateTime.Now;

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                setting.defualtUserInfo.currentLan = 0;
                break;
            case SystemLanguage.Japanese:
                setting.defualtUserInfo.currentLan = 2;
                break;
            default:
                setting.defualtUserInfo.currentLan = 1;
                break;
        }
        // The default is passed as a copy, so later edits to the cache leave the settings default
        // unchanged.
        userInfoCache = LoadDataFromJson<UserInfo>(SaveDataType.UserInfo, new UserInfo(setting.defualtUserInfo));
        // Writes the record locally only; on first launch this stores the default so the key
        // exists next time.
        SaveDataToJson(userInfoCache, false);
    }
    public T LoadDataFromJson<T>(SaveDataType saveDataType, T defaultT) where T : DataBase
{
    var key=saveDataType.ToString();
    // A missing key returns defaultT unchanged and marks first access.
    if (!PlayerPrefs.HasKey(key)) {
        isFirstAcces = true;
        return defaultT;
    }
    var data = PlayerPrefs.GetString(key, "NULL");
    return FastJson.Deserialize<T>(data);
}

/// <summary>
/// The local write always happens first; the cloud write is attempted only when requested.
/// </summary>
public void SaveDataToJson<T>(T data, bool isSaveWithCloud) where T : DataBase {
    var json = FastJson.Serialize(data);
    PlayerPrefs.SetString(data.saveDataType.ToString(), json);
        if (isSaveWithCloud)
            CloudServiceManager.Instance.SaveUserDataToCloudStoreData(json);
    }

    /// <summary>
    /// Defaults to also attempting a cloud save.
    /// </summary>
    public void SaveUserCache(bool iswithSaveCloud = true) {
        SaveDataToJson(userInfoCache, iswithSaveCloud);
    }


    #endregion

}
