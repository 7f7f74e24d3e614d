// Stand-in for Path-o-logical Games' PoolManager: named pools that spawn and despawn instances of prefabs, with only what the game calls.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager {
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict : Dictionary<string, SpawnPool> {
	// The pool lives on a new object named after it, "<name>Pool".
	public SpawnPool Create(string poolName) {
		SpawnPool pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
		pool.poolName = poolName;
		this[poolName] = pool;
		return pool;
	}
}

public class PrefabPool {
	public Transform prefab;
	public int preloadAmount = 1, limitAmount = 100;
	/// <summary>
	/// cullDespawned is stored but never read here, so spare despawned instances are never
	/// destroyed, whereas PoolManager culls them over time when it is set.
	/// </summary>
	public bool cullDespawned, limitInstances;
	internal List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();
	public PrefabPool(Transform prefab) { this.prefab = prefab; }
}

public class SpawnPool : MonoBehaviour {
	public string poolName = "";
	List<PrefabPool> prefabPools = new List<PrefabPool>();

	public void CreatePrefabPool(PrefabPool pool) {
		prefabPools.Add(pool);
		for (int i = 0; i < pool.preloadAmount; i++) pool.despawned.Add(Make(pool));
	}
	Transform Make(PrefabPool pool) {
		Transform t = (Transform)Instantiate(pool.prefab);
		t.name = pool.prefab.name + (pool.spawned.Count + pool.despawned.Count + 1).ToString("000");
		t.parent = transform;
		t.gameObject.SetActive(false);
		return t;
	}

	// A despawned instance comes back first; null when the pool is at its limit.
	public Transform Spawn(Transform prefab) {
		PrefabPool pool = prefabPools.Find(p => p.prefab == prefab);
		if (pool == null) CreatePrefabPool(pool = new PrefabPool(prefab) { preloadAmount = 0 });
		pool.despawned.RemoveAll(t => !t);
		Transform inst;
		if (pool.despawned.Count > 0) {
			inst = pool.despawned[0];
			pool.despawned.RemoveAt(0);
		} else {
			if (pool.limitInstances && pool.spawned.Count >= pool.limitAmount) return null;
			inst = Make(pool);
		}
		pool.spawned.Add(inst);
		inst.position = Vector3.zero;
		inst.rotation = Quaternion.identity;
		inst.gameObject.SetActive(true);
		return inst;
	}

	public void Despawn(Transform instance) {
		foreach (PrefabPool pool in prefabPools)
			if (pool.spawned.Remove(instance)) {
				pool.despawned.Add(instance);
				instance.gameObject.SetActive(false);
			}
	}
	public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnLater(instance, seconds)); }
	IEnumerator DespawnLater(Transform instance, float seconds) {
		yield return new WaitForSeconds(seconds);
		Despawn(instance);
	}

	void OnDestroy() {
		SpawnPool p;
		if (PoolManager.Pools.TryGetValue(poolName, out p) && p == this) PoolManager.Pools.Remove(poolName);
	}
}
