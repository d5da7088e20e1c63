using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps despawned objects for reuse, by the prefab they came from. Pooled objects survive scene
/// loads.
/// </summary>
public static class SimplePool
{
	// Inactive objects ready for reuse, by prefab.
	static Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
	// The prefab each spawned object came from.
	static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	/// <summary>
	/// Reuses an inactive object of the same prefab, passing over destroyed ones, or makes a new one.
	/// </summary>
	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		Stack<GameObject> pool;
		if (pools.TryGetValue(prefab, out pool))
		{
			while (pool.Count > 0)
			{
				GameObject obj = pool.Pop();
				if (obj == null)
				{
					continue;
				}
				obj.transform.position = position;
				obj.transform.rotation = rotation;
				// Activating runs OnEnable again, which resets the reused object.
				obj.SetActive(true);
				return obj;
			}
		}
		GameObject clone = Object.Instantiate(prefab, position, rotation);
		Object.DontDestroyOnLoad(clone);
		prefabOf[clone] = prefab;
		return clone;
	}

	/// <summary>
	/// Deactivates a pooled object and keeps it; an object that did not come from the pool is
	/// destroyed.
	/// </summary>
	public static void Despawn(GameObject obj)
	{
		GameObject prefab;
		if (!prefabOf.TryGetValue(obj, out prefab))
		{
			Object.Destroy(obj);
			return;
		}
		if (!obj.activeSelf)
		{
			return;
		}
		obj.SetActive(false);
		if (!pools.ContainsKey(prefab))
		{
			pools[prefab] = new Stack<GameObject>();
		}
		pools[prefab].Push(obj);
	}
}
