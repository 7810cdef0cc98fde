// The game's world save record (keys World<id>.*).
using UnityEngine;

public class WorldData {
    public int WorldId;
    public int MaxDistance;
    public CarData car;

    public WorldData(int id) {
        WorldId = id;
        // Keys look like "World2.MaxDistance". A missing key gives distance 0 and level 1.
        MaxDistance = PlayerPrefs.GetInt(Key("MaxDistance"), 0);
        // The car's prices come from this world's config, looked up by id.
        car = new CarData(GetConfig());
        car.EngineLevel = PlayerPrefs.GetInt(Key("Engine"), 1);
        car.GearsLevel = PlayerPrefs.GetInt(Key("Gears"), 1);
        car.AeroLevel = PlayerPrefs.GetInt(Key("Aero"), 1);
        car.NitroLevel = PlayerPrefs.GetInt(Key("Nitro"), 1);
    }

    string Key(string name) => "World" + WorldId + "." + name;

    public WorldConfig GetConfig() => ConfigData.Current.WorldsConfig.GetById(WorldId);

    /// <summary>
    /// Writes without flushing; GameData.Save calls PlayerPrefs.Save after all worlds are written.
    /// </summary>
    public void Save() {
        PlayerPrefs.SetInt(Key("MaxDistance"), MaxDistance);
        PlayerPrefs.SetInt(Key("Engine"), car.EngineLevel);
        PlayerPrefs.SetInt(Key("Gears"), car.GearsLevel);
        PlayerPrefs.SetInt(Key("Aero"), car.AeroLevel);
        PlayerPrefs.SetInt(Key("Nitro"), car.NitroLevel);
    }
}
