using System.Collections.Generic;

public class WorldsConfig {
    // id, UnlockDistance, MaxEngine, MaxGears, MaxNitro, price factor k (see WorldConfig)
    readonly List<WorldConfig> worlds = new List<WorldConfig> {
        new WorldConfig(1, 1000, 5, 4, 3, 1),
        new WorldConfig(2, 2000, 8, 5, 5, 2),
        new WorldConfig(3, 3000, 10, 6, 6, 4)
    };

    public WorldConfig GetById(int id) => worlds.Find(w => w.WorldId == id);
}
