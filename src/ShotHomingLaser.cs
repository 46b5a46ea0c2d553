/*
 * Drives a physics projectile that steers toward a target given by SetTarget and damages what it
 * hits. Start sets the initial velocity, emits the spawn effect and plays audio. FixedUpdate runs
 * its logic only once more than processInterval seconds have built up. On a pass it schedules
 * destruction when time has run out or the collider is off, pushes toward an active target, or
 * re-aims at the nearest enemy within 3 units when the target went inactive. Hitting an Enemy or
 * Level trigger sends ApplyDamage scaled by damageRate, stops the laser and destroys it after
 * destroyBufferTime.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Game/Player Attack/Shot Homing Laser")]
[RequireComponent(typeof(AudioSource))]
public class ShotHomingLaser : MonoBehaviour
{
	public Vector3 initialVelocity = Vector3.zero;
	public double damage = 5.0f;
	public double livingTime = 5.0f;
	public double homingForce = 2.0f;
	public double destroyBufferTime = 2.0f;
	public GlobalParticleSystem spawnEffect = null;
	public GlobalParticleSystem hitEffect = null;
	public double processInterval = 0.05f;
	public double elapsedTime;
	public float damageRate = 1.0f;

	private Transform target = null;
	private Collider clder;

	public virtual void Start() {
		clder = (Collider)GetComponent(typeof(Collider));
		this.rigidbody.velocity = initialVelocity;

		// emit spawn effect
		if (spawnEffect) GlobalParticleManager.GetEntity().Emit(spawnEffect.gameObject, -1, this.transform.position, Quaternion.LookRotation(initialVelocity));

		if ((AudioSource)this.gameObject.GetComponent(typeof(AudioSource)) != null) ((AudioSource)this.gameObject.GetComponent(typeof(AudioSource))).Play();
	}

	public virtual void FixedUpdate() {
		livingTime -= Time.fixedDeltaTime;
		elapsedTime += Time.fixedDeltaTime;

		if (elapsedTime > processInterval) {
			if (livingTime <= 0 || clder.enabled == false) {
				Destroy(this.gameObject, (float)destroyBufferTime);
			}
			else if (target && target.gameObject.active) {
				Vector3 diff = target.position - this.transform.position;
				diff.Normalize();
				// The force grows with the time since the last pass: homingForce 2 and 0.06
				// seconds give 2 × 0.06 × 100 = 12.
				this.rigidbody.AddForce(diff * (float)homingForce * (float)elapsedTime * (float)100);
			}
			else if (target && !target.gameObject.active) {
				GameObject[] targetObjects = GameObject.FindGameObjectsWithTag("Enemy");
			
				if (targetObjects.Length > 0) {
					Hashtable 			dist = new Hashtable();
					UnityScript.Lang.Array distList = new UnityScript.Lang.Array();

					foreach (GameObject enemy in targetObjects) {
						Vector3 diff = enemy.transform.position - this.transform.position;
						float mag = diff.magnitude;
						// Only enemies within 3 units qualify, and equal distances keep the first
						// enemy because distance is the table key.
						if (mag < 3.0f && dist.ContainsKey(mag) == false) {
							distList.Add(mag);
							dist.Add(mag, enemy.transform);
						}
					}

					if (distList.length > 0) {
						distList.Sort();
						target = dist[distList[0]] as Transform;
					}
				}
				// If no nearby enemy replaced the inactive target, the target is dropped here.
				if (!target.gameObject.active) target = null;
			}

			elapsedTime = 0;
		}

		// With no target the lifetime is zeroed, so the next processing pass schedules
		// destruction; SetTarget must be called before that pass.
		if (target == null) livingTime = 0.0f;
	}

	public virtual void SetDamageRate(double rate) {
		this.damageRate = (float) rate;
	}

	public virtual void OnTriggerEnter(Collider Trigger) {
		if ((Trigger.tag == "Enemy" || Trigger.tag == "Level") && Trigger.enabled) {
			Trigger.SendMessage("ApplyDamage", new Hash { {"damage", damage * this.damageRate} }, SendMessageOptions.DontRequireReceiver);

			// emit hit effect
			if (hitEffect) {
				Vector3 diff = this.transform.position - Trigger.transform.position;
				diff.Normalize();
				GlobalParticleManager.GetEntity().Emit(hitEffect.gameObject, -1, Trigger.ClosestPointOnBounds(this.transform.position), Quaternion.LookRotation(diff));
			}

			// Disabling the collider stops further hits, and FixedUpdate also treats it as the
			// signal to destroy.
			this.collider.enabled = false;
			this.rigidbody.isKinematic = true;
			target = null;
			Destroy(this.gameObject, (float)destroyBufferTime);
		}
	}
	
	public virtual void SetTarget(Transform tgt) {
		target = tgt;
	}
}
