/*
 * Shows an aircraft that flies alongside the player's car while the car is high in the air. Start
 * subscribes to the current player and then to each change of that player's state. When the car
 * enters WaitForStop, a random roll either arms the plane or disables it. LateUpdate then moves
 * through the State values: PreArmed waits for the car to rise above minimalHeight, and
 * Intercepting tracks the car at pointOffset until it drops below that height. Flyaway then tweens
 * the plane away before disabling it.
 */
using UnityEngine;
using DoozyUI;
using UniRx;
using DG.Tweening;

public class AirplaneManager : MonoBehaviour
{
    /// <summary>
    /// Height in world units that the car's y position must cross to start interception and to end
    /// it.
    /// </summary>
    [SerializeField]
    private float minimalHeight = 100;
    [SerializeField]
    private GameObject airPlaneObject;
    [SerializeField]
    private Vector3 pointOffset = new Vector3(-30.0f, -10.0f, 20.0f);
    [SerializeField]
    private float lerpSpeedTrack = 10.0f;

    private PlayerCar currentPlayer;
    private   Vector3 iVelocity;

    public enum State
    {
        Undefined,
        Disabled,
        PreArmed,
        Intercepting,
        Flyaway
    }
    private State currentState = State.Undefined;

    void Start()
    {
        airPlaneObject.SetActive(false);
        PlayerProxy.Instance.CurrentPlayer.Subscribe((a) =>
        {
            currentPlayer = a;
            if (currentPlayer != null)
            {
                // AddTo ties this state subscription to the car's GameObject, so it ends when that
                // object is destroyed, and each new player gets its own subscription.
                currentPlayer.ObserveEveryValueChanged(s=> s.CurrentState).Subscribe(PlayerChangeState).AddTo(currentPlayer.gameObject);
            }
        });
    }

    void PlayerChangeState(PlayerCar.State newState)
    {
        switch (newState)
        {
            case PlayerCar.State.WaitForStop:
            // JetOnSky acts as a percentage: with 30, a roll in [0,100] arms the plane about 30%
            // of the time.
            bool show = Random.Range(0.0f, 100.0f) <= GameSettings.Instance.JetOnSky;

            if(show)
                SetState(State.PreArmed);
            else
                SetState(State.Disabled);
            break;
        }
    }

    void SetState(State newState)
    {
        // Re-entering the current state does nothing, and states without a case, such as PreArmed,
        // only update currentState.
        if (currentState == newState)
            return;

        switch(newState)
        {
            case State.Intercepting:
                {
                    airPlaneObject.SetActive(true);
                }
                break;
            case State.Flyaway:
                {
                    Vector3 pos = airPlaneObject.transform.position;
                    // Moves the plane 100 units along z over 3 seconds, and the plane switches to
                    // Disabled and hides only when the tween finishes.
                    airPlaneObject.transform.DOMoveZ(pos.z + 100, 3)
                        .OnComplete(() => SetState(State.Disabled));
                }
                break;
            case State.Disabled:
                {
                    airPlaneObject.SetActive(false);
                }

                break;
        }

        currentState = newState;
    }

    void LateUpdate()
    {
        switch (currentState)
        {
            case State.PreArmed:
                if(currentPlayer.transform.position.y > minimalHeight)
                {
                    SetState(State.Intercepting);
                }
            break;

            case State.Intercepting:
                DoIntercepting();


                if (currentPlayer.transform.position.y < minimalHeight)
                {
                    SetState(State.Flyaway);
                }
            break;
        }
    }

    void DoIntercepting()
    {
        Vector3 target = currentPlayer.transform.position + pointOffset;
        var dist = (airPlaneObject.transform.position - target).magnitude;

        if (dist > 1.5f)
        {
            // Using t = lerpSpeedTrack * smoothDeltaTime closes a fraction of the gap each frame,
            // so the plane eases in rather than jumping: at 10 and about 0.016 s, that is 16% per
            // frame.
            airPlaneObject.transform.position = Vector3.Lerp(airPlaneObject.transform.position, target, lerpSpeedTrack * Time.smoothDeltaTime);
        }
        else
        {
            // Within 1.5 units, a t of 1 places the plane exactly on the target, so it stays
            // locked to the car.
            airPlaneObject.transform.position = Vector3.Lerp(airPlaneObject.transform.position,
                target,
                1.0f);
        }
    }
}
