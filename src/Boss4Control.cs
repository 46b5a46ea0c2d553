using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/AI/Boss4")]
public class Boss4Control : MonoBehaviour
{
	public Transform[] appearPositions;

	public GameObject spreadAttackShot;

	public GameObject tentacleAttackShot;

	public float shotSpeed = 30f;

	public GameObject[] lockonPoint;

	private GameObject target;

	private Material material;

	private Color defaultColor;

	private EnemyCommon common;

	private int positionID;

	private bool damaging;

	public virtual void Start()
	{
		// Start resets HP to maximum and sets up the material and animations before the first
		// appearance.
		common = (EnemyCommon)GetComponent(typeof(EnemyCommon));
		common.hp = common.maxHP;
		material = transform.Find("Armature/boss4").renderer.material;
		defaultColor = material.GetColor("_RimColor");
		target = GameObject.FindWithTag("Player");
		animation["Boss4Blow"].wrapMode = WrapMode.ClampForever;
		animation["Boss4Beat"].wrapMode = WrapMode.Loop;
		animation["Boss4Down"].wrapMode = WrapMode.ClampForever;
		Appear();
	}

	public virtual void Update()
	{
	}

	public virtual void Appear()
	{
		animation.CrossFade("Boss4Idle");
		// Random.value can return exactly 1, which would index one past the end; the next check
		// folds that case into the last slot.
		positionID = (int)(UnityEngine.Random.value * appearPositions.Length);
		if (positionID == appearPositions.Length)
		{
			positionID = appearPositions.Length - 1;
		}
		transform.position = appearPositions[positionID].position;
		transform.rotation = appearPositions[positionID].rotation;
		material.SetColor("_BaseColor", new Color(0f, 0f, 0f, 0f));
		material.SetColor("_Color", new Color(0f, 0f, 0f, 0f));
		material.SetColor("_RimColor", new Color(0f, 0f, 0f, 0f));
		StartCoroutine_Auto(RandomPosition());
	}

	public virtual void ActionSelect()
	{
		double num = UnityEngine.Random.value;
		float num2 = 0.2f;
		float num3 = 0.7f;
		// Reposition chance goes 20% above 60% HP, 10% from 30% to 60%, and 50% below 30%. Spread
		// fills the rest up to 0.7, so at 50% of 100 HP a roll of 0.65 fires spread shots, while
		// below 30% only 0.5 to 0.7 does.
		if (!(common.hp >= common.maxHP * 0.6f))
		{
			num2 = 0.1f;
		}
		if (!(common.hp >= common.maxHP * 0.3f))
		{
			num2 = 0.5f;
		}
		if (!(num >= (double)num2))
		{
			StartCoroutine_Auto(RandomPosition());
		}
		else if (!(num >= (double)num3))
		{
			StartCoroutine_Auto(SpreadAttack());
		}
		else
		{
			StartCoroutine_Auto(tentacleAttack());
		}
	}

	public virtual void ColorAppear()
	{
	}

	public virtual IEnumerator RandomPosition()
	{
		animation.CrossFade("Boss4Idle");
		GameObject self = gameObject;
		Hashtable val = new Hash();
		val.Add("y", -100);
		val.Add("time", 3f);
		val.Add("easetype", iTween.EaseType.easeInCubic);
		val.Add("space", "world");
		iTween.MoveAdd(self, val);
		GameObject self2 = gameObject;
		Hashtable val2 = new Hash();
		val2.Add("name", "baseColorD");
		val2.Add("namedcolorvalue", "_BaseColor");
		val2.Add("color", new Color(0f, 0f, 0f, 0f));
		val2.Add("time", 1f);
		iTween.ColorTo(self2, val2);
		// Waits past the 3 second sink so the jump to a new position happens while the boss is
		// underground.
		yield return new WaitForSeconds(3.5f);
		material.SetColor("_RimColor", new Color(0f, 0f, 0f, 0f));
		material.SetColor("_Color", new Color(0f, 0f, 0f, 0f));
		positionID = (int)(UnityEngine.Random.value * appearPositions.Length);
		if (positionID == appearPositions.Length)
		{
			positionID = appearPositions.Length - 1;
		}
		transform.position = appearPositions[positionID].position;
		transform.rotation = appearPositions[positionID].rotation;
		// Drops the boss 100 units below the new spot so the following +100 MoveAdd brings it back
		// to the spot's height.
		Vector3 val3 = transform.position;
		val3.y = transform.position.y - 100f;
		transform.position = val3;
		GameObject self3 = gameObject;
		Hashtable val5 = new Hash();
		val5.Add("name", "baseColorD");
		val5.Add("namedcolorvalue", "_BaseColor");
		val5.Add("color", new Color(0f, 0f, 0f, 0f));
		val5.Add("time", 1f);
		iTween.ColorTo(self3, val5);
		GameObject self4 = gameObject;
		Hashtable val6 = new Hash();
		val6.Add("y", 100);
		val6.Add("time", 3f);
		val6.Add("easetype", iTween.EaseType.easeInCubic);
		val6.Add("space", "world");
		// The rise finishing is what chains into the next action, so this sink-and-rise cycle
		// keeps the behaviour loop running.
		val6.Add("onComplete", "ActionSelect");
		iTween.MoveAdd(self4, val6);
	}

