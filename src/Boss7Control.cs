/*
 * Runs a boss enemy as a chain of coroutines. Start wakes it through Appear, and each attack
 * coroutine ends by calling ActionSelect, which picks the next attack at random with odds set by
 * the fraction of HP left. HP lives in the EnemyCommon component on the same object. ApplyDamage
 * lowers it and flashes the second material; on death it stops every running coroutine, which ends
 * the chain, and starts Disapper for the defeat sequence. Dropping below half HP switches once to
 * an angry state that enables blade attacks and removes the scaled wait after each attack.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/AI/Boss7")]
public class Boss7Control : MonoBehaviour
{
	public Camera cam;
	public ParticleSystem breathPS;
	public ParticleSystem stepShockwavePS;
	public ParticleSystem step2ShockwavePS;
	public ParticleSystem bladePS;
	public GameObject bladeShot;
	public GameObject fireShot;
	public GameObject breathShot;
	public GameObject stepShot;
	public GameObject stepWall;
	public GameObject counter;
	private GameObject target;
	private Material material;
	private GameObject meshObject;
	private Color defaultColor;
	private EnemyCommon common;
	/// <summary>
	/// Scales the idle wait after each attack. ActionSelect sets it to hp/maxHP, so Step1Attack
	/// waits 0.5+2*1 = 2.5 s at full HP and 0.5+2*0.4 = 1.3 s at 40%. Anger sets it to 0.
	/// </summary>
	private float attackIntervalRate = 1;
	/// <summary>
	/// Set true only after Step2Attack, so a blade attack cannot come right after a wall attack.
	/// </summary>
	private bool bladeInhibit;
	public bool angry;
	/// <summary>
	/// Number of walls Step2Attack spawns. It rises to 4 the first time ActionSelect runs with HP
	/// between 20% and 50% of the maximum.
	/// </summary>
	public int wallNum = 3;
	/// <summary>
	/// True while a hit flash is running, so ApplyDamage starts no second flash.
	/// </summary>
	private bool damaging;
	
	public virtual void Start () {
		common = (EnemyCommon)GetComponent(typeof(EnemyCommon));
		common.hp = common.maxHP;
		animation["Boss7Idle"].wrapMode = WrapMode.Loop;
		// Material index 1 is the one flashed on hits and faded on defeat. Its starting color is
		// saved below so it can be restored.
		material = transform.Find("Armature/boss7").renderer.materials[1];
		meshObject = transform.Find("Armature/boss7").gameObject;
		defaultColor = material.GetColor("_BaseColor");
		target = GameObject.FindWithTag("Player");
		StartCoroutine(Appear());
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	}
	
	public IEnumerator Appear () {
		// The counter object and the blade particles stay off until GetAnger turns them on.
		counter.active = false;
		bladePS.enableEmission = false;
		animation.CrossFade("Boss7Sleep");
		yield return new WaitForSeconds(3f);
		animation.CrossFade("Boss7Awake",1.0f);
		yield return new WaitForSeconds (6f);
		ActionSelect ();
	}
	
	public void ActionSelect () {
		// Returning here starts no new coroutine, so a dead boss stops choosing actions.
		if (common.hp <= 0) {
			return;
		}
		// angry is never reset, so this branch runs at most once. GetAnger calls ActionSelect
		// again when it finishes.
		if(!angry && common.hp<common.maxHP*0.5f){
			angry = true;
			StartCoroutine(GetAnger());
			return;
		}
		
		// The thresholds are cumulative. One random value in [0,1] is tested against them in
		// order, so each attack gets the band above the previous threshold. At 60% HP (0.1, 0.3,
		// 0.7), a roll of 0.05 gives Step1, 0.2 gives Step2, 0.5 gives Fire and 0.8 gives Breath.
		float bladeProbability = 0;
		float step1Probability = 1;
		float step2Probability = 1;
		float shotProbability = 1;
		if (common.hp > common.maxHP*0.9f) {
			step1Probability = 0.5f;
			step2Probability = 1;
			shotProbability = 1;
		}else if (common.hp > common.maxHP*0.75f) {
			step1Probability = 0.5f;
			step2Probability = 0.7f;
			shotProbability = 1;
			attackIntervalRate = 0.5f;
		}else if (common.hp > common.maxHP*0.5f) {
			step1Probability = 0.1f;
			step2Probability = 0.3f;
			shotProbability = 0.7f;
		}else if (common.hp > common.maxHP*0.2f) {
			step1Probability = 0.5f;
			step2Probability = 0.6f;
			shotProbability = 0.9f;
			wallNum = 4;
		}else{
			step1Probability = 0;
			step2Probability = 0.5f;
			shotProbability = 0.7f;
		}
		
		
		// Whichever band ran, the interval rate ends up as the current HP fraction.
		attackIntervalRate = (float)(common.hp / common.maxHP);
		
		
		
		// bladeProbability stays 0 until anger. After that, rolls below 0.3 pick BladeAttack
		// unless the last attack was Step2Attack.
		if (angry) {
			bladeProbability = 0.3f;
			attackIntervalRate = 0;
		}
		if (bladeInhibit) {
			bladeProbability = 0;
		}
		double frand = Random.value;
		if (frand < bladeProbability) {
			StartCoroutine(BladeAttack());
			bladeInhibit = false;
		}else if (frand < step1Probability) {
			StartCoroutine(Step1Attack());
			bladeInhibit = false;
		}else if (frand < step2Probability) {
			StartCoroutine(Step2Attack());
			bladeInhibit = true;
		}else if (frand < shotProbability) {
			StartCoroutine(FireAttack());
			bladeInhibit = false;
		}else {
			StartCoroutine(BreathAttack());
			bladeInhibit = false;
		}
	}
	
	public IEnumerator GetAnger () {
		breathPS.Play();
		bladePS.enableEmission = false;
		animation.CrossFade("Boss7Idle");
		yield return new WaitForSeconds(1f);
		animation.CrossFade("Boss7Anger",1.0f);
		
		// Shakes the camera for 3 s while the anger animation plays.
		iTween.ShakePosition(cam.gameObject,  new Hashtable(){{"amount",new Vector3(0.5f,0.2f,0.5f)},{"time",3.0f}, {"ignoretimescale", false}});
		yield return new WaitForSeconds(3.5f);
		
		bladePS.enableEmission = true;
		counter.active = true;
		
		yield return new WaitForSeconds (2f);
		attackIntervalRate = 0;
		ActionSelect ();
		
	}
	
	public IEnumerator Step1Attack () {

		animation.CrossFade("Boss7Step1",0.5f);
		yield return new WaitForSeconds(2f);
		stepShockwavePS.Play();
		
		
		
		iTween.ShakePosition(cam.gameObject,  new Hashtable(){{"amount",new Vector3(0.2f,0.5f,0.2f)},{"time",0.2f}, {"ignoretimescale", false}});
		// Spawns five shots at random points in a 10x10 square around the shockwave. Each aims at
		// the player at speed 20, with a jitter of up to ±0.1 added to x and y of the unit
		// direction.
		for (int i = 0; i < 5; i++) {
			Vector3 shotPos = stepShockwavePS.transform.position + new Vector3((Random.value-0.5f),0,(Random.value-0.5f)) * 10;
			Vector3 delta = target.transform.position - shotPos;
			delta.Normalize();
			delta += new Vector3((Random.value-0.5f),(Random.value-0.5f),0) * 0.2f;
			GameObject shot = InstanceManager.GetEntity().Inst(stepShot,shotPos,Quaternion.identity); 
			shot.rigidbody.velocity = delta * 20;
		}
		
		animation.CrossFade("Boss7Idle");
		yield return new WaitForSeconds(0.5f+2f*attackIntervalRate);
		ActionSelect ();
	}
	
	public IEnumerator Step2Attack () {
		animation.CrossFade("Boss7Step2",0.5f);
		yield return new WaitForSeconds(4f);
		step2ShockwavePS.Play();
		
		iTween.ShakePosition(cam.gameObject,  new Hashtable(){{"amount",new Vector3(0.3f,0.7f,0.2f)},{"time",0.2f}, {"ignoretimescale", false}});
		for (int i = 0; i < wallNum; i++) {
			// Walls spawn at random x within ±10 around (0,3,20). Only the z velocity is set, to
			// -4, so the walls move toward negative z and keep their x and y velocity.
			Vector3 shotPos = new Vector3(0,3,20) + new Vector3((Random.value-0.5f),0,0) * 20;
			Vector3 delta = target.transform.position - shotPos;
			GameObject shot = InstanceManager.GetEntity().Inst(stepWall,shotPos,Quaternion.identity); 
			shot.rigidbody.velocity = new Vector3(shot.rigidbody.velocity.x,shot.rigidbody.velocity.y,-4);
		}
		
		animation.CrossFade("Boss7Idle");
		yield return new WaitForSeconds(2+3f*attackIntervalRate);
		ActionSelect ();
	}
	
	public IEnumerator FireAttack () {
		breathPS.Play();
		yield return new WaitForSeconds(1f);
		animation.CrossFade("Boss7Fire",0.2f);
		yield return new WaitForSeconds(0.5f);
		
		Vector3 shotPos = breathPS.transform.position;
		Vector3 delta = target.transform.position - shotPos;
		delta.Normalize();
		delta += new Vector3((Random.value-0.5f),(Random.value-0.5f),0) * 0.2f;
		GameObject shot = InstanceManager.GetEntity().Inst(fireShot,shotPos,Quaternion.identity); 
		shot.rigidbody.velocity = delta * 20;
		
		yield return new WaitForSeconds(0.5f);
		
		animation.CrossFade("Boss7Idle");
		yield return new WaitForSeconds(0.5f+1f*attackIntervalRate);
		ActionSelect ();
	}
	
	public IEnumerator BreathAttack () {
		breathPS.Play();
		yield return new WaitForSeconds(1f);
		animation.CrossFade("Boss7Breath",0.2f);
		yield return new WaitForSeconds(1f);
		
		// The breath shot is parented to the breath particle transform at zero local offset, so it
		// moves with it. Its yaw is (Random.value-0.3)*20, between -6 and 14 degrees.
		GameObject shot = InstanceManager.GetEntity().Inst(breathShot,new Vector3(0,0,0),Quaternion.identity);
		shot.transform.parent = breathPS.transform;
		shot.transform.localPosition = new Vector3(0,0,0);
		Quaternion rot = shot.transform.localRotation;
		rot.eulerAngles = new Vector3(0,(Random.value-0.3f),0) * 20;
		shot.transform.localRotation = rot;
		
		// Waits 7 s for the breath to play out before returning to idle.
		yield return new WaitForSeconds(7f);
		
		animation.CrossFade("Boss7Idle");
		yield return new WaitForSeconds(0.5f+1f*attackIntervalRate);
		ActionSelect ();
	}
	
	public IEnumerator BladeAttack () {
		// swingNum is a float from 0 to 7, and the integer loop runs ceil(swingNum) times. For
		// example, 3.2 gives four swings.
		float swingNum = Random.value * 7;
		for (int i = 0; i < swingNum; i++) {
			bool vertical = false;
			// Swings alternate horizontal and vertical. Vertical shots use Vector3.left as their
			// up vector, so they are rolled 90 degrees from horizontal ones.
			if (i%2 == 1) {
				vertical = true;
				animation.CrossFade("Boss7BladeV",0.2f);
			}else{
				animation.CrossFade("Boss7BladeH",0.2f);
			}
			yield return new WaitForSeconds(0.4f);
			
			Vector3 shotPos = bladePS.transform.position;
			Vector3 delta = target.transform.position - shotPos;
			delta.Normalize();
			Quaternion ori = Quaternion.identity;
			if (vertical) {
				ori.SetLookRotation(delta,Vector3.left);
			}else {
				ori.SetLookRotation(delta,Vector3.up);
			}
			GameObject shot = InstanceManager.GetEntity().Inst(bladeShot,shotPos,ori); 
			// Blade shots fly straight at the player's position at the time of the swing, at speed
			// 30.
			shot.rigidbody.velocity = delta * 30;
			
			yield return new WaitForSeconds(0.2f);
		}
		animation.CrossFade("Boss7Idle",0.2f);
		yield return new WaitForSeconds(0.3f);
		ActionSelect ();
	}
	
	/// <summary>
	/// Fades the mesh's _Color and then its _BaseColor to transparent black over 3 s each, then
	/// deactivates the whole object.
	/// </summary>
	public IEnumerator Disapper () {
		bladePS.enableEmission = false;
		counter.active = false;
		material.SetColor("_BaseColor",defaultColor);
		GameObject exp = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion11(dark)"),transform.position,Quaternion.identity);
		((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
		// Halts any tweens still running on this object before the down animation.
		iTween.Stop(gameObject);
		animation.CrossFade("Boss7Down");
		yield return new WaitForSeconds (2f);
		iTween.ColorTo(meshObject,  new Hashtable(){{"namedcolorvalue", "_Color"},{"color",new Color(0,0,0,0)}, {"time", 3.0f}, {"includechildren", false}});
		yield return new WaitForSeconds (3f);
		iTween.ColorTo(meshObject,  new Hashtable(){{"namedcolorvalue", "_BaseColor"},{"color",new Color(0,0,0,0)}, {"time", 3.0f}, {"includechildren", false}});
		yield return new WaitForSeconds (3f);
		gameObject.SetActiveRecursively(false);
	}
	
	public IEnumerator ApplyDamage (Hashtable info) {
		// Hits after death are ignored, so Disapper is not started a second time.
		if(common.hp<=0){
			yield break;
		}
		double damage = System.Convert.ToDouble(info["damage"]);
		common.hp = common.hp-damage;
		if(common.hp <= 0){
			// Disabling the collider stops further hits. StopAllCoroutines ends any running attack
			// so no ActionSelect follows, and Disapper is started afterwards so the stop does not
			// cancel it.
			collider.enabled = false;
			StopAllCoroutines();
			StartCoroutine(Disapper());
		}
		// The flash is skipped while a previous one is running, so overlapping hits cannot leave
		// the highlight color stuck. A killing hit does not flash.
		if (!damaging && common.hp > 0) {
			damaging = true;
			material.SetColor("_BaseColor",Color.yellow);
			yield return new WaitForSeconds (0.1f);
			material.SetColor("_BaseColor",defaultColor);
			yield return new WaitForSeconds (0.05f);
			damaging = false;
		}
	}
	
	public virtual void OnDrawGizmos() {
	}

}
