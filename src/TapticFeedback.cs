/*
 * Vibrates the device on a button click only while the saved vibration setting is on.
 */
using UnityEngine;

public static class TapticFeedback {
    public static void ButtonClick() {
        if (GameData.Instance.VibroEnabled) {
            Handheld.Vibrate();
        }
    }
}
