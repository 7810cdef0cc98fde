/*
 * Publishes itself as Instance on Awake and starts analytics. On Start it shows the tutorial
 * element while saved data still asks for it. It tracks menu or playing state, and every switch to
 * Playing reports a race start, even a repeated one.
 */
using UnityEngine;
using DoozyUI;

public class GameController : MonoBehaviour {
    public enum State { Menu, Playing }

    public static GameController Instance { get; private set; }
    public PlayerCar player;
    public CarEffects carEffects;
    public State CurrentState { get; private set; }

    void Awake() {
        Instance = this;
        Analytic.Init();
    }

    void Start() {
        if (GameData.Instance.TutorialIsNeeded) {
            UIManager.ShowUiElement("Tutorial", "MainScreen");
        }
    }

    public void SetState(State state) {
        CurrentState = state;
        if (state == State.Playing) {
            Analytic.StartRace();
        }
    }
}
