/*
 * Pooled shot with hit points. Enabling it resets hp, velocity and lifetime, then starts a
 * particle trail a frame later. When lifetime runs out, it spawns splitNumber splitShot copies
 * carrying its velocity plus a random offset, then deactivates. ApplyDamage lowers hp; at zero or
 * below it plays the destroy effect and deactivates without splitting.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Enemy Attack/Enemy Shot Split")]
[RequireComponent (typeof (Rigidbody))]
public class EnemyShotSplit : MonoBehaviour {
	public double maxHP = 5.0;
	public double hp = 5.0;
	public double livingTime = 10.0;
	public Vector3 initialVelocity;
	public int splitNumber = 1;
	public Vector3 splitRandRange;
	
	public Rigidbody splitShot;
	
	public GlobalParticleSystem globalParticleSystem;
	public GlobalParticleSystem destroyParticleSystem;
	
	public double livingLeftTime;
	
	void OnEnable () {
		StartCoroutine (Init ());
	}
	
	void OnDisable () {
		StopAllCoroutines ();
	}
	
	IEnumerator Init () {
		hp = maxHP;
		
		rigidbody.velocity = initialVelocity;
		livingLeftTime = livingTime;
		
		yield return null;
		
		StartCoroutine (ParticleEmit ());
	}
	
	void Update () {
		livingLeftTime -= Time.deltaTime;
		
		if (livingLeftTime < 0) {
			for (int i = 0; i < splitNumber; i++) {
				Vector3 velocity = rigidbody.velocity;
				// Each axis shifts by up to half its range either way: splitRandRange.x = 4 adds
				// between -2 and +2.
				velocity += new Vector3 (
					splitRandRange.x * (Random.value - 0.5f),
					splitRandRange.y * (Random.value - 0.5f),
					splitRandRange.z * (Random.value - 0.5f)
				);
				GameObject child = InstanceManager.GetEntity ().Inst (splitShot.gameObject, transform.position, Quaternion.identity);
				child.rigidbody.velocity = velocity;
			}
			
			gameObject.SetActiveRecursively (false);
		}
	}
	
	void ApplyDamage (Hashtable info) {
		double damage = System.Convert.ToDouble (info["damage"]);
		hp -= damage;
		if (hp <= 0) {
			GlobalParticleManager.GetEntity ().Emit (
				destroyParticleSystem.gameObject,
				-1,
				transform.position,
				Quaternion.identity
			);
			
			gameObject.SetActiveRecursively (false);
		}
	}
	
	IEnumerator ParticleEmit () {
		while (true) {
			if (livingLeftTime > 0) {
				// Emitted every 0.05 seconds while alive.
				GlobalParticleManager.GetEntity ().Emit (globalParticleSystem.gameObject, -1, transform.position, Quaternion.identity);
			}
			yield return new WaitForSeconds (0.05f);
		}
	}
	
	/// <summary>
	/// The editor line shows one second of travel at initialVelocity.
	/// </summary>
	void OnDrawGizmos () {
		Gizmos.color = new Color (0.8f, 0.2f, 0.2f, 0.5f);
		Vector3 start = transform.position;
		Vector3 end = start + initialVelocity;
		Gizmos.DrawLine (start, end);
	}
}
