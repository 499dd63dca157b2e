/*
 * Downloads one language's stage table from a cloud table connector and hands the parsed rows to
 * loadAllStageAction. The static constructor subscribes the parser to the connector's responses;
 * LoadAllStage requests the table picked by index (0 kr, 1 en, 2 jp) and sets isLoading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageDownData
{
    public int stage;
    public int level;
    public string map;
    public string answers;
    public string bonus;
}
public static class StageDataUtill
{
    #region LOAD
    readonly static string[] _tableName = { "kr_Stage", "en_Stage", "jp_Stage" };

    public static bool isLoading;
    public static int index;
    public static Action<StageDownData[]> loadAllStageAction;
    static StageDataUtill()
    {
        CloudConnectorCore.processedResponseCallback += LoadedAndParseData;
    }
    public static void LoadAllStage()
    {
        CloudConnectorCore.GetTable(_tableName[index], false);
        isLoading = true;
    }

    public static void LoadedAndParseData(CloudConnectorCore.QueryType query, List<string> objTypeNames, List<string> jsonData)
    {
        // Cleared on any response, including query types that are not parsed.
        isLoading = false;
        if (query == CloudConnectorCore.QueryType.getTable)
        {
            // Only the first JSON entry is parsed.
            StageDownData[] result = GSFUJsonHelper.JsonArray<StageDownData>(jsonData[0]);
            if (loadAllStageAction != null)
                loadAllStageAction(result);
        }
    }

    #endregion


}
