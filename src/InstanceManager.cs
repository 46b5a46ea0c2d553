// The scene's pool of shots, effects and items.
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

	/// <summary>
	/// Looks for the manager by its tag, creating a tagged object if none is found, and adds the
	/// component if that object lacks it. The result is cached until destroyed.
	/// </summary>
	public static InstanceManager GetEntity()
	{
		if (!entity)
		{
			GameObject managerObject = GameObject.FindWithTag("Instance Manager");
			if (!managerObject)
			{
				managerObject = new GameObject("Instance Manager");
				managerObject.tag = "Instance Manager";
			}
			entity = (InstanceManager)managerObject.GetComponent(typeof(InstanceManager));
			if (!entity) entity = (InstanceManager)managerObject.AddComponent(typeof(InstanceManager));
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
		// Destroyed copies are removed first, so the search for an inactive one only reads live
		// objects.
		pool.RemoveAll(o => !o);
		// A copy returns to the pool when it is deactivated (SetActiveRecursively(false)).
		GameObject copy = pool.Find(o => !o.active);
		if (!copy) pool.Add(copy = (GameObject)Instantiate(prefab, pos, rot));
		// The pose is set before activation, so the OnEnable of ShotBom and ShotDefault reads the
		// new forward direction for its velocity.
		copy.transform.position = pos;
		copy.transform.rotation = rot;
		// A reused copy is switched back on here, which runs its OnEnable again.
		if (!copy.active) copy.SetActiveRecursively(true);
		return copy;
	}
}
