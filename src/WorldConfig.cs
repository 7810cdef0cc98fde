// The game's world config (caps, base prices).
public class WorldConfig {
    public int WorldId, UnlockDistance, MaxEngine, MaxGears, MaxNitro;
    public int EnginePrice, GearsPrice, AeroPrice, NitroPrice;

    public WorldConfig(int id, int unlockDistance, int maxEngine, int maxGears, int maxNitro, int k) {
        WorldId = id;
        UnlockDistance = unlockDistance;
        MaxEngine = maxEngine;
        MaxGears = maxGears;
        MaxNitro = maxNitro;
        // Base prices scale with k: world 3 (k = 4) gives engine 400, gears 600, aero 320 and
        // nitro 480. Aero has no cap field.
        EnginePrice = 100 * k;
        GearsPrice = 150 * k;
        AeroPrice = 80 * k;
        NitroPrice = 120 * k;
    }
}
