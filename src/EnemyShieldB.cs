/*
 * Runs an enemy shield that keeps turning itself on and off with iTween scale tweens. On enable it
 * grows from zero to its remembered scale. After liveTime it shrinks to zero and calls Invalid,
 * which after reliveTime grows it back and calls Revalid, repeating the cycle. Hits that land
 * while the shield is up take away shield points and heal regainTarget, and each hit briefly turns
 * on the particle effect. When the points run out, a break effect is emitted and the whole object
 * is deactivated.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("Game/AI/Enemy Shield B")]
public class EnemyShieldB : MonoBehaviour {
	
	public double maxShieldPoint = 10.0;
	public EnemyCommon regainTarget;
	public double ragainRate = 1.0;
	public double liveTime  = 3.0;
	public double reliveTime = 2.0;
	public double changeTime = 0.3;
	public ParticleSystem particleObject;
	public GlobalParticleSystem breakGlobalParticleSystem;
	private double shiledPoint;
	private Color defaultColor;
	/// <summary>
	/// Negative components mark that the original scale has not been captured yet, so Init stores
	/// localScale only once and later re-enables don't capture a shrunk scale.
	/// </summary>
	private Vector3 defaultScale = new Vector3(-1, -1, -1);
	private bool shieldValid = false;
	private bool damaging = false;
	public void OnEnable() {
		Init();
	}
	public void OnDisable() {
		// Stopping tweens keeps their pending onComplete callbacks from firing while the object is
		// inactive.
		StopAllCoroutines();
		iTween.Stop(gameObject,true);
		if(particleObject) { particleObject.enableEmission = false; }
	}
	public void Init() {
		shiledPoint = maxShieldPoint;
		damaging = false;
		if(!(defaultScale.x >= 0)) { defaultScale = gameObject.transform.localScale; }
		gameObject.transform.localScale = new Vector3(0, 0, 0);
		iTween.ScaleTo(gameObject, new Hashtable { {"time", 0.5f}, {"scale", defaultScale} });
		if(particleObject) { particleObject.enableEmission = false; }
		Revalid();
	}
	public void Revalid() {
		shieldValid = true;
		// The delay keeps the shield up for liveTime before the shrink begins.
		iTween.ScaleTo(
			gameObject, new Hashtable {
				{"time", changeTime}, {"delay", liveTime}, {"scale", Vector3.zero},
				{"onComplete", "Invalid"}
			}
		);
	}
	public void Invalid() {
		shieldValid = false;
		// A reliveTime of zero or less leaves the shield down after its first expiry.
		if(!(reliveTime <= 0)) {
			iTween.ScaleTo(
				gameObject, new Hashtable {
					{"time", changeTime}, {"delay", reliveTime}, {"scale", defaultScale},
					{"onComplete", "Revalid"}
				}
			);
		}
	}
	public IEnumerator ApplyDamage(Hashtable info) {
		if(!shieldValid) { yield break; }
		// With maxShieldPoint 10 and hits of 4, the points go 6, 2, then -2, which breaks the
		// shield.
		if(!(shiledPoint > 0)) { yield break; }
		double damage = Convert.ToDouble(info["damage"]);
		shiledPoint -= damage;
		if(!(shiledPoint > 0)) {
			GlobalParticleManager.GetEntity().Emit(
				breakGlobalParticleSystem.gameObject,
				-1,
				transform.position,
				Quaternion.identity
			);
			Disapper();
		}
		// Healing also happens on the breaking hit: damage 4 at rate 1 adds 4 hp, capped at maxHP.
		regainTarget.hp = regainTarget.hp + (damage * ragainRate);
		if(!(regainTarget.hp <= regainTarget.maxHP)) { regainTarget.hp = regainTarget.maxHP; }
		// The flag stops overlapping hits from restarting the 0.2 second burst.
		if(!damaging) {
			damaging = true;
			if(particleObject) { particleObject.enableEmission = true; }
			yield return new WaitForSeconds(0.2f);
			if(particleObject) { particleObject.enableEmission = false; }
			damaging = false;
		}
	}
	public void  Disapper () {
		gameObject.SetActiveRecursively(false);
	}
}
