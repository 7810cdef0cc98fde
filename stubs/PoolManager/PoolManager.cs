// Stand-in for PoolManager (PathologicalGames, not the real library): a pool of reusable prefab copies.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
    public class SpawnPool : MonoBehaviour {
        Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();
        List<Transform> despawned = new List<Transform>();

        /// <summary>
        /// Instances get no OnSpawned or OnDespawned message here, unlike PoolManager, which sends
        /// both.
        /// </summary>
        public Transform Spawn(GameObject prefab) {
            var t = despawned.Find(d => prefabOf[d] == prefab);
            if(t == null) {
                t = Instantiate(prefab).transform;
                prefabOf[t] = prefab;
            }
            despawned.Remove(t);
            t.gameObject.SetActive(true);
            return t;
        }

        public void Despawn(Transform instance, Transform parent) {
            instance.gameObject.SetActive(false);
            instance.SetParent(parent);
            despawned.Add(instance);
        }
    }
}
