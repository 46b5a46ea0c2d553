// The component on the "Global ..." particle prefabs.
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(ParticleSystem))]
[AddComponentMenu("Game/Effect/Global Particle System")]
public class GlobalParticleSystem : MonoBehaviour
{
	public int emitNumber;
	public float particleSize;

	public GlobalParticleSystem()
	{
		emitNumber = 10;
		particleSize = 1.0f;
	}

	/// <summary>
	/// Moves the whole system to the point before emitting its burst of emitNumber particles, so
	/// the burst appears there.
	/// </summary>
	public virtual void Emit(Vector3 pos, Quaternion rot)
	{
		transform.position = pos;
		transform.rotation = rot;
		particleSystem.Emit(emitNumber);
	}

	public virtual void AddParticle(Vector3 pos, Vector3 velocity, Color color, float size)
	{
		// Emits one particle at pos without moving the system, living startLifetime seconds.
		particleSystem.Emit(pos, velocity, size, particleSystem.startLifetime, color);
	}
}
