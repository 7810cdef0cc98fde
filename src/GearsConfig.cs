/// <summary>
/// Config holder whose only value is a gear cap of 6.
/// </summary>
public class GearsConfig {
    public int MaxGears = 6;
}
