/*
 * Runs one boss enemy as a chain of coroutines. Start fills the shared health record and starts
 * Appear. Appear, and then every action coroutine, ends by calling ActionSelect, which picks and
 * starts the next action. The choice depends on the health ratio, the one-time angry and regain
 * flags, and the boss's depth along z. ApplyDamage reduces health and flashes the rim colour; on a
 * killing hit it stops every coroutine, which ends the chain, and starts the death sequence.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/AI/Boss9")]
public class Boss9Control : MonoBehaviour {
	
	//珠のプレファブ
	public GameObject bomAttackShot;
	public GameObject homingAttackShot1;
	public GameObject homingAttackShot2;
	public GameObject cannonAttackShot;
	public GameObject spreadAttackShot;
	public GameObject swordPiller;
	public GameObject warpAttackShot;
	
	public ParticleSystem warpParticle;
	public ParticleSystem lifeParticle;
	public ParticleSystem lightParticle;
	public ParticleSystem whiteoutParticle;
	public ParticleSystem greenoutParticle;
	public ParticleSystem[] backPartiles;
	
	/// <summary>
	/// Seconds for the entry move and animation before the first action is chosen.
	/// </summary>
	public float firstDelay = 10f;
	/// <summary>
	/// Base pause after each attack, scaled per attack. Once angry and regained, ActionSelect
	/// overwrites it with twice the health ratio.
	/// </summary>
	public float attackInterval = 5f;
	
	private GameObject target;
	
	private Material material;
	private GameObject meshObject;
	private Color defaultColor;
	
	private EnemyCommon common;
	
	/// <summary>
	/// Each of these flags is set once and never cleared. It moves ActionSelect into its later
	/// phases and keeps Angry and Regain from running twice.
	/// </summary>
	private bool angry;
	private bool regain;
	/// <summary>
	/// True while a hit flash is showing, so overlapping hits do not start new flashes.
	/// </summary>
	private bool damaging;
	
	public virtual void Start() {
		// Health lives on the shared EnemyCommon component and is refilled to its maximum at
		// start.
		common = (EnemyCommon)GetComponent(typeof(EnemyCommon));
		common.hp = common.maxHP;
		
		material = transform.Find("Armature/body_boss9").renderer.materials[0];
		meshObject = transform.Find("Armature/body_boss9").gameObject;
		// Kept so the yellow hit flash can be undone, both after a flash and when a flash is cut
		// short by death.
		defaultColor = material.GetColor("_RimColor");
		
		target = GameObject.FindWithTag("Player");
		
		animation["Boss9Idle"].wrapMode = WrapMode.Loop;
		
		StartCoroutine(Appear());
	}
	
	public virtual IEnumerator Appear() {
		
		// Moves the boss to y = 0 over the same firstDelay seconds that the coroutine waits below.
		iTween.MoveTo (gameObject, new Hashtable { {"time", firstDelay}, {"y", 0} });
		animation.Play("Boss9Appear");
		
		yield return new WaitForSeconds(firstDelay);
		collider.isTrigger = true;
		// Starts the action chain; from here each action hands control to the next through
		// ActionSelect.
		ActionSelect();
	}
	
	//まだ出番がない
	public virtual void Update() {
	}
	
	//攻撃行動の抽選
	public virtual void ActionSelect() {
		// With health at zero or below, no branch starts a coroutine, so the chain stops here.
		print("----------Action Select----------");
		
		//0.0f～1.0fの乱数を生成
		double percent = Random.value;
		
		if(common.hp <= 0) {
		}
		//残り75%↓
		else if(!angry && (common.hp / common.maxHP < 0.75f)){
			// Checked before the calm-phase attacks, so the first selection below 75% health
			// always goes to Angry.
			StartCoroutine(Angry());
		}
		//怒り状態↓
		else if(!angry) {
			//奥は青ゾーン
			if(transform.position.z < 80f) {
				// Far zone (z under 80): about 30% homing, 30% spread, 20% bomb and 20% warp. A
				// roll of 0.65, for example, runs BomAttack.
				if(percent < 0.3f) {
					StartCoroutine(HomingAttack1());
				}
				else if(percent < 0.6f) {
					StartCoroutine(SpreadAttack());
				}
				else if(percent < 0.8f) {
					StartCoroutine(BomAttack());
				}
				else {
					// Warps to a depth from 60 up to 100.
					StartCoroutine(Warp(60, 40));
				}
			}
			//手前は赤ゾーン
			else {
				// Near zone: 30% homing, 20% bomb and 50% warp back to a depth from 50 up to 90.
				if(percent < 0.3f) {
					StartCoroutine(HomingAttack2());
				}
				else if(percent < 0.5f) {
					StartCoroutine(BomAttack());
				}
				else {
					StartCoroutine(Warp(50, 40));
				}
			}
		}
		//残り50%↓
		else if(!regain && (common.hp / common.maxHP < 0.5f)) {
			// Regain runs only after Angry has run and health is under half. It refills health, so
			// this branch fires once.
			StartCoroutine(Regain());
		}
		else {
			// With 30 of 100 health left, the interval is 0.6 seconds; at full health after Regain
			// it is 2 seconds.
			attackInterval = (float)(2 * common.hp / common.maxHP);
			
			//奥は青ゾーン
			if(transform.position.z < 80f) {
				if(percent < 0.2f) {
					StartCoroutine(HomingAttack1());
				}
				else if(percent < 0.4f) {
					StartCoroutine(SpreadAttack());
				}
				else if(percent < 0.5f) {
					StartCoroutine(BomAttack());
				}
				else if(percent < 0.7f) {
					StartCoroutine(SwordAttack());
				}
				else {
					StartCoroutine(Warp(60, 40));
				}
			}
			//手前は赤ゾーン
			else {
				if(percent < 0.2f) {
					StartCoroutine(HomingAttack2());
				}
				else if(percent < 0.4f) {
					StartCoroutine(CannonAttack());
				}
				else if(percent < 0.5f) {
					StartCoroutine(BomAttack());
				}
				else {
					// A depth from 50 up to 80, which mostly lands the boss back in the far zone
					// on the next pick.
					StartCoroutine(Warp(50, 30));
				}
			}
		}		
	}
	
	//回復
	public virtual IEnumerator Regain() {
		// Teleports to a fixed spot at z = 50 facing toward -z, plays effects, then sets health to
		// maximum.
		print("Regain start");
		
		regain = true;
		
		animation.Play("Boss9Warp");
		yield return new WaitForSeconds(1.5f);
		warpParticle.Play();
		yield return new WaitForSeconds(1.7f);
		transform.position = new Vector3(0, 0, 50);
		transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
		
		animation.Play("Boss9Regain");
		yield return new WaitForSeconds(1.5f);
		greenoutParticle.Play();
		yield return new WaitForSeconds(2f);
		lightParticle.Play();
		
		// After this the health ratio is 1, so later picks fall through to the last phase of
		// ActionSelect.
		common.hp = common.maxHP;
		
		yield return new WaitForSeconds(3f);
	
		print("Regain end");
		
		ActionSelect();
	}
	
	//怒り
	public virtual IEnumerator Angry() {
		// Same teleport to z = 50 as Regain. It then plays the whiteout and turns off emission on
		// the background particles.
		print("Angry start");
		
		angry = true;
		
		animation.Play("Boss9Warp");
		yield return new WaitForSeconds(1.5f);
		warpParticle.Play();
		yield return new WaitForSeconds(1.7f);
		transform.position = new Vector3(0, 0, 50);
		transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
		
		animation.Play("Boss9Warp");
		yield return new WaitForSeconds(1.5f);
		whiteoutParticle.Play();
		yield return new WaitForSeconds(2f);
		lightParticle.Play();
		
		foreach(ParticleSystem p in backPartiles) {
			p.enableEmission = false;
		}
		
		yield return new WaitForSeconds(3f);
	
		print("Angry end");
		
		ActionSelect();
	}
	
	//がんばってワープする
	public virtual IEnumerator Warp(float Zoffset, float Zrange) {
		
		// Plays the warp-out, moves the boss to a random spot and picks the next action at once,
		// with no attack interval.
		print("Warp start");
		
		animation.Play("Boss9Warp");
		yield return new WaitForSeconds(1.5f);
		warpParticle.Play();
		
		// After Angry, each warp also leaves a shot at the spot the boss leaves.
		if(angry == true) {
			GameObject shot = InstanceManager.GetEntity().Inst(warpAttackShot, transform.position, Quaternion.identity);
		}
		
		yield return new WaitForSeconds(1.7f);
		// x runs from -15 to 15, y from -10 to 10, and z from Zoffset to Zoffset plus Zrange.
		transform.position = new Vector3((Random.value - 0.5f) * 30, (Random.value - 0.5f) * 20, Zoffset + Random.value * Zrange);
		transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
		
		animation.Play("Boss9Idle");
		
		print("Warp end");
		ActionSelect();
	}
	
	//剣
	public virtual IEnumerator SwordAttack () {
		// Attaches two sword objects to the tentacle bones and turns toward the player twice
		// during the swing.
		print("Sword start");

		//剣装着
		GameObject sword = InstanceManager.GetEntity().Inst(swordPiller, new Vector3(0, 0, 0), Quaternion.identity);
		// Reparenting and then zeroing the local position puts the sword on the bone's origin.
		sword.transform.parent = transform.Find("Armature/root/Squid/SqTentacleL/SqTentacleL2");
		sword.transform.localPosition = new Vector3(0, 0, 0);
		sword.transform.localEulerAngles = new Vector3(0, -90, 0);
		//剣装着
		GameObject sword2 = InstanceManager.GetEntity().Inst(swordPiller, new Vector3(0, 0, 0), Quaternion.identity);
		sword2.transform.parent = transform.Find("Armature/root/Squid/SqTentacleR/SqTentacleR2");
		sword2.transform.localPosition = new Vector3(0, 0, 0);
		sword2.transform.localEulerAngles = new Vector3(0, -90, 0);

		yield return new WaitForSeconds(0.5f);
		
		iTween.LookTo (gameObject, target.transform.position, 3f);
		
		animation.CrossFade("Boss9Swing2");

		yield return new WaitForSeconds(3.0f);
		
		iTween.LookTo (gameObject, target.transform.position, 2f);
		
		yield return new WaitForSeconds(3.0f);

		animation.CrossFade("Boss9Idle");
		yield return new WaitForSeconds(attackInterval);
	
		print("Sword end");
		
		ActionSelect();
	}
	
	//拡散弾
	public virtual IEnumerator SpreadAttack () {
		// Fires 3 rounds of 8 shots, 24 in all, 0.2 seconds apart, then turns toward the player
		// again.
		print("Spread start");
		
		iTween.LookTo (gameObject, target.transform.position, 1f);
		
		animation.CrossFade("Boss9Idle");
		
		lifeParticle.Play();
		
		yield return new WaitForSeconds(0.5f);
		
		int roundNum = 3;
		
		for(int k = 0; k < roundNum; k++) {
			for(int i = 0 ; i < 8 ; i++) {
				// Spawn points lie on a circle of radius 5 around the boss, at 22.5 plus 45 times
				// i degrees. 3.14 stands in for pi in the degree-to-radian step.
				Vector3 shotPos = transform.position + new Vector3(Mathf.Sin((22.5f+i*45)/180*3.14f), Mathf.Cos((22.5f+i*45)/180*3.14f), 0) * 5;
				Vector3 delta = target.transform.position - shotPos;
				delta.Normalize();
				// Jitter of up to ±0.05 per axis is added after normalising, so speed stays close
				// to 50.
				delta += new Vector3(Random.value-0.5f, Random.value-0.5f, 0) * 0.1f;
				Quaternion rot = Quaternion.LookRotation(delta);
				GameObject shot = InstanceManager.GetEntity().Inst(spreadAttackShot, shotPos, rot);
				shot.rigidbody.velocity = delta * 50f;
	
				yield return new WaitForSeconds(0.2f);
			}
			
			iTween.LookTo (gameObject, target.transform.position, 1f);
		}
		
		animation.CrossFade("Boss9Idle");

		yield return new WaitForSeconds(1.0f + attackInterval);
	
		print("Spread end");
		
		ActionSelect();
	}
	
	//キャノン
	public virtual IEnumerator CannonAttack () {
		
		print("Cannon start");
		
		animation.Play("Boss9Cannon");
		yield return new WaitForSeconds(0.5f);
		
		Vector3 shotPos = transform.position;
		Vector3 delta = target.transform.position - shotPos;
		delta.Normalize();
		Quaternion rot = Quaternion.LookRotation(delta);
		GameObject shot = InstanceManager.GetEntity().Inst(cannonAttackShot, shotPos, rot);
		// Scaled by 0.5, this shot moves slowly compared with the other attacks.
		shot.rigidbody.velocity = delta * 0.5f;
			
		yield return new WaitForSeconds(3);
		
		animation.CrossFade("Boss9Idle");

		yield return new WaitForSeconds(1.0f + attackInterval * 0.2f);
	
		print("Cannon end");
		
		ActionSelect();
	}
	
	//強追尾弾
	public virtual IEnumerator HomingAttack1 () {
		
		// Fires 8 shots from the same circle as SpreadAttack, each given speed about 100 toward
		// the player.
		print("Homing1 start");
		
		iTween.LookTo (gameObject, target.transform.position, 3f);
		
		animation.CrossFade("Boss9Flap");
		
		yield return new WaitForSeconds(2.6f);
		
		for(int i = 0 ; i < 8 ; i++) {
			Vector3 shotPos = transform.position + new Vector3(Mathf.Sin((22.5f+i*45)/180*3.14f), Mathf.Cos((22.5f+i*45)/180*3.14f), 0) * 5;
			GameObject shot = InstanceManager.GetEntity().Inst(homingAttackShot1, shotPos, Quaternion.identity);
			
			// Velocity is set one frame after spawning. The aim uses the player's position at that
			// frame but still starts from the spawn point.
			yield return null;
			
			Vector3 delta = target.transform.position - shotPos;
			delta.Normalize();
			delta += new Vector3(Random.value-0.5f, Random.value-0.5f, 0) * 0.2f;

			shot.rigidbody.velocity = delta * 100f;
			
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(1f);
		
		animation.CrossFade("Boss9Idle");
		
		yield return new WaitForSeconds(1.0f + attackInterval * 0.5f);
		
		print("Homing1 end");
		
		ActionSelect();
	}
	
	//強追尾弾
	public virtual IEnumerator HomingAttack2 () {
		
		// Fires one shot from each side of the boss with fixed velocities, not aimed at the
		// player.
		print("Homing2 start");
		
		animation.CrossFade("Boss9Tentacle");
		yield return new WaitForSeconds(1.2f);
		
		//右手
		Vector3 shotPos = transform.position + new Vector3(7, -2, 0);
		GameObject shot = InstanceManager.GetEntity().Inst(homingAttackShot2, shotPos, Quaternion.identity);

		yield return null;

		// Equals (35, -25, -100), downward and toward -z.
		shot.rigidbody.velocity = new Vector3(7, -5, -20) * 5;
		
		//左手
		shotPos = transform.position + new Vector3(-7, -2, 0);
		shot = InstanceManager.GetEntity().Inst(homingAttackShot2, shotPos, Quaternion.identity);
		
		yield return null;
		
		shot.rigidbody.velocity = new Vector3(-7, -5, -20) * 5;
		
		yield return new WaitForSeconds(1);
		
		animation.CrossFade("Boss9Idle");
		
		yield return new WaitForSeconds(1.0f + attackInterval * 0.75f);
		
		print("Homing2 end");
		
		ActionSelect();
	}
	
	//ボム
	public virtual IEnumerator BomAttack () {
		
		// Moves to the back, z = 150, if not already there, then drops shots that travel toward
		// -z.
		print("Bom start");
		
		if(transform.position.z < 145) {
			animation.Play("Boss9Warp");
			yield return new WaitForSeconds(2);
			warpParticle.Play();
			yield return new WaitForSeconds(1.5f);
			transform.position = new Vector3(0, 0, 150);
			transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
		}
		
		animation.CrossFade("Boss9Expand");
		yield return new WaitForSeconds(1.3f);
		warpParticle.Play();
		yield return new WaitForSeconds(1.3f);
		
		int shotNum = 4;
		// Angry doubles the shot count from 4 to 8.
		if(angry) {
			shotNum = 8;
		}
		
		for(int i = 0 ; i < shotNum ; i++) {
			// Spawn spread is 10 by 10 around the z axis at depth 150.
			Vector3 shotPos = new Vector3((Random.value-0.5f) * 10, (Random.value-0.5f) * 10, 150);
			Vector3 delta = new Vector3((Random.value-0.5f) * 0.2f, (Random.value-0.5f) * 0.1f, -1f);
			Quaternion rot = Quaternion.LookRotation(delta);
			GameObject shot = InstanceManager.GetEntity().Inst(bomAttackShot, shotPos, rot);
			// Rotating a forward vector of length 30 gives speed 30 along the jittered direction.
			shot.rigidbody.velocity = rot * new Vector3(0, 0, 30);
		}
		
		yield return new WaitForSeconds(1);
		
		animation.CrossFade("Boss9Idle");
		
		// Longest pause of the attacks: 2 seconds plus the full interval.
		yield return new WaitForSeconds(2.0f + attackInterval);
	
		print("Bom end");
		
		ActionSelect();
	}
	//消滅
	public virtual IEnumerator Disapper () {
		
		// Plays the death animation, spawns the explosion at the boss, reports defeat, then
		// deactivates the object.
		animation.CrossFade("Boss9Dead");
		yield return new WaitForSeconds(4);
		
		//# 爆発エフェクト
		GameObject deadEffect = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion13(Whiteout)"), Vector3.zero, Quaternion.identity);
		deadEffect.transform.position = transform.position;
		EnemyCommon status = (EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon));
		status.Defeated();
		
		yield return new WaitForSeconds(5);
		
		// Waits 5 seconds after Defeated before hiding the object and all its children.
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Reads the "damage" entry from the hit's table and converts it to a number.
	/// </summary>
	public virtual IEnumerator ApplyDamage (Hashtable info) {
		if (common.hp <= 0)
			yield break;
		
		double damage = System.Convert.ToDouble(info["damage"]);
		common.hp -= damage;
		// A killing hit disables the collider, so no further hits arrive.
		if (common.hp <= 0) {
			collider.enabled = false;
			// This stops the running action chain, so ActionSelect is never called again.
			StopAllCoroutines();
			// The stop halts a running flash, so its colour is restored here.
			material.SetColor("_RimColor",defaultColor);
			StartCoroutine(Disapper());
		}
		// The damaging flag stops hits from overlapping the flash. Each flash shows yellow for 0.1
		// seconds and then blocks new flashes for another 0.05 seconds. A killing hit does not flash.
		if (damaging == false && common.hp > 0) {
			damaging = true;
			material.SetColor("_RimColor",Color.yellow);
			yield return new WaitForSeconds(0.1f);
			material.SetColor("_RimColor",defaultColor);
			yield return new WaitForSeconds(0.05f);
			damaging = false;
		}

	}
	public virtual void Main () {}
}
