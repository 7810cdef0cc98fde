/*
 * Binds a UI Toggle to either the sound or the vibration setting in GameData. Start sets the
 * toggle from the stored flag, and OnClickToggleChanged writes the toggle's state back, showing
 * the checkmark object only when the setting is off.
 */
using UnityEngine;
using UnityEngine.UI;

public enum TogTypeSettings { 
    Sound,
    Vibro
}

public class TogSettingsUIController : MonoBehaviour
{
    public GameObject checkmark;
    public TogTypeSettings togType;    
    private Toggle tog;
    
    void Start()
    {
        tog = GetComponent<Toggle>();
               
        // Because && binds tighter than ||, each toggle type is checked only against its own flag.
        if (togType == TogTypeSettings.Sound && GameData.Instance.SoundEnabled == true ||
                   togType == TogTypeSettings.Vibro && GameData.Instance.VibroEnabled == true)
        {                               
            tog.isOn = true;            
        }
        else
        {                        
            tog.isOn = false;            
        }
    }

    public void OnClickToggleChanged()
    {
        if (tog.isOn)
        {
            checkmark.SetActive(false);
            if (togType == TogTypeSettings.Sound)
            {
                GameData.Instance.SetSound(true);
            }
            if (togType == TogTypeSettings.Vibro)
            {
                GameData.Instance.SetVibro(true);
            }           
        }
        else
        {
            checkmark.SetActive(true);
            if (togType == TogTypeSettings.Sound)
            {
                GameData.Instance.SetSound(false);
            }
            if (togType == TogTypeSettings.Vibro)
            {
                GameData.Instance.SetVibro(false);
            }
        }                
    }

    /// <summary>
    /// Plays click haptics and sound only; no setting changes here.
    /// </summary>
    public void TogClickSound () {
        TapticFeedback.ButtonClick();
        SoundManager.ButtonClick();
    }
}