	public virtual IEnumerator SpreadAttack()
	{
		animation.CrossFade("Boss4Blow");
		ColorAppear();
		yield return new WaitForSeconds(1f);
		int shotNum = 6;
		// 6 shots at 75% HP or more, 8 below 75%, 10 below 25%; the later check overrides the
		// earlier.
		if (!(common.hp >= common.maxHP * 0.75f))
		{
			shotNum = 8;
		}
		if (!(common.hp >= common.maxHP * 0.25f))
		{
			shotNum = 10;
		}
		for (int i = 0; i < shotNum; i++)
		{
			Vector3 position = transform.position;
			Vector3 val = target.transform.position - position;
			val.Normalize();
			// Adds up to ±0.05 on x and y to the unit aim vector, so each shot spreads slightly
			// and its speed varies a little around shotSpeed.
			val += new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0f) * 0.1f;
			Quaternion val2 = Quaternion.LookRotation(val);
			GameObject val3 = InstanceManager.GetEntity().Inst(spreadAttackShot, position, val2);
			val3.rigidbody.velocity = val * shotSpeed;
			yield return new WaitForSeconds(0.5f);
		}
		animation.CrossFade("Boss4Idle");
		yield return new WaitForSeconds(1f);
		ActionSelect();
	}

	public virtual IEnumerator tentacleAttack()
	{
		animation.CrossFade("Boss4Beat");
		ColorAppear();
		yield return new WaitForSeconds(1f);
		// 2 tentacles at 75% HP or more, 4 below 75%, 8 below 50%.
		int shotNum = 2;
		if (!(common.hp >= common.maxHP * 0.75f))
		{
			shotNum = 4;
		}
		if (!(common.hp >= common.maxHP * 0.5f))
		{
			shotNum = 8;
		}
		for (int i = 0; i < shotNum; i++)
		{
			int num = positionID;
			// Picks a slot other than the boss's own, and rejects the rare index equal to Length;
			// with only one appear position this loop never ends.
			while (num == positionID || num == appearPositions.Length)
			{
				num = (int)(UnityEngine.Random.value * appearPositions.Length);
			}
			Vector3 val = appearPositions[num].position + new Vector3(UnityEngine.Random.value - 0.5f, 0f, UnityEngine.Random.value - 0.5f) * 10f;
			val.y = -2f;
			GameObject val2 = InstanceManager.GetEntity().Inst(tentacleAttackShot, val, Quaternion.identity);
			val2.rigidbody.velocity = new Vector3(UnityEngine.Random.value - 0.5f, 2f, UnityEngine.Random.value - 0.5f) * 50f;
			yield return new WaitForSeconds(1.5f);
		}
		animation.CrossFade("Boss4Idle");
		yield return new WaitForSeconds(5f);
		ActionSelect();
	}

	public virtual IEnumerator Disapper()
	{
		material.SetColor("_RimColor", defaultColor);
		GameObject val = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion5"), transform.position, Quaternion.identity);
		val.transform.parent = transform.Find("Armature/root");
		((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
		iTween.Stop(gameObject);
		animation.CrossFade("Boss4Down");
		for (int i = 0; i < lockonPoint.Length; i++)
		{
			// Clearing the tags stops these points from being picked up by tag once the boss is
			// down.
			lockonPoint[i].tag = string.Empty;
		}
		yield return new WaitForSeconds(10f);
		gameObject.SetActiveRecursively(false);
	}

	public virtual IEnumerator ApplyDamage(Hashtable info)
	{
		// Damage taken after HP reaches zero is ignored, so defeat is triggered only once.
		if (common.hp > 0)
		{
			double num = RuntimeServices.UnboxDouble(info["damage"]);
			common.hp = common.hp - num;
			if (!(common.hp > 0))
			{
				collider.enabled = false;
				// Stops the attack and repositioning loops so no new action is chosen after
				// defeat; this also ends this coroutine at its next wait.
				StopAllCoroutines();
				StartCoroutine_Auto(Disapper());
			}
			// The damaging flag keeps overlapping hits from stacking flashes; each flash lasts
			// about 0.15 seconds. A killing hit does not flash.
			if (!damaging && common.hp > 0)
			{
				damaging = true;
				GameObject self = gameObject;
				Hashtable val = new Hash();
				val.Add("name", "baseColorU");
				val.Add("namedcolorvalue", "_BaseColor");
				val.Add("color", new Color(1f, 1f, 1f, 1f));
				val.Add("time", 0.2f);
				iTween.ColorTo(self, val);
				material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
				material.SetColor("_RimColor", Color.yellow);
				yield return new WaitForSeconds(0.1f);
				material.SetColor("_RimColor", defaultColor);
				yield return new WaitForSeconds(0.05f);
				damaging = false;
			}
		}
	}
}
