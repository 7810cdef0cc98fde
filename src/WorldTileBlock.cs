/*
 * Marks a world tile's start and end as transforms; the console scene puts the end 300 along z
 * from the start.
 */
using UnityEngine;

public class WorldTileBlock : MonoBehaviour {
    public Transform StartPoint;
    public Transform EndPoint;
}
