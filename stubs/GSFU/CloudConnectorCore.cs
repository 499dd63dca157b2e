// Stands in for the Google Sheets For Unity connector (CloudConnectorCore, GSFUJsonHelper): a table
// NAME is read from GSFU_TABLE_DIR/NAME.json (a JSON array of rows) and answered on the next frame,
// as the web request would be, through processedResponseCallback.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class CloudConnectorCore
{
    public enum QueryType
    {
        getTable
    }

    public static event Action<QueryType, List<string>, List<string>> processedResponseCallback;

    public static void GetTable(string tableName, bool runtime)
    {
        string _path = Path.Combine(Environment.GetEnvironmentVariable("GSFU_TABLE_DIR") ?? ".", tableName + ".json");
        if (!File.Exists(_path))
        {
            Debug.LogError("[GSFU] table not found: " + _path);
            return;
        }
        string _json = File.ReadAllText(_path);
        Action _answer = null;
        _answer = () =>
        {
            EngineHost.OnFrame -= _answer;
            if (processedResponseCallback != null)
                processedResponseCallback(QueryType.getTable, new List<string> { tableName }, new List<string> { _json });
        };
        EngineHost.OnFrame += _answer;
    }
}

public static class GSFUJsonHelper
{
    public static T[] JsonArray<T>(string json)
    {
        return FastJson.Deserialize<T[]>(json);
    }
}
