/*
 * Drives one map location's look. The highlight is toggled on its own, while each world state sets
 * the current mark, the lock icon and the button's interactivity together. A locked world
 * therefore shows its lock and cannot be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapLocationButtonUI : MonoBehaviour {
    [SerializeField] private GameObject highlight;
    [SerializeField] private GameObject currentMark;
    [SerializeField] private GameObject lockIcon;
    [SerializeField] private Button button;

    public void SetEnabledHighlight(bool enabled) {
        highlight.SetActive(enabled);
    }

    public void SetForCurrentWorld() { Set(true, false); }
    public void SetForUnlockedWorld() { Set(false, false); }
    public void SetForLockedWorld() { Set(false, true); }

    void Set(bool current, bool locked) {
        currentMark.SetActive(current);
        lockIcon.SetActive(locked);
        button.interactable = !locked;
    }
}
