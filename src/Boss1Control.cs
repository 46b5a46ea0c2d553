/*
 * Runs a boss that flies in along a path, picks one of two attacks at random, then moves off and
 * comes back. The steps are chained by iTween oncomplete method names (Appear, ActionSelect,
 * SpreadAttack or TailAttack, Return, Appear), so there is no central state machine. Hits subtract
 * from the hp held on the EnemyCommon component. At zero hp the coroutines and tweens are stopped
 * and the defeat sequence plays. The hit flash and the defeat sequence both use the material's rim
 * colour.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
[UnityEngine.AddComponentMenu("Game/AI/Boss1")]
public class Boss1Control : MonoBehaviour {
	public Transform[] appearPath;
	public ParticleSystem tailChargePS;
	public GameObject tailAttackShot;
	public GameObject SpreadAttackShot;

	GameObject target;
	Material material;
	Color defaultColor;

	EnemyCommon common;
	bool damaging;

	public virtual void  Start (){
		// ApplyDamage reads common.hp, so this lookup and the reset to maxHP must happen before
		// any hit lands.
		common = ((EnemyCommon)this.GetComponent(typeof(EnemyCommon)));
		common.hp = common.maxHP;
		material = transform.Find("Armature/boss1").renderer.material;
		// The starting rim colour is saved so the flash and the defeat sequence can restore it.
		defaultColor = material.GetColor("_RimColor");
		target = GameObject.FindWithTag("Player");
		StartCoroutine_Auto(Appear());
	}

	public virtual void  Update (){}

	public virtual IEnumerator Appear (){
		animation.CrossFade("Boss1Idle");
		// The boss snaps to the first waypoint, and the 10 s wait matches the 10 s path tween
		// before it rotates and rises.
		transform.position = appearPath[0].position;
		iTween.MoveTo(gameObject, new Hashtable() { {"path", appearPath}, {"time", 10.0f}, {"orienttopath", true}, {"easetype", iTween.EaseType.linear}});
		yield return new WaitForSeconds(10);
		iTween.RotateTo(gameObject, new Hashtable() { {"x", -90f}, {"y", 180f}, {"time", 5f}, {"easetype", iTween.EaseType.linear}});
		// Only this tween carries oncomplete, so ActionSelect fires once when both 5 s tweens
		// finish.
		iTween.MoveAdd(gameObject, new Hashtable() { {"y", 15f}, {"time", 5f}, {"space", "world"}, {"easetype", iTween.EaseType.linear}, {"oncomplete", "ActionSelect"}});
	}

	public virtual void  ActionSelect (){
		float ratio = UnityEngine.Random.value;
		// Random.value lies in [0,1], so each attack is picked about half the time.
		if (ratio < 0.5f){
			SpreadAttack();
		}
		else {
			StartCoroutine_Auto(TailAttack());
		}

	}

	public virtual void  Return (){
		animation.CrossFade("Boss1Idle");
		// Only z is set, so x and y stay where the attack left them; Appear then snaps back to
		// appearPath[0].
		Hashtable info = new Hashtable() { {"z", -30f}, {"time", 5f}, {"orienttopath", true}, {"easetype", iTween.EaseType.linear}, {"oncomplete", "Appear"}};
		iTween.MoveTo(gameObject, info);
	}

	public virtual IEnumerator TailAttack (){
		// The sequence is a 3 s wind-up, a 2.5 s charge and a shot, 1 s, a 3 s charge and a second
		// shot, 1 s, then a 5 s rise.
		animation.CrossFade("Boss1Attack1", 3.0f);
		yield return new WaitForSeconds(3);
		tailChargePS.enableEmission = true;
		tailChargePS.Play();
		yield return new WaitForSeconds(2.5f);
		var shotPos = tailChargePS.transform.position;
		var delta = target.transform.position - shotPos;
		// Normalizing makes every shot travel at 100 units/s toward where the player is at that
		// moment, whatever the distance.
		delta.Normalize();
		var shot = InstanceManager.GetEntity().Inst(tailAttackShot, shotPos, Quaternion.identity);
		shot.rigidbody.velocity = delta * 100;
		tailChargePS.enableEmission = false;
		yield return new WaitForSeconds(1.0f);
		tailChargePS.enableEmission = true;
		tailChargePS.Play();
		yield return new WaitForSeconds(3.0f);
		shotPos = tailChargePS.transform.position;
		delta = target.transform.position - shotPos;
		delta.Normalize();
		shot = InstanceManager.GetEntity().Inst(tailAttackShot, shotPos, Quaternion.identity);
		shot.rigidbody.velocity = delta * 100;
		tailChargePS.enableEmission = false;
		yield return new WaitForSeconds(1.0f);
		animation.CrossFade("Boss1Idle", 1.0f);
		iTween.MoveAdd(gameObject, new Hashtable() { {"y", 15f}, {"time", 5f}, {"space", "world"}, {"easetype", iTween.EaseType.easeInQuad}, {"oncomplete", "Return"}});
	}

	public virtual void  SpreadAttack (){
		animation.CrossFade("Boss1Idle");
		// The two shots sit mirrored at x ±7.5 and are parented so they move with the boss.
		var pos = transform.position + new Vector3(7.5f,1.5f,-3);
		GameObject clone = InstanceManager.GetEntity().Inst(SpreadAttackShot, pos, Quaternion.identity);
		clone.transform.parent = transform;
		pos = transform.position + new Vector3(-7.5f,1.5f,-3);
		clone = InstanceManager.GetEntity().Inst(SpreadAttackShot, pos, Quaternion.identity);
		clone.transform.parent = transform;
		iTween.MoveAdd(gameObject, new Hashtable() { {"y", 15f}, {"time", 10.0f}, {"space", "world"}, {"easetype", iTween.EaseType.linear}, {"oncomplete", "Return"}});
	}

	public virtual IEnumerator Disapper (){
		// This restores the normal colour if a flash was cut short by StopAllCoroutines.
		material.SetColor("_RimColor", defaultColor);
		GameObject exp = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion5"), transform.position, Quaternion.identity);
		exp.transform.parent = transform.Find("Armature/root");
		((EnemyCommon)this.gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
		// Stopping the tweens keeps a pending oncomplete from restarting the attack loop after
		// defeat.
		iTween.Stop(gameObject);
		iTween.RotateTo(gameObject, new Hashtable() { {"x", 0f}, {"y", 0f}, {"time", 3.0f}, {"easetype", iTween.EaseType.linear}});
		animation.CrossFade("Boss1Down");
		yield return new WaitForSeconds(10);
		gameObject.SetActiveRecursively(false);
	}

	public virtual IEnumerator ApplyDamage (Hashtable info){
		// Once hp is zero, later hits do nothing, so Disapper starts only once.
		if (common.hp > 0){
			double damage = System.Convert.ToDouble(info["damage"]);
			common.hp -= damage;
			if (common.hp <= 0){
				collider.enabled = false;
				StopAllCoroutines();
				StartCoroutine_Auto(Disapper());
			}

			// Only one flash runs at a time; hits that land during the 0.15 s window still take hp
			// but do not restart the flash. A killing hit does not flash.
			if (! damaging && common.hp > 0){
				damaging = true;
				material.SetColor("_RimColor", Color.yellow);
				yield return new WaitForSeconds(0.1f);
				material.SetColor("_RimColor", defaultColor);
				yield return new WaitForSeconds(0.05f);
				damaging = false;
			}

		}
	}

	public virtual void  OnDrawGizmos (){
		Gizmos.color = new Color(0.8f, 0.5f, 0.2f, 0.5f);
		iTween.DrawPathGizmos(appearPath);
	}

	public virtual void  Main (){}
}
