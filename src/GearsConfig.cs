// The game's gears config.
public class GearsConfig {
    public int MaxGears = 6;
}
