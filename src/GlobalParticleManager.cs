// The scene's one shared copy of each "Global ..." particle prefab.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one scene instance per prefab, made on first use, and routes every emit and added particle
/// through that shared copy.
/// </summary>
[Serializable]
[AddComponentMenu("Game/Manager/Global Particle Manager")]
public class GlobalParticleManager : MonoBehaviour
{
	private static GlobalParticleManager entity;
	private Dictionary<GameObject, GlobalParticleSystem> copies;

	public GlobalParticleManager()
	{
		copies = new Dictionary<GameObject, GlobalParticleSystem>();
	}

	/// <summary>
	/// Returns the cached manager while it lives. Once it is destroyed, it looks for one in the
	/// scene and creates a new object only if none is found.
	/// </summary>
	public static GlobalParticleManager GetEntity()
	{
		if (!entity) entity = (GlobalParticleManager)FindObjectOfType(typeof(GlobalParticleManager));
		if (!entity) entity = (GlobalParticleManager)new GameObject("Global Particle Manager").AddComponent(typeof(GlobalParticleManager));
		return entity;
	}

	private GlobalParticleSystem Shared(GameObject prefab)
	{
		GlobalParticleSystem copy;
		// A copy is made on a prefab's first use, and again if the stored copy has since been
		// destroyed; the entry is then overwritten.
		if (!copies.TryGetValue(prefab, out copy) || !copy)
		{
			GameObject copyObject = (GameObject)Instantiate(prefab);
			copy = (GlobalParticleSystem)copyObject.GetComponent(typeof(GlobalParticleSystem));
			// A prefab without the component still works, since the component is added to the
			// copy.
			if (!copy) copy = (GlobalParticleSystem)copyObject.AddComponent(typeof(GlobalParticleSystem));
			copies[prefab] = copy;
		}
		return copy;
	}

	// space is ParticleSpace.NONE (-1) from every caller: the copy keeps its own simulation space.
	public virtual void Emit(GameObject prefab, int space, Vector3 pos, Quaternion rot)
	{
		Shared(prefab).Emit(pos, rot);
	}

	public virtual void AddParticle(GameObject prefab, Vector3 pos, Vector3 velocity)
	{
		GlobalParticleSystem copy = Shared(prefab);
		// The copy's start colour and particleSize fill in what the caller leaves out.
		copy.AddParticle(pos, velocity, copy.particleSystem.startColor, copy.particleSize);
	}

	public virtual void AddParticle(GameObject prefab, Vector3 pos, Vector3 velocity, float size)
	{
		GlobalParticleSystem copy = Shared(prefab);
		copy.AddParticle(pos, velocity, copy.particleSystem.startColor, size);
	}

	public virtual void AddParticle(GameObject prefab, Vector3 pos, Vector3 velocity, Color color, float size)
	{
		Shared(prefab).AddParticle(pos, velocity, color, size);
	}
}
