/*
 * Publishes itself as Instance on Awake and shows the start screen through its UIManager name and
 * category.
 */
using UnityEngine;
using DoozyUI;

public class GameUI : MonoBehaviour {
    public static GameUI Instance { get; private set; }

    void Awake() {
        Instance = this;
    }

    public void ShowStartScreen() {
        UIManager.ShowUiElement("StartScreen", "MainScreen");
    }
}
