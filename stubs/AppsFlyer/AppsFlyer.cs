// Plain stand-in for the AppsFlyer attribution SDK: no server is reached; each call prints one line.
using System;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
        Console.WriteLine("[AppsFlyer] setAppsFlyerKey " + key);
    }

    public static void setIsDebug(bool isDebug)
    {
        Console.WriteLine("[AppsFlyer] setIsDebug " + isDebug);
    }

    public static void setAppID(string appID)
    {
        Console.WriteLine("[AppsFlyer] setAppID " + appID);
    }

    public static void init(string devKey, string callbackObjectName)
    {
        Console.WriteLine("[AppsFlyer] init " + callbackObjectName);
    }
}
