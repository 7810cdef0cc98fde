/*
 * Sends game events to two analytics services, GameAnalytics and Facebook, through static methods
 * that keep no state of their own. Init starts both SDKs. Each other method reports one action to
 * both services, usually as a GameAnalytics progression, design or error event plus a Facebook app
 * event whose name or parameters carry the same details. Values such as the current world, car
 * upgrade levels and config index are read from GameData and GameSettings at the moment of the
 * call.
 */
using UnityEngine;
using GameAnalyticsSDK;
using Facebook.Unity;
using System.Collections.Generic;

public class Analytic
{
    public static void Init()
    {
        GameAnalytics.Initialize();
        FB.Init();
    }

    public static void StartRace()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "gameworld" + GameData.Instance.CurrentWorldId);
        FB.LogAppEvent("StartRace");
    }

    public static void FinishRace(int score)
    {
        // Score in whole thousands, truncated: 12,345 gives 12, so the Facebook event name becomes
        // Finish_World_<world>_12 and runs are grouped by thousand.
        int scorek = (int)(score / 1000.0f);
        // GameAnalytics gets the exact score as the progression value, while Facebook gets it
        // among the event parameters.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "gameworld" + GameData.Instance.CurrentWorldId, score);

        var eventParam = new Dictionary<string, object>();
        var curr = GameData.Instance;
        eventParam.Add("score", score);
        eventParam.Add("engine", curr.CurrentWorld.car.EngineLevel);
        eventParam.Add("nitro", curr.CurrentWorld.car.NitroLevel);
        eventParam.Add("config", GameSettings.Instance.ConfigIndex);
        FB.LogAppEvent("Finish_World_" + GameData.Instance.CurrentWorldId + "_" + scorek, parameters: eventParam);
    }

    public static void LogException(System.Exception ex)
    {
        var eventParam = new Dictionary<string, object>();
        eventParam.Add("message", ex.Message);
        // GameAnalytics receives the full ToString text, including the stack trace, while Facebook
        // receives only the message.
        GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, ex.ToString());
        FB.LogAppEvent("Exception", parameters: eventParam);
    }
    
    public static void ClaimDoubleReward()
    {
        GameAnalytics.NewDesignEvent("Claim:DoubleReward");
        FB.LogAppEvent("ClaimDoubleReward");
    }

    public static void PlayMiniGameWithAds()
    {
        GameAnalytics.NewDesignEvent("Ads:PlayMiniGame");
        FB.LogAppEvent("PlayMiniGameWithAds");
    }

    public static void LogError(string error)
    {
        GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, error);
        var eventParam = new Dictionary<string, object>();
        eventParam.Add("error", error);
        FB.LogAppEvent("LogError", parameters: eventParam);
        
    }

    public static void SwitchWithNitro(bool nitro)
    {
        // Concatenating a bool yields True or False, so the event names read Switch:Nitro:True or
        // Switch:Nitro:False.
        GameAnalytics.NewDesignEvent("Switch:Nitro:" + nitro);
        FB.LogAppEvent("SwithWithNitro_" + nitro);
    }

    public static void UserUpgrade(string part, int toLevel)
    {
        // Upgrade events are scoped by the current world and the part name, and the new level is
        // sent as the GameAnalytics value and as the last segment of the Facebook name.
        GameAnalytics.NewDesignEvent("Upgrade:World" + GameData.Instance.CurrentWorldId + ":" + part, toLevel);
        FB.LogAppEvent("Upgrade_Wrld" + GameData.Instance.CurrentWorldId + "_" + part + "_" + toLevel);
    }

    public static void CarPurchased(int carId)
    {
        GameAnalytics.NewDesignEvent("Purchase:Car" + carId);
        FB.LogAppEvent("CarPurchased_" + carId);
    }

    public static void MiniGameWon(int amount)
    {
        // The won amount goes to GameAnalytics as the design event value and to Facebook as a
        // parameter.
        GameAnalytics.NewDesignEvent("MiniGame:Won", amount);
        var eventParam = new Dictionary<string, object>();
        eventParam.Add("amount", amount);
        FB.LogAppEvent("MiniGameWon", parameters: eventParam);
    }

    public static void ConfigDownloaded()
    {
        GameAnalytics.NewDesignEvent("Config:Downloaded");
        FB.LogAppEvent("ConfigDownloaded");
    }

    public static void HaveDeviceNotifyToken()
    {
        GameAnalytics.NewDesignEvent("Config:HaveDeviceNotifyToken");
        FB.LogAppEvent("HaveDeviceNotifyToken");
    }

    public static void UnlockedWorld(int worldId)
    {
        GameAnalytics.NewDesignEvent("Unlock:World" + worldId);
        FB.LogAppEvent("UnlockWorld_" + worldId);
    }

    public static void SelectWorld(int worldId)
    {
        GameAnalytics.NewDesignEvent("Select:World" + worldId);
        FB.LogAppEvent("SelectWorld_" + worldId);
    }

}
