/*
 * Plays the two UI clips through one AudioSource. The static calls reach the clips through
 * Instance, set in Awake, and play nothing while the saved sound setting is off. PlayOneShot lets
 * clips overlap.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager Instance { get; private set; }
    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip canBeUpgradedClip;
    [SerializeField] private AudioClip buttonClickClip;

    void Awake() {
        Instance = this;
    }

    public static void CanBeUpgraded() { Play(Instance.canBeUpgradedClip); }
    public static void ButtonClick() { Play(Instance.buttonClickClip); }

    static void Play(AudioClip clip) {
        if (GameData.Instance.SoundEnabled) {
            Instance.source.PlayOneShot(clip);
        }
    }
}
