/*
 * Drives one upgrade row, whose upgradeType picks which car stat or offline level it shows and
 * buys. RefreshCurrentStat writes the level, next price and button state from GameData. It runs
 * again whenever Coins or CurrentWorld changes, so the row follows purchases and world switches.
 * ButtonUpgrade performs the matching upgrade, marks the first purchase, saves and refreshes.
 * Until that first purchase, an attention badge mirrors whether the button is affordable.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DoozyUI;
using UnityEngine.Events;
using System;

public class UpgradePageUI : MonoBehaviour {

    public enum TypeOfUpgrade {
        Engine,
        Gearbox,
        Aerodynamics,
        Offline,
        NitroPower
    }

    [SerializeField]
    private Button upgradeButton;

    [SerializeField]
    private Text upgradePrice;

    [SerializeField]
    private Text currentStat;

    [SerializeField]
    private GameObject attentionBadge;

    private GameData gameData;
    public TypeOfUpgrade upgradeType;

    void Start() {
        gameData = GameData.Instance;
        
        RefreshCurrentStat();
        // ObserveEveryValueChanged checks the value every frame; AddTo ends the subscription when
        // this object is destroyed.
        gameData.ObserveEveryValueChanged(a => a.Coins).Subscribe(a =>  { RefreshCurrentStat(); }).AddTo(gameObject);
        gameData.ObserveEveryValueChanged(a => a.CurrentWorld).Subscribe(a => { RefreshCurrentStat(); }).AddTo(gameObject);
        // When a DoozyUI button is present the click listener goes on its OnClick, otherwise on
        // the plain Button, never both.
        var uiButton = upgradeButton.GetComponent<UIButton>();
        if(uiButton != null) {
            uiButton.OnClick.AddListener(ButtonUpgrade);
        } else {
            upgradeButton.onClick.AddListener(ButtonUpgrade);            
        }
    }

    /// <summary>
    /// Before the first purchase the badge tracks the button's interactable state; the upgrade
    /// sound plays when the GameData flag is set and then clears it, so later refreshes stay silent
    /// until it is set again.
    /// </summary>
    void UpdateAttentionBadge() {
        if(!gameData.FirstTimePurchased) { // show attention
            if(attentionBadge != null) {            
                attentionBadge.SetActive(upgradeButton.interactable);
                if(upgradeButton.interactable && GameData.Instance.canBeUpgradedIsNeeded) {
                    GameData.Instance.SetCanBeUpgraded(false);
                    SoundManager.CanBeUpgraded();
                }
            }
        } else {
            if(attentionBadge != null) {            
                attentionBadge.SetActive(false);
            }
        }
        
    }

    public void RefreshCurrentStat() {
        var current = gameData.Coins;
        var worldConfig = gameData.CurrentWorld.GetConfig();
        switch(upgradeType) {
            case TypeOfUpgrade.Engine:
                // EngineLevel 3 with MaxEngine 10 shows "x3/10"; a MaxEngine of 0 or less shows
                // just "x3".
                currentStat.text = "x" + gameData.CurrentWorld.car.EngineLevel;
                if(worldConfig.MaxEngine > 0) {
                    currentStat.text += "/" + worldConfig.MaxEngine;
                }
                var nextEnginePrice = gameData.CurrentWorld.car.GetNextEnginePrice();

                upgradeButton.interactable = nextEnginePrice <= current;
                upgradePrice.text = nextEnginePrice.ToString();
                // Visibility is changed only when a cap exists, and the button hides once the
                // level reaches it.
                if(gameData.CurrentWorld.GetConfig().MaxEngine > 0) {
                    upgradeButton.gameObject.SetActive(gameData.CurrentWorld.GetConfig().MaxEngine > gameData.CurrentWorld.car.EngineLevel);
                }                
                // Called after interactable is set so the badge reflects the new price.
                UpdateAttentionBadge();
                break;
            case TypeOfUpgrade.Gearbox:
                var nextGearPrice = gameData.CurrentWorld.car.GetNextGearsPrice();

                upgradeButton.interactable = nextGearPrice <= current;
                currentStat.text = gameData.CurrentWorld.car.GearsLevel + "/" + worldConfig.MaxGears.ToString();
                upgradePrice.text = nextGearPrice.ToString();
                // Needs both the world cap and the global gear cap above the level; GearsLevel 4
                // with world MaxGears 6 and global 5 stays visible, and at level 5 it hides.
                bool visible = worldConfig.MaxGears > gameData.CurrentWorld.car.GearsLevel && gameData.CurrentWorld.car.GearsLevel < ConfigData.Current.Gears.MaxGears;
                upgradeButton.gameObject.SetActive(visible);
                UpdateAttentionBadge();
                break;
            // Aerodynamics and offline have no cap, so their button visibility is never changed
            // here.
            case TypeOfUpgrade.Aerodynamics:
                currentStat.text = "x" + gameData.CurrentWorld.car.AeroLevel;
                var nextPrice = gameData.CurrentWorld.car.GetNextAeroPrice();
                upgradeButton.interactable = nextPrice <= current;
                upgradePrice.text = nextPrice.ToString();
                UpdateAttentionBadge();
                break;
            case TypeOfUpgrade.Offline:
                currentStat.text = "x" + gameData.OfflineLevel;
                var nextOfflinePrice = gameData.GetNextOfflinePrice();

                upgradeButton.interactable = nextOfflinePrice <= current;
                upgradePrice.text = nextOfflinePrice.ToString();
                UpdateAttentionBadge();
                break;
            case TypeOfUpgrade.NitroPower:
                currentStat.text = "x" + gameData.CurrentWorld.car.NitroLevel;
                if(worldConfig.MaxNitro > 0) {
                    currentStat.text += "/" + worldConfig.MaxNitro;
                }
                var nextNitroPrice = gameData.CurrentWorld.car.GetNextNitroPrice();

                upgradeButton.interactable = nextNitroPrice <= current;
                upgradePrice.text = nextNitroPrice.ToString();
                if(gameData.CurrentWorld.GetConfig().MaxNitro > 0) {
                    upgradeButton.gameObject.SetActive(gameData.CurrentWorld.GetConfig().MaxNitro > gameData.CurrentWorld.car.NitroLevel);
                }
                UpdateAttentionBadge();
                break;
        }
    }

    public void ButtonUpgrade() {
        switch(upgradeType) {
            case TypeOfUpgrade.Engine:
                gameData.CurrentWorld.car.UpgradeEngine(false);                
                break;
            case TypeOfUpgrade.Gearbox:                
                gameData.CurrentWorld.car.UpgradeGears(false);
                break;
            case TypeOfUpgrade.Aerodynamics:
                gameData.CurrentWorld.car.UpgradeAero(false);
                break;
            case TypeOfUpgrade.Offline:
                gameData.UpgradeOfflineLevel(false);
                break;
            case TypeOfUpgrade.NitroPower:
                gameData.CurrentWorld.car.UpgradeNitroLevel(false);
                break;

        }
        // Once set, every row's badge turns off on its next refresh.
        gameData.FirstTimePurchased = true;
        gameData.Save();
        RefreshCurrentStat();
        GameController.Instance.carEffects.PlayUpgradeEffect();
    }


    public void OnEnable() {
    }
}
