/*
 * Runs a boss enemy as a loop of coroutines. Start fills health and caches the mesh material, then
 * Appear plays a wake-up sequence and calls ActionSelect. ActionSelect picks one of three attacks,
 * and each attack ends by calling ActionSelect again, so the loop runs until health reaches zero.
 * NoticeHit takes damage from hits and briefly flashes the rim color. On a killing hit it stops
 * every running coroutine and starts Disapper, which plays the defeat sequence and then
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
[AddComponentMenu("Game/AI/Boss2")]
public class Boss2Control : MonoBehaviour {
	
	public Camera cam;
	public ParticleSystem tongueChargePS;
	public ParticleSystem stepShockwavePS;	
	public ParticleSystem jumpShockwavePS;	
	public GameObject breathShot;
	
	private GameObject target;
	private Material material;
	private GameObject meshObject;
	private Color defaultColor;
	private EnemyCommon common;
	private float attackIntervalRate = 1f;
	
	private bool damaging = false;

	
	// Use this for initialization
	public virtual void Start () {
		this.common = (EnemyCommon)GetComponent(typeof(EnemyCommon));
		this.common.hp = this.common.maxHP;
		
		this.material = this.transform.Find("Armature/boss2").renderer.material;
		this.meshObject = this.transform.Find("Armature/boss2").gameObject;
		// The starting rim color is saved so that the hit flash and the defeat sequence can put it
		// back.
		this.defaultColor = this.material.GetColor("_RimColor");
		
		this.target = GameObject.FindWithTag("Player");
		
		StartCoroutine(Appear());
	}
	
	
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	
	/// <summary>
	/// The boss sleeps for 6 seconds, blends to idle for 1 second, and only then starts the attack
	/// loop.
	/// </summary>
	public virtual IEnumerator Appear () {
		this.tongueChargePS.enableEmission = false;
		animation.CrossFade("Boss2Sleep");
		yield return new WaitForSeconds(6f);
		animation.CrossFade("Boss2Idle", 1.0f);
		
		yield return new WaitForSeconds(1f);
		ActionSelect();
	}
	
	
	public virtual void ActionSelect() {
		// Guard that ends the attack loop: once health is zero, no new attack coroutine is
		// started.
		if (this.common.hp <= 0) {
			return;
		}
		
		float boundFireBreath 	= 0.7f;
		float boundJumpQuake	= 1f;
		
		// Lower health gives a shorter pause between attacks, because each attack waits 1 + 2 ×
		// this rate seconds. At 20 of 100 hp the rate is 0.2, so the pause is 1.4 s. Above 70%
		// health the rate is pinned to 1, which gives a 3 s pause.
		attackIntervalRate = ((float)this.common.hp/(float)this.common.maxHP);
		if (this.common.hp <= this.common.maxHP*0.7f) {
			if (this.common.hp <= this.common.maxHP*0.3f) {
				boundFireBreath = 0.2f;
				boundJumpQuake	= 0.6f;
			} else {
				boundFireBreath = 0.4f;
				boundJumpQuake	= 0.8f;
			}
		} else {
			attackIntervalRate = 1f;
		}
		
		// Example at 50 of 100 hp: the bounds are 0.4 and 0.8. A roll below 0.4 starts StepQuake,
		// a roll below 0.8 starts FireBreath, and anything higher starts JumpQuake. Above 70%
		// health the bounds are 0.7 and 1, so StepQuake takes rolls under 0.7.
		float rand = Random.value;
		if (rand < boundFireBreath) {
			StartCoroutine(StepQuake());
		} else if (rand < boundJumpQuake) {
			StartCoroutine(FireBreath());
		} else {
			StartCoroutine(JumpQuake());
		}
	}
	
	public virtual IEnumerator FireBreath () {
		animation.CrossFade("Boss2Breath", 1f);
		
		this.tongueChargePS.enableEmission = true;
		this.tongueChargePS.Play();
		// The tongue particles charge for 1.5 s before the shot fires.
		yield return new WaitForSeconds(1.5f);
		
		Vector3 shotPos = this.tongueChargePS.transform.position;
		Vector3 delta = this.target.transform.position - shotPos;
		delta.Normalize();
		
		GameObject shot = InstanceManager.GetEntity().Inst(this.breathShot, shotPos, Quaternion.identity);
		// The direction is normalized, so the shot always travels at 80 units per second toward
		// where the player was at the moment of firing.
		shot.rigidbody.velocity = delta*80f;
		
		this.tongueChargePS.enableEmission = false;
		yield return new WaitForSeconds(1);
		
		animation.CrossFade("Boss2Idle", 2f);
		
		// Control returns to ActionSelect, which keeps the attack loop going.
		yield return new WaitForSeconds(1f + 2f*this.attackIntervalRate);
		ActionSelect();
	}
	
	
	
	public virtual IEnumerator StepQuake () {
		animation.CrossFade("Boss2Step", 0.5f);
		yield return new WaitForSeconds(4);
		
		this.stepShockwavePS.Play();
		iTween.ShakePosition(this.cam.gameObject, iTween.Hash(
			"amount"		, new Vector3(0.2f, 0.5f, 0.2f),
			"time"			, 0.2f,
			"ignoretimescale",	false
		));
		
		for (int i=0;i<3;i++) {
			// Each of the 3 shots spawns at a random point within ±5 units on x and z around the
			// shockwave.
			Vector3 shotPos = this.stepShockwavePS.transform.position +
				new Vector3(Random.value-0.5f, 0, Random.value-0.5f)*10f;
			Vector3 delta = this.target.transform.position - shotPos;
			
			delta.Normalize();
			// The aim toward the player is jittered by up to ±0.1 on x and y, which spreads the
			// volley.
			delta += new Vector3(Random.value-0.5f, Random.value-0.5f, 0) * 0.2f;	
			
			GameObject shot = InstanceManager.GetEntity().Inst(
				(GameObject)Resources.Load("Preload/"+"Enemy Shot Lava STR"), 
				shotPos, Quaternion.identity
				);
			
			shot.rigidbody.velocity = delta*20f;
		}
		
		yield return new WaitForSeconds(2f);
		animation.CrossFade("Boss2Idle", 2f);
		yield return new WaitForSeconds(1f + 2f*this.attackIntervalRate);
		ActionSelect();
	}
	
	public virtual IEnumerator JumpQuake () {
		animation.CrossFade("Boss2Jump", 0.1f);
		yield return new WaitForSeconds(1);
		
		// The boss rises 50 units in world space and then falls back 50 units, so its net position
		// is unchanged.
		iTween.MoveAdd(gameObject, iTween.Hash(
			"amount"		, new Vector3(0, 50, 0),
			"time"			, 1.0f,
			"easetype"		, iTween.EaseType.easeOutCubic,
			"space"			, "world"
		));
		yield return new WaitForSeconds(1);
		
		iTween.MoveAdd(gameObject, iTween.Hash(
			"amount"		, new Vector3(0, -50, 0),
			"time"			, 1.0f,
			"easetype"		, iTween.EaseType.easeInCubic,
			"space"			, "world"
		));
		yield return new WaitForSeconds(1);
		
		this.jumpShockwavePS.Play();
		iTween.ShakePosition(this.cam.gameObject, iTween.Hash(
			"amount"		, new Vector3(0.5f, 1f, 0.5f),
			"time"			, 1.0f,
			"ignoretimescale",	false
		));
		
		for (int i=0;i<15;i++) {
			// Spawn points here spread ±10 units around the step shockwave position, for 15 slower
			// shots at speed 15.
			Vector3 shotPos = this.stepShockwavePS.transform.position +
				new Vector3(Random.value-0.5f, 0, Random.value-0.5f)*20f;
			Vector3 delta = this.target.transform.position - shotPos;
			
			delta.Normalize();
			delta += new Vector3(Random.value-0.5f, Random.value-0.5f, 0) * 0.2f;	
			
			GameObject shot = InstanceManager.GetEntity().Inst(
				(GameObject)Resources.Load("Preload/"+"Enemy Shot Fire"), 
				shotPos, Quaternion.identity
				);
			
			shot.rigidbody.velocity = delta*15f;
		}
		yield return new WaitForSeconds(1);
		
		animation.CrossFade("Boss2Idle", 2f);
		yield return new WaitForSeconds(1f + 2f*this.attackIntervalRate);
		ActionSelect();
	}
	
	public virtual IEnumerator Disapper () {
			
		// The rim color is restored so a tint left by a hit flash does not remain.
		this.material.SetColor("_RimColor", this.defaultColor);
		GameObject exp = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/"+"Explosion5"), transform.position, Quaternion.identity);
		((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
		// Any running iTween on the boss, such as a jump, is halted before the death animation.
		iTween.Stop(gameObject);
		
		animation.CrossFade("Boss2Down");
		yield return new WaitForSeconds(2);
		
		// _Color fades to transparent over 3 s, then _BaseColor fades over 3 s, and only after
		// both fades does the object deactivate.
		iTween.ColorTo(meshObject, iTween.Hash(
			"namedcolorvalue",	 "_Color",
			"color", new Color(0,0,0,0),
			"time", 3f,
			"includechildren", false
		));
		yield return new WaitForSeconds(3);
		iTween.ColorTo(meshObject, iTween.Hash(
			"namedcolorvalue",	 "_BaseColor",
			"color", new Color(0,0,0,0),
			"time", 3f,
			"includechildren", false
		));
		yield return new WaitForSeconds(3);
		
		
		
		this.gameObject.SetActiveRecursively(false);
	}
	
	public virtual IEnumerator NoticeHit (Hashtable info) {
		if (this.common.hp <= 0) {
			yield break;
		}
						
		double damage = System.Convert.ToDouble(info["damage"]);
		
		// The damage value is read from the "damage" entry of the info table and subtracted from
		// health.
		this.common.hp -= damage;
		
		
		if (this.common.hp <= 0) {
			// Turning off the collider stops further hits. StopAllCoroutines ends the current
			// attack and its pending ActionSelect before the defeat sequence starts.
			this.collider.enabled = false;
			
			StopAllCoroutines();
			StartCoroutine(Disapper());
		}
		
		// Health is reduced on every hit, but only one flash runs at a time. Hits during a flash
		// do not restart it. A killing hit does not flash.
		if (this.damaging || this.common.hp <= 0) {
			yield break;
		} else {
			
			this.damaging = true;
			
			this.material.SetColor("_RimColor", Color.yellow);
			yield return new WaitForSeconds(0.1f);
			
			this.material.SetColor("_RimColor", defaultColor);
			yield return new WaitForSeconds(0.05f);
			
			this.damaging = false;
		}
	}
	

	public virtual void OnDrawGizmos () {}
}
