/*
 * Builds decrypted stage data for every language from the encrypted StageData table. Each map,
 * answer and bonus string is decrypted with a key read from a Resources text asset. PreInit must
 * run before stageData is read. stageData then returns the set for the user's current language.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class ProtectedPromplems : Singleton<ProtectedPromplems>
{
    public List<StageDic> allStageData;

    private string _key;

    /// <summary>
    /// The outer list is indexed by language number.
    /// </summary>
    public StageDic stageData { get => allStageData[GameDataManager.userInfoCache.currentLan]; }
    public string keyValue
    {
        get
        {
            // The key is loaded on first use and cached. A missing "key" asset throws at the log
            // line that reads its bytes.
            if (_key == null)
            {
                TextAsset asset = Resources.Load("key") as TextAsset;
                Debug.Log("asset: " + asset);
                Debug.Log("bytes: " + asset.bytes);
                // The bytes are read as UTF-16 text, which is then used as the key string for
                // ProtectProblem.
                _key = Encoding.Unicode.GetString(asset.bytes);
                return _key;
            }
            return _key;
        }
        // Setting the key replaces the cached value, so the asset is not loaded.
        set => _key = value;
    }

    public void PreInit()
    {
        List<StageDic> sdbAllStageData = SdbManager.GetSdbOrNull<StageData>()._allStageData;
        allStageData = new List<StageDic>();
        for (int i = 0; i < sdbAllStageData.Count; i++)
        {
            allStageData.Add(new StageDic());
            // Stage keys start at 1 and run up to the count, matching how the source table is
            // indexed.
            for (int j = 1; j <= sdbAllStageData[i].Count; j++)
            {
                allStageData[i].Add(j, new StageLeveles());
                for (int k = 0; k < sdbAllStageData[i][j].list.Count; k++)
                {
                    var stage = sdbAllStageData[i][j].list[k];
                    StringList answers = new StringList();
                    StringList bonus = new StringList();
                    for (int l = 0; l < stage.answers.list.Count; l++)
                    {
                        answers.list.Add(ProtectProblem.Decrypt(stage.answers.list[l], keyValue));
                    }
                    for (int l = 0; l < stage.bonus.list.Count; l++)
                    {
                        bonus.list.Add(ProtectProblem.Decrypt(stage.bonus.list[l], keyValue));
                    }
                    Stage data = new Stage
                    {
                        level = k,
                        map = ProtectProblem.Decrypt(stage.map, keyValue),
                        answers = answers,
                        bonus = bonus
                    };
                    // Any entry that cannot be decrypted throws and stops the whole build.
                    allStageData[i][j].list.Add(data);
                }
            }
        }
    }
}
