/*
 * Launches a sword on each enable by turning initialVelocity into the object's local frame and
 * plays its audio. While it overlaps enabled Enemy triggers, it sends ApplyDamage each physics
 * step at damageOverTime × fixedDeltaTime × damageRate. It does not limit its own lifetime.
 */
using UnityEngine;
using Boo.Lang;

[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Game/Player Attack/Shot Sword")]
[RequireComponent(typeof(AudioSource))]
public class ShotSword : MonoBehaviour
{
	public Vector3 initialVelocity = Vector3.zero;
	public double damageOverTime = 10.0f;
	public float damageRate = 1.0f;

	public virtual void OnEnable() {
		// Because the velocity is local, the same setting fires along whichever way the sword
		// faces.
		this.rigidbody.velocity = transform.TransformDirection(initialVelocity);

		if ((AudioSource)this.gameObject.GetComponent(typeof(AudioSource)) != null) ((AudioSource)this.gameObject.GetComponent(typeof(AudioSource))).Play();
	}

	public virtual void Update() {
	}
	
	public virtual void SetDamageRate(double rate) {
		this.damageRate = (float) rate;
	}

	public virtual void OnTriggerStay(Collider Trigger) {
		if (Trigger.tag == "Enemy" && Trigger.enabled) {
			double perFrame = this.damageOverTime * Time.fixedDeltaTime;
			Trigger.SendMessage("ApplyDamage", new Hash { {"damage", perFrame * this.damageRate} }, SendMessageOptions.DontRequireReceiver);
		}
	}
}
