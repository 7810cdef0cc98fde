// The game's car upgrades in one world; price = base x level.
public class CarData {
    /// <summary>
    /// These defaults are overwritten from saved values by WorldData as soon as it creates the car.
    /// </summary>
    public int EngineLevel = 1;
    public int GearsLevel = 1;
    public int AeroLevel = 1;
    public int NitroLevel = 1;
    readonly WorldConfig config;

    public CarData(WorldConfig config) {
        this.config = config;
    }

    /// <summary>
    /// Price grows linearly with level: world 2 (k = 2) with engine level 3 costs 200 × 3 = 600.
    /// </summary>
    public int GetNextEnginePrice() => config.EnginePrice * EngineLevel;
    public int GetNextGearsPrice() => config.GearsPrice * GearsLevel;
    public int GetNextAeroPrice() => config.AeroPrice * AeroLevel;
    public int GetNextNitroPrice() => config.NitroPrice * NitroLevel;

    // No caps here (the UI hides capped buttons); the caller saves.
    public void UpgradeEngine(bool free) { Upgrade(ref EngineLevel, GetNextEnginePrice(), "Engine", free); }
    public void UpgradeGears(bool free) { Upgrade(ref GearsLevel, GetNextGearsPrice(), "Gears", free); }
    public void UpgradeAero(bool free) { Upgrade(ref AeroLevel, GetNextAeroPrice(), "Aero", free); }
    public void UpgradeNitroLevel(bool free) { Upgrade(ref NitroLevel, GetNextNitroPrice(), "Nitro", free); }

    void Upgrade(ref int level, int price, string part, bool free) {
        // The level rises only when Pay succeeds, and analytics gets the new level. A free upgrade
        // still raises it, while a failed payment changes nothing and saves nothing.
        if (GameData.Instance.Pay(price, free)) Analytic.UserUpgrade(part, ++level);
    }
}
