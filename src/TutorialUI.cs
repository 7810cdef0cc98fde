/*
 * OK button of the tutorial: records that the tutorial is no longer needed, hides it and switches
 * the game to Playing.
 */
using UnityEngine;
using DoozyUI;

public class TutorialUI : MonoBehaviour {

    public GameController gameController;

    public void OnOkButtonClicked () {
        GameData.Instance.UpdateTutorialIsNeeded(false);
        UIManager.HideUiElement("Tutorial", "MainScreen");
        gameController.SetState(GameController.State.Playing);
    }
}
