/*
 * Streams an endless road and a cloud layer along +z around the player car using spawn pools.
 * InitWorld lays road tiles end to end from slightly behind the origin until distanceAhead is
 * covered. Each Update despawns tiles and clouds more than distancePast behind the car and spawns
 * new ones until the frontier is distanceAhead, or distanceAheadCloud for clouds, ahead. Both
 * updates wait until PlayerProxy reports a car. The linked lists hold spawned objects oldest
 * first, latestPoint and latestPointCloud mark where the next one goes, and ClearAndBuild returns
 * everything to the pools and starts over.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class WorldMaker : MonoBehaviour {
    [SerializeField]
    private List<GameObject> WorldBlocksPrefabs;

    [SerializeField]
    private GameObject WorldBlockPrefab;

    [SerializeField]
    private PathologicalGames.SpawnPool worldBlocksPool;

    [SerializeField]
    private Transform worldRoot;

    [SerializeField]
    private List<GameObject> CloudBlocksPrefabs;

    [SerializeField]
    private PathologicalGames.SpawnPool cloudBlocksPool;


    [SerializeField]
    private float distanceAhead = 1000f;

    [SerializeField]
    private float distanceAheadCloud = 600f;

    [SerializeField]
    private float cloudStartHeight = 300f;

    [SerializeField]
    private float distancePast = 200f;

    [SerializeField]
    private float startBackwardOffset = 20f;

    private List<WorldTileBlock> worldObjects;
    private LinkedList<WorldTileBlock> blockList;
    private LinkedList<Transform> cloudBlockList;

    private Vector3 latestPoint;
    private Vector3 latestPointCloud;
    private PlayerCar player;
    private Vector3 prevPos;
    /// <summary>
    /// Static, so shared by all instances; recomputed every cloud update.
    /// </summary>
    static bool fullDown = false;

    void Awake() {
        worldObjects = new List<WorldTileBlock>();
        blockList = new LinkedList<WorldTileBlock>();
        cloudBlockList = new LinkedList<Transform>();

        // Changes the prefab assets themselves, so every spawned cloud has shadows off.
        foreach(var prefab in CloudBlocksPrefabs) {
            var meshRenderer = prefab.GetComponent<MeshRenderer>();
            meshRenderer.receiveShadows = false;
            meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
    }


    // Use this for initialization
    void Start() {
        PlayerProxy.Instance.CurrentPlayer.Subscribe(a => {
            if (a != null) {
                InitCar(a);
            }
        }).AddTo(gameObject);
        InitWorld();
        InitCloud();
    }

    void InitCar(PlayerCar newCar) {
        player = newCar;
    }

    void Update() {
        UpdateWorld();
        UpdateCloud();
    }

    void InitWorld() {
        // Begins startBackwardOffset units behind the origin so road exists under and behind a car
        // starting there.
        Vector3 newPoint = Vector3.zero - startBackwardOffset * Vector3.forward;
        float currentDistance = 0f;

        while (currentDistance < distanceAhead) {

            Transform trans = worldBlocksPool.Spawn(WorldBlockPrefab);

            WorldTileBlock tileBlock = trans.GetComponent<WorldTileBlock>();
            trans.SetParent(worldRoot);
            // Offsetting by StartPoint puts the tile's start marker on newPoint; latestPoint
            // records the origin for the next tile placed by UpdateWorld.
            trans.position = newPoint - tileBlock.StartPoint.localPosition;
            latestPoint = newPoint + tileBlock.EndPoint.localPosition;
            newPoint.z = tileBlock.EndPoint.position.z;
            // Counts each tile's z length; tiles 250 long with distanceAhead 1000 give four tiles,
            // and a tile with zero length would never end the loop.
            currentDistance += Mathf.Abs(tileBlock.EndPoint.position.z - tileBlock.StartPoint.position.z);

            worldObjects.Add(tileBlock);
            blockList.AddLast(tileBlock);
        }
    }

    void UpdateWorld() {
        if (player == null) {
            return;
        }

        var first = blockList.First.Value;
        // A tile goes once its end lies more than distancePast behind the car; an end at 300 with
        // distancePast 200 is removed when the car passes z 500.
        while (first.transform.position.z + first.EndPoint.localPosition.z + distancePast < player.transform.position.z) {
            worldBlocksPool.Despawn(first.transform, worldBlocksPool.transform);
            blockList.RemoveFirst();
            first = blockList.First.Value;
        }

        // Tiles are appended at latestPoint, each advancing it by its EndPoint offset, until the
        // frontier is distanceAhead ahead of the car.
        while ((latestPoint.z - player.transform.position.z) < distanceAhead) {
            Transform trans = worldBlocksPool.Spawn(WorldBlockPrefab);
            trans.SetParent(worldRoot);
            trans.position = latestPoint;
            WorldTileBlock tileBlock = trans.GetComponent<WorldTileBlock>();
            latestPoint = latestPoint + tileBlock.EndPoint.localPosition;

            blockList.AddLast(tileBlock);
        }
    }

    void InitCloud() {
        Vector3 p1 = Vector3.zero + new Vector3(-40, cloudStartHeight, 100f);

        latestPointCloud = p1;
        // player is still null when Start runs before a car is there; UpdateCloud waits for it.
        if (player != null) {
            prevPos = player.transform.position;
        }
    }

    void UpdateCloud() {

        if (player == null) {
            return;
        }


        // fullDown holds only on frames where the car moved down while above cloudStartHeight; it
        // adds extra cloud rows below the car.
        if(player.transform.position.y < prevPos.y)
        {
            if(player.transform.localPosition.y > cloudStartHeight) {
                fullDown = true;
            } else {
                fullDown = false;
            }
        } else {
            fullDown = false;
        }
        prevPos = player.transform.position;



        // The count check covers the first frames before any cloud has been spawned.
        if (0 < cloudBlockList.Count)
        {
            var first = cloudBlockList.First.Value;
            while (first.transform.position.z + distancePast < player.transform.position.z)
            {
                cloudBlocksPool.Despawn(first, cloudBlocksPool.transform);
                cloudBlockList.RemoveFirst();
                first = cloudBlockList.First.Value;
            }
        }

        while ((latestPointCloud.z - player.transform.position.z) < distanceAheadCloud) {
            
            // The integer Random.Range excludes its upper bound, so any prefab in the list can be
            // picked.
            var newCloudObject = cloudBlocksPool.Spawn(CloudBlocksPrefabs[Random.Range(0, CloudBlocksPrefabs.Count)]);
            newCloudObject.SetParent(worldRoot);
            newCloudObject.position = latestPointCloud;
            var ypos = newCloudObject.position;
            // The main row sits at the car's height or at cloudStartHeight, whichever is higher.
            ypos.y = player.transform.localPosition.y > cloudStartHeight ? player.transform.localPosition.y : cloudStartHeight;
            newCloudObject.position = ypos;
            cloudBlockList.AddLast(newCloudObject);

            if (fullDown) {
                int add = 1;
                // Extra rows every 200 units below the car; with the car at 750 and
                // cloudStartHeight 300, rows go at 550 and 350, and the third check fails since
                // 450 is not above 600.
                while((player.transform.localPosition.y - cloudStartHeight) > (add * 200)) {
                    newCloudObject = cloudBlocksPool.Spawn(CloudBlocksPrefabs[Random.Range(0, CloudBlocksPrefabs.Count)]);
                    newCloudObject.SetParent(worldRoot);
                    newCloudObject.position = latestPointCloud;
                    ypos = newCloudObject.position;
                    ypos.y = player.transform.localPosition.y - add * 200;
                    newCloudObject.position = ypos;
                    cloudBlockList.AddLast(newCloudObject);
                    add++;
                }
            }

            // Cloud rows are spaced 200 units apart along z.
            latestPointCloud = latestPointCloud + new Vector3(0, 0, 200);
            
        }
    }

    /// <summary>
    /// Returns every tile and cloud to its pool, then rebuilds the road and resets the cloud
    /// frontier to z 100.
    /// </summary>
    public void ClearAndBuild() {
        foreach(var block in blockList) {
            worldBlocksPool.Despawn(block.transform, worldBlocksPool.transform);
        }
        blockList.Clear();
        foreach(var cloud in cloudBlockList) {
            cloudBlocksPool.Despawn(cloud.transform, cloudBlocksPool.transform);
        }
        cloudBlockList.Clear();
        InitWorld();
        InitCloud();
    }
}
