/*
 * Lazily created holder whose UniRx ReactiveProperty carries the current player car, so
 * subscribers hear when it is set.
 */
using UniRx;

public class PlayerProxy {
    static PlayerProxy instance;
    public static PlayerProxy Instance => instance ??= new PlayerProxy();

    public ReactiveProperty<PlayerCar> CurrentPlayer = new ReactiveProperty<PlayerCar>();
}
