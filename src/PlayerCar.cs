/*
 * Car component that registers itself as the current player in the shared PlayerProxy when it
 * wakes, and carries its driving state and gearbox reference.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour {
    public enum State { Driving, WaitForStop }

    public State CurrentState;
    public GearBox gearBox;

    void Awake() {
        PlayerProxy.Instance.CurrentPlayer.Value = this;
    }
}
