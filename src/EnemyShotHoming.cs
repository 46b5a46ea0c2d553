/*
 * Homing projectile that is destroyed rather than pooled. At start it finds the Player, sets
 * initialVelocity if non-zero, sets a boost-based sideways homing factor, emits its spawn effect
 * and sound, and starts a warning coroutine. Every processInterval, FixedUpdate pushes the
 * rigidbody toward the target. Once livingTime runs out or the collider is disabled, it fades
 * _TintColor to zero with iTween and destroys itself after destroyBufferTime.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[AddComponentMenu("Game/Player Attack/Enemy Shot Homing")]
[RequireComponent (typeof (Rigidbody))]
public class EnemyShotHoming : MonoBehaviour {
	
	public Vector3 initialVelocity;
	public double damage = 5.0;
	public double livingTime = 5.0;
	public double homingForce = 2.0;
	public double destroyBufferTime = 2.0;
	
	public GlobalParticleSystem spawnEffect;
	public GlobalParticleSystem hitEffect;
	
	public double processInterval = 0.05;
	public double elapsedTime;
	
	private double boostHomingRate = 1.0;
	
	Transform target;
	Collider clder;
	SphereCollider sphreCollider;

	void Start () {
		target = GameObject.FindWithTag ("Player").transform;
		
		clder = (Collider) GetComponent (typeof (Collider));
		sphreCollider = (SphereCollider) GetComponent (typeof (SphereCollider) );
		
		if (initialVelocity != Vector3.zero) rigidbody.velocity = initialVelocity;
		
		// Boost 0 gives about 0.867 and boost 1 about 0.933; at 2 or more the factor stays 1.0.
		// Only x and y are scaled later, so z is unaffected.
		if (GameManager.Instance.boost < 2) boostHomingRate = 0.8f + 0.2f * (GameManager.Instance.boost + 1) / 3.0f;
		
		if (spawnEffect) GlobalParticleManager.GetEntity ().Emit (spawnEffect.gameObject, -1, transform.position, Quaternion.LookRotation ( initialVelocity ));
		
		if ((AudioSource) gameObject.GetComponent (typeof (AudioSource)) ) ( (AudioSource) gameObject.GetComponent ( typeof (AudioSource)) ).Play ();
		
		StartCoroutine (Warning ());
	}
	
	void FixedUpdate () {
		// The public livingTime itself is consumed, not a copy.
		livingTime -= Time.fixedDeltaTime;
		elapsedTime += Time.fixedDeltaTime;
		
		if (elapsedTime > processInterval) {
			if ( (livingTime > 0) && clder.enabled) {
				// A lost or inactive target is cleared, which zeroes livingTime below.
				if ( target && target.gameObject.active ) {
					Vector3 homingForceVector = target.position - transform.position;
					homingForceVector.Normalize ();
					// Force grows with time since the last push: homingForce 2 with 0.06 seconds
					// gives magnitude 12.
					homingForceVector *= (float) (homingForce * elapsedTime) * 100.0f;

					homingForceVector.x = (float) (homingForceVector.x * boostHomingRate);
					homingForceVector.y = (float) (homingForceVector.y * boostHomingRate);
					
					rigidbody.AddForce ( homingForceVector );
				} else {
					target = null;
				}
			} else {
				iTween.ColorTo (gameObject, 
								new Hash { { "namedcolorvalue", "_TintColor" }, 
											{ "a", 0.0f },
											{ "time", destroyBufferTime }
				});
				
				Destroy (gameObject, (float) destroyBufferTime);
			}
			
			// Passing below z = 0 ends life at this check.
			if (transform.position.z < 0)
				livingTime = 0;
			elapsedTime = 0;
		}
		
		if (target == null)
			livingTime = 0;
	}
	
	/// <summary>
	/// Private, so reachable only through Unity messaging such as SendMessage.
	/// </summary>
	void SetTarget (Transform tgt) {
		target = tgt;
	}
	
	void OnTriggerEnter (Collider Trigger) {
		if (Trigger.tag == "Player") {
			Trigger.SendMessage ("ApplyDamage", new Hash { { "damage", damage }, { "hit", transform.position } });
			
			Vector3 visualDir = transform.position - Trigger.transform.position;
			visualDir.Normalize ();
			GlobalParticleManager.GetEntity ().Emit (
				hitEffect.gameObject,
				-1,
				transform.position,
				Quaternion.LookRotation ( visualDir )
			);
			
			// A disabled collider prevents a second hit and sends FixedUpdate into the fade
			// branch, kinematic stops the physics, and a null target zeroes life.
			collider.enabled = false;
			rigidbody.isKinematic = true;
			target = null;
			Destroy (gameObject, (float) destroyBufferTime);
		}
	}
	
	IEnumerator Warning () {
		while (true) {
			// Recomputed every 0.1 seconds from the current velocity, so markers follow the homing
			// course; dt > 0 keeps only crossings ahead in time.
			if (rigidbody.velocity.z < 0) {
				double dz = 0 - transform.position.z;
				double dt = dz / rigidbody.velocity.z;
				if (dt > 0) {
					Vector3 impact = transform.position + (float)dt * rigidbody.velocity;
					float size = 1.0f;
					if (sphreCollider) size = sphreCollider.radius / 0.3f;
					float rate = Mathf.Lerp (1.0f, 0.3f, (Mathf.Abs (transform.position.z) - 10) / (60 - 10) );
					Color color = new Color (1, 0, 0, rate);
					GlobalParticleManager.GetEntity ().AddParticle (
						(GameObject) Resources.Load ("Global Warning Plane"),
						impact,
						Vector3.zero,
						color, size
					);
				}
			}
			yield return new WaitForSeconds (0.1f);
		}		
	}
}
