/*
 * Grows a shockwave from nothing to maxSpread over livingTime while shifting its material color
 * toward colorto, then destroys it. While it overlaps enabled Enemy triggers, it damages them each
 * physics step.
 */
using UnityEngine;
using Boo.Lang;

[AddComponentMenu("Game/Player Attack/Shot Shockwave")]
[RequireComponent(typeof(AudioSource))]
public class ShotShockwave : MonoBehaviour
{
	public double maxSpread = 5.0f;
	public double livingTime = 1.0f;
	public Color colorto;
	public double damageOverTime = 10.0f;

	private Color colorfrom;
	public float damageRate = 1.0f;

	public virtual void Start() {
		audio.Play();
		colorfrom = renderer.material.color;
		transform.localScale = Vector3.zero;
	}
	
	public virtual void Update() {
		// The spread so far is the time so far: maxSpread is reached after livingTime.
		float t = Mathf.Clamp01(transform.localScale.x / (float)maxSpread + Time.deltaTime / (float)livingTime);
		transform.localScale = Vector3.one * (t * (float)maxSpread);
		renderer.material.color = Color.Lerp(colorfrom, colorto, t);
		if (t >= 1) Destroy(gameObject);
	}
	
	public virtual void SetDamageRate(double rate) {
		this.damageRate = (float) rate;
	}

	public virtual void OnTriggerStay(Collider Trigger) {
		if (Trigger.tag == "Enemy" && Trigger.enabled) {
			// Damage per step is damageOverTime × fixedDeltaTime × damageRate.
			double perFrame = this.damageOverTime * Time.fixedDeltaTime;
			Trigger.SendMessage("ApplyDamage", new Hash { {"damage", perFrame * this.damageRate} }, SendMessageOptions.DontRequireReceiver);
		}
	}
}
