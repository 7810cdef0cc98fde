// The game's config (values in code).
public class ConfigData {
    public static readonly ConfigData Current = new ConfigData();
    public WorldsConfig WorldsConfig = new WorldsConfig();
    public GearsConfig Gears = new GearsConfig();
    // Offline upgrade price = OfflinePrice x OfflineLevel.
    public int OfflinePrice = 200;
}
