/*
 * Pooled enemy projectile. Enabling it resets its lifetime and starts two coroutines: one leaves a
 * particle trail, the other places warning markers where its path meets z = 0. Life ends early
 * once it passes below z = 0. It deactivates itself rather than being destroyed, destroyBufferTime
 * after life ends or at once on hitting the Player, so it can be enabled again.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[AddComponentMenu("Game/Player Attack/Enemy Shot Default")]
[RequireComponent (typeof (Rigidbody))]
public class EnemyShotDefault : MonoBehaviour {
	
	public double damage = 3.0;
	public double livingTime = 3.0;
	public double velocityFactor = 0.5;
	public double randomPosFactor;
	public double destroyBufferTime = 1.0;
	
	public GlobalParticleSystem globalParticleSystem;
	public GlobalParticleSystem spawnEffect;
	public GlobalParticleSystem hitGlobalParticleSystem;
	
	double livingLeftTime;
	SphereCollider sphreCollider;
	
	void OnEnable () {
		Init ();
	}
	
	/// <summary>
	/// Stopping the coroutines here keeps a re-enabled shot from running two copies of each.
	/// </summary>
	void OnDisable () {
		StopAllCoroutines ();
	}
	
	void Init () {
		livingLeftTime = livingTime;
		
		sphreCollider = (SphereCollider) GetComponent (typeof (SphereCollider));
		
		StartCoroutine (ParticleEmit ());
		StartCoroutine (Warning ());
	}
	
	void Update () {
		livingLeftTime -= Time.deltaTime;
		// Past z = 0 the trail stops, but the object stays for the buffer time.
		if (transform.position.z < 0 && livingLeftTime > 0) livingLeftTime = 0;
		
		// With defaults 3 and 1, a shot that never crosses z = 0 deactivates about 4 seconds after
		// enabling.
		if (livingLeftTime < -destroyBufferTime) {
			gameObject.SetActiveRecursively (false);
		}
	}
	
	void OnTriggerEnter (Collider Trigger) {
		if (Trigger.tag == "Player") {
			// Receivers read the "damage" and "hit" keys, as EnemyShotSplit.ApplyDamage reads
			// "damage".
			Trigger.SendMessage ("ApplyDamage", new Hash { { "damage", damage }, { "hit", transform.position } });
			Vector3 visualDir = transform.position - Trigger.transform.position;
			visualDir.Normalize ();
			// The hit effect is turned to face from the player toward the shot.
			GlobalParticleManager.GetEntity ().Emit (hitGlobalParticleSystem.gameObject, -1, transform.position, Quaternion.LookRotation (visualDir) );
			gameObject.SetActiveRecursively (false);
		}
	}
	
	IEnumerator ParticleEmit () {
		if (spawnEffect) GlobalParticleManager.GetEntity ().Emit (spawnEffect.gameObject, -1, transform.position, transform.rotation);
		while (true) {
			// Trail particles spawn every 0.05 seconds while alive, jittered by randomPosFactor
			// and moving at velocityFactor times the shot's velocity.
			if ((livingLeftTime > 0) && (globalParticleSystem) ) {
				GlobalParticleManager.GetEntity ().AddParticle (
					globalParticleSystem.gameObject,
					transform.position + ( Random.insideUnitSphere * (float)randomPosFactor ),
					rigidbody.velocity*(float)velocityFactor
				);
			}
			yield return new WaitForSeconds (0.05f);
		}
	}
	
	IEnumerator Warning () {
		// A random 0.1 to 0.3 second delay staggers shots. The impact point is computed once from
		// the velocity at this moment: z = 30 and velocity z = -10 give dt = 3 and a point on the
		// z = 0 plane.
		yield return new WaitForSeconds (0.2f * Random.value + 0.1f);
		double dz = 0 - transform.position.z;
		double dt = dz / rigidbody.velocity.z;
		Vector3 impact = transform.position + (float)dt * rigidbody.velocity;
		float size = 1.0f;
		// Marker size scales with collider radius relative to 0.3.
		if (sphreCollider) size = sphreCollider.radius / 0.3f;
		bool firstWarning = true;
		while (true) {
			if (rigidbody.velocity.z < 0) {
				if (transform.position.z > 0) {
					// Mathf.Lerp clamps, so alpha is 1 at |z| ≤ 10, 0.3 at |z| ≥ 60, and 0.65 at
					// 35.
					float rate = Mathf.Lerp (1.0f, 0.3f, (Mathf.Abs (transform.position.z) - 10) / (60 - 10) );
					// The first marker uses its own prefab at double size and full opacity.
					if (firstWarning) {
						GlobalParticleManager.GetEntity ().AddParticle (
							(GameObject) Resources.Load ("Global Warning Plane First"),
							impact,
							Vector3.zero,
							new Color (1, 0, 0, 1), size * 2
						);
						firstWarning = false;
					} else {
						Color color = new Color (1, 0, 0, rate);
						GlobalParticleManager.GetEntity ().AddParticle (
							(GameObject) Resources.Load ("Global Warning Plane"),
							impact,
							Vector3.zero,
							color, size
						);
					}
				}
			}
			yield return new WaitForSeconds (0.5f);
		}		
	}
}
