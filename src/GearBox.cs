/*
 * Component carrying the gearbox's Normal or Destroy state as a plain public field.
 */
using UnityEngine;

public class GearBox : MonoBehaviour {
    public enum State { Normal, Destroy }

    public State CurrentState;
}
