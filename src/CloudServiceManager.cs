/*
 * Keeps the player's UserInfo in a cloud key-value store and decides when the cloud copy should
 * replace local data. InitCloudServiceManager subscribes to the store's init and external-change
 * events and starts the store, unless the cached user info marks play services as failed.
 * OnKeyValueStoreInitialised then records Success or Fail in cloudInitState, which gates saving,
 * reading and recovery. When the store reports an external change to the UserInfo key, the cloud
 * gameCnt values are compared with the local ones; if the cloud is ahead, the key is queued,
 * saving is paused and a popup asks the player. RecoverCloudData then copies the cloud UserInfo
 * over the local cache and refreshes coins, UI and ad state.
 */
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using RenneVio.Patterns;

public class CloudServiceManager
{
    /// <summary>
    /// Created eagerly when the class is first used; this is a plain class, not a component.
    /// </summary>
    readonly static CloudServiceManager _instance = new CloudServiceManager();
    public static CloudServiceManager Instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// The change handler checks keys against SaveDataType.UserInfo.ToString(), which yields
    /// "UserInfo", so both name the same cloud entry.
    /// </summary>
    readonly string UserInfoKey = "UserInfo";
    /// <summary>
    /// When PlayerPrefs holds 1 under this key, RecoverCloudData returns before touching any data.
    /// </summary>
    public readonly string RecoverdCheckKey = "RecoveredCloudData";

    //data
    public List<string> changingKeyList = new List<string>();
    public CloudServiceInitState cloudInitState { get; private set; }
    /// <summary>
    /// While true, SaveUserDataToCloudStoreData skips its write. It is set when newer cloud data is
    /// found, so local saves do not overwrite the cloud copy while the player is being asked.
    /// </summary>
    public bool IsPauseSaving { get; set; }

    public void InitCloudServiceManager() {
        // Only a successful init returns early, so None or Fail allows a retry.
        if (cloudInitState == CloudServiceInitState.Success)
            return;

        Debug.Log("[YC] INIT CLOUD SERVICE!");
        CloudServices.KeyValueStoreDidInitialiseEvent += OnKeyValueStoreInitialised;
        CloudServices.KeyValueStoreDidChangeExternallyEvent += OnKeyValueStoreChanged;

        cloudInitState = CloudServiceInitState.None;
        IsPauseSaving = false;

        // Reads GameDataManager.userInfoCache, so PreInit must have loaded it first. If the flag
        // is set, the state becomes Fail without contacting the store.
        if (GameDataManager.userInfoCache.isPlayServiceFailed)
        {
            cloudInitState = CloudServiceInitState.Fail;

            return;
        }
        NPBinding.CloudServices.Initialise();
    }

