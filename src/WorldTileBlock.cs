// The game's road tile.
using UnityEngine;

public class WorldTileBlock : MonoBehaviour {
    public Transform StartPoint;
    public Transform EndPoint;
}
