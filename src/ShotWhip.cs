/*
 * Fires a whip shot straight ahead at initialSpeed and then bends it once toward a target. Start
 * emits the spawn effect, plays audio and schedules destruction after livingTime. After
 * straightTime it applies one impulse toward the target, or toward the world point (0, 0, 100)
 * when no active target is set. Hitting an Enemy or Level trigger sends ApplyDamage scaled by
 * damageRate, emits the hit effect, stops the shot and destroys it after destroyBufferTime.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Game/Player Attack/Shot Whip")]
public class ShotWhip : MonoBehaviour
{
	public double initialSpeed = 100.0f;
	public double damage = 5.0f;
	public double livingTime = 5.0f;
	public double straightTime = 0.5f;
	public double homingForce = 2.0f;
	public double destroyBufferTime = 1.0f;
	public GlobalParticleSystem spawnEffect = null;
	public GlobalParticleSystem hitEffect = null;
	public float damageRate = 1.0f;

	private Transform target = null;

	public virtual IEnumerator Start() {
		Vector3 initialVelocity = (float)initialSpeed * transform.TransformDirection(Vector3.forward);
		this.rigidbody.velocity = initialVelocity;

		// emit spawn effect
		GlobalParticleManager.GetEntity().Emit(spawnEffect.gameObject, -1, this.transform.position,
				Quaternion.LookRotation(initialVelocity));

		if ((AudioSource)this.gameObject.GetComponent(typeof(AudioSource)) != null) ((AudioSource)this.gameObject.GetComponent(typeof(AudioSource))).Play();

		Vector3 tempTarget = new Vector3(0, 0, 100);
		if (target && target.gameObject.active) tempTarget = target.position;

		Destroy(this.gameObject, (float)livingTime);

		yield return new WaitForSeconds((float)straightTime);

		// The target is read again after the straight phase, so SetTarget calls made during it
		// still take effect.
		if (target && target.gameObject.active) tempTarget = target.position;

		Vector3 diff = tempTarget - this.transform.position;
		diff.Normalize();
		// Impulse mode changes momentum once: homingForce 2 adds 2 units toward the target,
		// divided by the rigidbody's mass as a velocity change.
		this.rigidbody.AddForce(diff * (float)homingForce, ForceMode.Impulse);
	}
	
	public virtual void SetDamageRate(double rate) {
		this.damageRate = (float) rate;
	}

	public virtual void OnTriggerEnter(Collider Trigger) {
		if ((Trigger.tag == "Enemy" || Trigger.tag == "Level") && Trigger.enabled) {
			Trigger.SendMessage("ApplyDamage", new Hash { {"damage", damage * this.damageRate} }, SendMessageOptions.DontRequireReceiver);

			// emit hit effect
			Vector3 diff = this.transform.position - Trigger.transform.position;
			diff.Normalize();
			GlobalParticleManager.GetEntity().Emit(hitEffect.gameObject, -1, Trigger.ClosestPointOnBounds(this.transform.position), Quaternion.LookRotation(diff));

			// Turning off the collider and making the body kinematic stop further hits and
			// movement during the buffer time.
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
