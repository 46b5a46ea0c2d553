// The scene's pool of shots, effects and items, rebuilt from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Manager/Instance Manager")]
public class InstanceManager : MonoBehaviour
{
	private static InstanceManager entity;
	private Dictionary<GameObject, List<GameObject>> pools;

	public InstanceManager()
	{
		pools = new Dictionary<GameObject, List<GameObject>>();
	}

	public static InstanceManager GetEntity()
	{
		if (!entity)
		{
			GameObject obj = GameObject.FindWithTag("Instance Manager");
			if (!obj)
			{
				obj = new GameObject("Instance Manager");
				obj.tag = "Instance Manager";
			}
			entity = (InstanceManager)obj.GetComponent(typeof(InstanceManager));
			if (!entity) entity = (InstanceManager)obj.AddComponent(typeof(InstanceManager));
		}
		return entity;
	}

	public virtual GameObject Inst(GameObject prefab)
	{
		return Inst(prefab, prefab.transform.position, prefab.transform.rotation);
	}

	public virtual GameObject Inst(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool)) pools[prefab] = pool = new List<GameObject>();
		pool.RemoveAll(o => !o);
		// A copy returns to the pool when it is deactivated (SetActiveRecursively(false)).
		GameObject obj = pool.Find(o => !o.active);
		if (!obj) pool.Add(obj = (GameObject)Instantiate(prefab, pos, rot));
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		if (!obj.active) obj.SetActiveRecursively(true);
		return obj;
	}
}
