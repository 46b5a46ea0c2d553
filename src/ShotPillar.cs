/*
 * Shows a pillar that damages enemies while it lasts and is reused rather than destroyed. Each
 * enable resets the lifetime, grows x and y from 0 to 1 over 0.2 seconds with iTween, and plays
 * audio. Update counts down, and once time runs out it starts Disappear, which shrinks the pillar
 * and then deactivates the object so a later enable starts it fresh.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Game/Player Attack/Shot Pillar")]
public class ShotPillar : MonoBehaviour
{
	public double livingTime = 3.0f;
	public double damageOverTime = 10.0f;

	private double livingLeftTime;
	/// <summary>
	/// This flag stops Update from starting Disappear again on each frame of the 0.2-second shrink.
	/// </summary>
	private bool finished = false;
	public float damageRate = 1.0f;

	public virtual void OnEnable() {
		this.finished = false;
		this.livingLeftTime = this.livingTime;
		transform.localScale = new Vector3(0, 0, 1);
		iTween.ScaleTo(this.gameObject, new Hash { {"x", 1}, {"y", 1}, {"delay", 0.0f}, {"time", 0.2f}, {"easetype", iTween.EaseType.linear} });

		if ((AudioSource)this.gameObject.GetComponent(typeof(AudioSource)) != null) ((AudioSource)this.gameObject.GetComponent(typeof(AudioSource))).Play();
	}

	public virtual void Update() {
		this.livingLeftTime -= Time.deltaTime;
		if (this.livingLeftTime < 0 && !this.finished) {
			StartCoroutine(this.Disappear());
		}
	}
	
	public virtual void SetDamageRate(double rate) {
		this.damageRate = (float) rate;
	}

	public virtual void OnTriggerStay(Collider Trigger) {
		if (Trigger.tag == "Enemy" && Trigger.enabled) {
			// Damage is applied per physics step: 10 × 0.02 = 0.2 per step, or 10 per second at
			// damageRate 1.
			double perFrame = this.damageOverTime * Time.fixedDeltaTime;
			Trigger.SendMessage("ApplyDamage", new Hash { {"damage", perFrame * this.damageRate} }, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual IEnumerator Disappear() {
		this.finished = true;
		iTween.ScaleTo(this.gameObject, new Hash { {"x", 0}, {"y", 0}, {"delay", 0.0f}, {"time", 0.2f}, {"easetype", iTween.EaseType.linear} });
		yield return new WaitForSeconds(0.2f);
		this.gameObject.SetActiveRecursively(false);
	}
}
