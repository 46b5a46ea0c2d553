/*
 * Drives a boss enemy through a loop of sinking, resurfacing and two kinds of attack until its hit
 * points run out. Start caches the EnemyCommon component, the body material and the player, then
 * Appear places the boss and begins a reposition. Each reposition, spread attack and tentacle
 * attack ends by calling ActionSelect, which picks the next one, so one action chain keeps
 * running. Hit points held in EnemyCommon scale both the attack sizes and the action odds.
 * ApplyDamage lowers them and flashes the material; on defeat it stops every coroutine and runs
 * Disapper.
 */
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
	/// <summary>
	/// Spots the boss can surface at; the tentacle attack needs at least two, since it must pick
	/// one other than the current spot.
	/// </summary>
	public Transform[] appearPositions;

	public GameObject spreadAttackShot;

	public GameObject tentacleAttackShot;

	public float shotSpeed = 30f;

	/// <summary>
	/// Objects whose tags are cleared on defeat, so tag lookups no longer find them.
	/// </summary>
	public GameObject[] lockonPoint;

	private GameObject target;

	private Material material;

	private Color defaultColor;

	private EnemyCommon common;

	/// <summary>
	/// Index into appearPositions of where the boss stands; set by Appear and RandomPosition, read
	/// by tentacleAttack.
	/// </summary>
	private int positionID;

	private bool damaging;

	public virtual void Start()
	{
		common = (EnemyCommon)GetComponent(typeof(EnemyCommon));
		// Hit points start full on each Start, whatever EnemyCommon held before.
		common.hp = common.maxHP;
		material = transform.Find("Armature/boss4").renderer.material;
		// Kept so the rim color can be restored after a hit flash and on defeat.
		defaultColor = material.GetColor("_RimColor");
		target = GameObject.FindWithTag("Player");
		// Blow and Down hold their last frame until another CrossFade; Beat loops for the whole
		// tentacle attack.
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
		// Random.value can return 1, giving Length, so the next check clamps to the last index;
		// with 4 positions, 1.0 × 4 = 4 becomes 3.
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
		// A roll below repositionBound repositions, below 0.7 spreads, else tentacle. At 50%
		// health that is 10/60/30 percent; below 30% the second check overrides to 0.5, giving
		// 50/20/30.
		double roll = UnityEngine.Random.value;
		float repositionBound = 0.2f;
		float spreadBound = 0.7f;
		if (!(common.hp >= common.maxHP * 0.6f))
		{
			repositionBound = 0.1f;
		}
		if (!(common.hp >= common.maxHP * 0.3f))
		{
			repositionBound = 0.5f;
		}
		if (!(roll >= (double)repositionBound))
		{
			StartCoroutine_Auto(RandomPosition());
		}
		else if (!(roll >= (double)spreadBound))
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
		// Sinks 100 units over 3 seconds while the base color fades to zero in 1 second.
		Hashtable sinkArgs = new Hash();
		sinkArgs.Add("y", -100);
		sinkArgs.Add("time", 3f);
		sinkArgs.Add("easetype", iTween.EaseType.easeInCubic);
		sinkArgs.Add("space", "world");
		iTween.MoveAdd(gameObject, sinkArgs);
		Hashtable sinkFadeArgs = new Hash();
		sinkFadeArgs.Add("name", "baseColorD");
		sinkFadeArgs.Add("namedcolorvalue", "_BaseColor");
		sinkFadeArgs.Add("color", new Color(0f, 0f, 0f, 0f));
		sinkFadeArgs.Add("time", 1f);
		iTween.ColorTo(gameObject, sinkFadeArgs);
		// Waits half a second past the 3-second sink so the move tween has ended before the boss
		// is moved.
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
		// Places the boss 100 units under the new spot so the 100-unit rise ends exactly on it.
		Vector3 loweredPosition = transform.position;
		loweredPosition.y = transform.position.y - 100f;
		transform.position = loweredPosition;
		Hashtable riseFadeArgs = new Hash();
		riseFadeArgs.Add("name", "baseColorD");
		riseFadeArgs.Add("namedcolorvalue", "_BaseColor");
		riseFadeArgs.Add("color", new Color(0f, 0f, 0f, 0f));
		riseFadeArgs.Add("time", 1f);
		iTween.ColorTo(gameObject, riseFadeArgs);
		Hashtable riseArgs = new Hash();
		riseArgs.Add("y", 100);
		riseArgs.Add("time", 3f);
		riseArgs.Add("easetype", iTween.EaseType.easeInCubic);
		riseArgs.Add("space", "world");
		// iTween calls ActionSelect on this object when the rise ends, continuing the action loop
		// after this coroutine has returned.
		riseArgs.Add("onComplete", "ActionSelect");
		iTween.MoveAdd(gameObject, riseArgs);
	}

	public virtual IEnumerator SpreadAttack()
	{
		animation.CrossFade("Boss4Blow");
		ColorAppear();
		yield return new WaitForSeconds(1f);
		// 6 shots at full health, 8 below 75%, 10 below 25%; with 0.5 s between shots and 1 s
		// waits either side, 6 shots take about 5 s.
		int shotNum = 6;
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
			Vector3 aim = target.transform.position - position;
			aim.Normalize();
			// Jitters the unit aim by up to ±0.05 on x and y; aim is not renormalized, so shot
			// speed stays near shotSpeed rather than exactly on it.
			aim += new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0f) * 0.1f;
			Quaternion shotRotation = Quaternion.LookRotation(aim);
			GameObject shot = InstanceManager.GetEntity().Inst(spreadAttackShot, position, shotRotation);
			shot.rigidbody.velocity = aim * shotSpeed;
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
		// 2 shots at full health, 4 below 75%, 8 below 50%.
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
			// Starting at the current index forces at least one draw; redraws reject the boss's
			// own spot and the value Length that Random.value = 1 can give.
			int slot = positionID;
			while (slot == positionID || slot == appearPositions.Length)
			{
				slot = (int)(UnityEngine.Random.value * appearPositions.Length);
			}
			// Spawns within ±5 units in x and z of another spot, at a fixed height of -2.
			Vector3 spawnPos = appearPositions[slot].position + new Vector3(UnityEngine.Random.value - 0.5f, 0f, UnityEngine.Random.value - 0.5f) * 10f;
			spawnPos.y = -2f;
			GameObject shot = InstanceManager.GetEntity().Inst(tentacleAttackShot, spawnPos, Quaternion.identity);
			// Launch velocity is 100 upward with up to ±25 sideways in x and z.
			shot.rigidbody.velocity = new Vector3(UnityEngine.Random.value - 0.5f, 2f, UnityEngine.Random.value - 0.5f) * 50f;
			yield return new WaitForSeconds(1.5f);
		}
		animation.CrossFade("Boss4Idle");
		yield return new WaitForSeconds(5f);
		ActionSelect();
	}

	public virtual IEnumerator Disapper()
	{
		// Restores the rim color, which an interrupted hit flash can leave yellow.
		material.SetColor("_RimColor", defaultColor);
		GameObject exp = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion5"), transform.position, Quaternion.identity);
		// Parented to the armature root so the explosion moves with it.
		exp.transform.parent = transform.Find("Armature/root");
		((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
		// Halts tweens such as a rise in progress, whose onComplete would otherwise call
		// ActionSelect again.
		iTween.Stop(gameObject);
		animation.CrossFade("Boss4Down");
		for (int i = 0; i < lockonPoint.Length; i++)
		{
			// Empty tags so these points no longer match a tag search.
			lockonPoint[i].tag = string.Empty;
		}
		yield return new WaitForSeconds(10f);
		// The body stays for the 10-second down animation, then it and all its children are
		// deactivated.
		gameObject.SetActiveRecursively(false);
	}

	public virtual IEnumerator ApplyDamage(Hashtable info)
	{
		if (common.hp > 0)
		{
			// info must hold a numeric "damage" entry.
			double damage = RuntimeServices.UnboxDouble(info["damage"]);
			common.hp = common.hp - damage;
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
				Hashtable flashArgs = new Hash();
				flashArgs.Add("name", "baseColorU");
				flashArgs.Add("namedcolorvalue", "_BaseColor");
				flashArgs.Add("color", new Color(1f, 1f, 1f, 1f));
				flashArgs.Add("time", 0.2f);
				iTween.ColorTo(gameObject, flashArgs);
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
