// The game's save data: one PlayerPrefs key per value.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GameData {
    static GameData instance;
    /// <summary>
    /// Created on first use. The constructor reads every value from PlayerPrefs, so the first
    /// access must happen after PlayerPrefs is usable.
    /// </summary>
    public static GameData Instance => instance ??= new GameData();

    /// <summary>
    /// Holds worlds keyed by id, filled for ids 1 up to the last consecutive configured world.
    /// </summary>
    readonly Dictionary<int, WorldData> worlds = new Dictionary<int, WorldData>();
    public int Coins { get; private set; }
    public int CurrentWorldId { get; private set; }
    public int OfflineLevel { get; private set; }
    public bool FirstTimePurchased;
    public bool canBeUpgradedIsNeeded { get; private set; }
    public bool SoundEnabled { get; private set; }
    public bool VibroEnabled { get; private set; }
    public bool TutorialIsNeeded { get; private set; }
    public DateTime LastDailyActivity { get; private set; }
    // Same object until the world changes (polled every frame).
    public WorldData CurrentWorld => worlds[CurrentWorldId];

    GameData() {
        Coins = PlayerPrefs.GetInt("Coins", 0);
        CurrentWorldId = PlayerPrefs.GetInt("CurrentWorld", 1);
        OfflineLevel = PlayerPrefs.GetInt("OfflineLevel", 1);
        FirstTimePurchased = GetBool("FirstTimePurchased", false);
        canBeUpgradedIsNeeded = GetBool("CanBeUpgraded", true);
        SoundEnabled = GetBool("Sound", true);
        VibroEnabled = GetBool("Vibro", true);
        TutorialIsNeeded = GetBool("Tutorial", true);
        // A new player starts at "now", so the first launch pays no offline reward.
        LastDailyActivity = PlayerPrefs.HasKey("LastDailyActivity")
            ? DateTime.Parse(PlayerPrefs.GetString("LastDailyActivity", ""), null, DateTimeStyles.RoundtripKind)
            : DateTime.Now;
        // Walks ids from 1 and stops at the first one without a config; with the three configured
        // worlds this loads ids 1, 2 and 3.
        for (int id = 1; ConfigData.Current.WorldsConfig.GetById(id) != null; id++) worlds[id] = new WorldData(id);
    }

    public void Save() {
        PlayerPrefs.SetInt("Coins", Coins);
        PlayerPrefs.SetInt("CurrentWorld", CurrentWorldId);
        PlayerPrefs.SetInt("OfflineLevel", OfflineLevel);
        SetBool("FirstTimePurchased", FirstTimePurchased);
        SetBool("CanBeUpgraded", canBeUpgradedIsNeeded);
        SetBool("Sound", SoundEnabled);
        SetBool("Vibro", VibroEnabled);
        SetBool("Tutorial", TutorialIsNeeded);
        PlayerPrefs.SetString("LastDailyActivity", LastDailyActivity.ToString("o"));
        // World records are written before the single PlayerPrefs.Save flush below.
        foreach (var world in worlds.Values) world.Save();
        PlayerPrefs.Save();
    }

    static bool GetBool(string key, bool def) => PlayerPrefs.GetInt(key, def ? 1 : 0) != 0;
    static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);

    public void AddCoins(int amount) {
        // Unlike Pay, this saves at once.
        Coins += amount;
        Save();
    }

    // Pays the price unless free; false when the coins don't cover it.
    internal bool Pay(int price, bool free) {
        if (free) return true;
        // An exact match is allowed: 100 coins against a price of 100 pays and leaves 0.
        if (Coins < price) return false;
        Coins -= price;
        return true;
    }

    // World n opens once world n-1 is open and reached its UnlockDistance.
    public bool IsWorldUnlocked(int id) {
        // Recurses back to world 1. World 3 needs world 1's MaxDistance ≥ 1000 and world 2's ≥
        // 2000. Ids not loaded, such as 0 or 4, are never unlocked.
        return worlds.ContainsKey(id) && (id == 1 || IsWorldUnlocked(id - 1)
            && worlds[id - 1].MaxDistance >= worlds[id - 1].GetConfig().UnlockDistance);
    }

    public WorldData GetUnlockedWorld(int id) => IsWorldUnlocked(id) ? worlds[id] : null;

    public int GetLastUnlockedWorldId() {
        int id = 1;
        while (IsWorldUnlocked(id + 1)) id++;
        return id;
    }

    public bool SetCurrentWorld(int id) {
        // The new id is not saved here; it is stored on the next Save.
        if (!IsWorldUnlocked(id)) return false;
        CurrentWorldId = id;
        return true;
    }

    /// <summary>
    /// With the offline price of 200, level 3 costs 600.
    /// </summary>
    public int GetNextOfflinePrice() => ConfigData.Current.OfflinePrice * OfflineLevel;

    public void UpgradeOfflineLevel(bool free) {
        // Same rule as CarData upgrades: the level rises only on a successful or free payment, and
        // nothing is saved here.
        if (Pay(GetNextOfflinePrice(), free)) Analytic.UserUpgrade("Offline", ++OfflineLevel);
    }

    // Coins per minute away.
    public float GetCurrentOfflineKoeff() => 0.5f * OfflineLevel;

    public void SetCanBeUpgraded(bool value) { canBeUpgradedIsNeeded = value; Save(); }
    public void SetSound(bool on) { SoundEnabled = on; Save(); }
    public void SetVibro(bool on) { VibroEnabled = on; Save(); }
    public void UpdateTutorialIsNeeded(bool needed) { TutorialIsNeeded = needed; Save(); }
    public void UpdateLastActivityTime() {
        LastDailyActivity = DateTime.Now;
        Save();
    }

    // update: the reward was paid, restart the wait.
    public bool IsDailyUpdateNeeded(bool update) {
        // Needs GameSettings to have woken. The check is strict: with 60 minutes set, 60.5 minutes
        // is due and exactly 60 is not.
        bool needed = (DateTime.Now - LastDailyActivity).TotalMinutes > GameSettings.Instance.MinutesBettwenDailyReward;
        // With update set, the time is reset and saved even when no reward was due.
        if (update) UpdateLastActivityTime();
        return needed;
    }
}
