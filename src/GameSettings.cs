/*
 * Scene-held tuning values exposed through a static Instance set in Awake; GameData reads the
 * daily-reward interval from here.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour {
    public static GameSettings Instance { get; private set; }

    // Jet chance in percent, 0-100.
    public int JetOnSky = 30;
    public int ConfigIndex = 0;
    public float MinutesBettwenDailyReward = 60;
    public float RewardMultiply = 1;

    void Awake() {
        Instance = this;
    }
}