    public bool IsHaveCloudData() {
        return changingKeyList.Count > 0 && cloudInitState == CloudServiceInitState.Success;
    }
    public void SaveUserDataToCloudStoreData(string json) {
        if (cloudInitState != CloudServiceInitState.Success)
            return;
        if (IsPauseSaving) {
            Debug.Log("[YC] PAUSE SAVING!");
            return;
        }

        Debug.Log("[DB] SET STRING! JSON!!: " + json);
        Debug.Log("[DB] LOCAL DATA!! : " + FastJson.Serialize(GameDataManager.userInfoCache));

        NPBinding.CloudServices.SetString(UserInfoKey, json);
    }
    public void OnKeyValueStoreInitialised(bool success)
    {
        if (success)
            cloudInitState = CloudServiceInitState.Success;
        else
            cloudInitState = CloudServiceInitState.Fail;

        Debug.Log("[YC] KEY ALUE STORE INITIALIZSED: " + cloudInitState);
    }
    public void OnKeyValueStoreChanged(eCloudDataStoreValueChangeReason _reason, string[] _changedKeys) {
        Debug.LogFormat("[YC] Reason for key-value store change: {0}.", _reason);

        if (_changedKeys == null)
            return;

        foreach (var key in _changedKeys)
        {
            Debug.Log("[YC] changed Key: " + key);
            // Only the UserInfo key is examined; other changed keys are logged and ignored.
            if (key == SaveDataType.UserInfo.ToString())
            {
                var cloudUserInfo = GetCloudUserInfo();
                if (cloudUserInfo == null)
                    continue;
                var localUserInfo = GameDataManager.userInfoCache;

                var cloudClearedStage = new int[3];
                var localClearedStage = new int[3];
                // Both gameCnt lists need at least three entries, or indexing throws.
                for (int i = 0; i < 3; i++)
                {
                    cloudClearedStage[i] = cloudUserInfo.gameCnt[i];
                    localClearedStage[i] = localUserInfo.gameCnt[i];
                }

                Debug.Log("CLOUD : " + cloudClearedStage[0] + ", " + cloudClearedStage[1] + ", " + cloudClearedStage[2]
                    + " / LOCAL : " + localClearedStage[0] + ", " + localClearedStage[1] + ", " + localClearedStage[2]);
                var changeOneIndex = false;
                // Any single higher index is enough. For example, cloud {5,2,0} against local
                // {4,3,0} is queued because index 0 is higher, even though index 1 is lower.
                for (int i = 0; i < 3; i++) {
                    if (cloudClearedStage[i] > localClearedStage[i]) {
                        changeOneIndex = true;
                    }
                }

                if (changeOneIndex)
                {
                    Debug.Log("[YC] ADD CHANGE KEY!");
                    // Repeated change events can queue the same key more than once;
                    // RecoverCloudData processes each entry the same way.
                    changingKeyList.Add(key);
                }
                else
                    Debug.Log("[YC] NOT CHANGED KEY T_T");
            }
        }

        if (IsHaveCloudData())
        {
            IsPauseSaving = true;
            PopupManager.Instance.ShowPopup(PopupType.ASYNC_ASK, true);
        }
    }

    public void RecoverCloudData()
    {
        if (cloudInitState != CloudServiceInitState.Success)
            return;

        if (PlayerPrefs.HasKey(RecoverdCheckKey)) // does already recovered
        {
            if (PlayerPrefs.GetInt(RecoverdCheckKey) == 1)
            {
                Debug.Log("[YC] Already Recover Data!!");
                return;
            }
        }

        Debug.LogFormat("[YC] RECORVER CLOUD DATA!");
        
        foreach (var key in changingKeyList)
        {
            // The cloud UserInfo replaces the local one as a whole; no fields are merged.
            if (key.Equals(SaveDataType.UserInfo.ToString()))
            {
                var localUser = GameDataManager.userInfoCache;
                var cloudUser = GetCloudUserInfo();

                if (cloudUser == null)
                {
                    Debug.Log("[YC] CLoud is NULL!!");
                    // Returning here leaves changingKeyList uncleared, so IsHaveCloudData stays
                    // true.
                    return;
                }
                Debug.Log("[YC] cloudUser's coin : <KR : "+cloudUser.coin[0]+" || ENG : " + cloudUser.coin[1] + " || JAP : " + cloudUser.coin[2] + " >");
                Debug.Log("[YC] cloudUser's stage/level :  <KR : " + cloudUser.maxSL[0].stageIdx + " - " + cloudUser.maxSL[0].levelIdx + " || ENG : " + cloudUser.maxSL[1].stageIdx + " - " + cloudUser.maxSL[1].levelIdx + " || JAP : " + cloudUser.maxSL[2].stageIdx + " - " + cloudUser.maxSL[2].levelIdx + " >");
                // SaveUserCache also tries a cloud write, which is skipped while IsPauseSaving is
                // still true.
                GameDataManager.userInfoCache = new UserInfo(cloudUser);
                GameDataManager.Instance.SaveUserCache();

                CoinManager.Instance.InitCoin();

                Main.Instance.updateUserInfo();
                BonusWordPopup.Instance.UpdateDic();
                Main.Instance.RemoveAd = GameDataManager.userInfoCache.isRemovedAd;
            }
        }
        Debug.LogFormat("[YC] RECORVER CLOUD DATA END!");
        changingKeyList.Clear();
    }
    
    public UserInfo GetCloudUserInfo() {
        if (cloudInitState != CloudServiceInitState.Success)
            return null;

        Debug.Log("CLOUD USER STRING: " + NPBinding.CloudServices.GetString(UserInfoKey));
        // Returns null when the store is not initialised; callers skip or abort on null.
        return FastJson.Deserialize<UserInfo>(NPBinding.CloudServices.GetString(UserInfoKey));
    }

}
