/*
 * Runs a boss fight. Start refills hp, waits, turns and slides the boss, then repeats two attack
 * phases while hp stays above zero. NoticeHit lowers the hp kept in the sibling EnemyCommon and
 * flashes the material red. Update reads the same hp each frame to switch on objects at set
 * fractions. When a hit empties hp, NoticeHit stops this component's coroutines and starts
 * Disapper, which explodes, scores and changes scene.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;
using Boo.Lang.Procedural;
using Boo.Lang.Serialization;
using Boo.Lang.Compiler;
using Boo.Lang.PatternMatching;
using UnityScript.Lang;
[Serializable]
[AddComponentMenu("Game/AI/BossF")]
public class BossFControl : MonoBehaviour
{
	/// <summary>
	/// Seconds Start waits before turning. attackDelay is the further wait after the turn and slide
	/// begin, before the first attack.
	/// </summary>
	public double rotationDelay = 40F;
	public double attackDelay = 20F;
	public GameObject target;
	public GameObject eye;
	public GameObject shiel;
	public GameObject attack1;
	public GameObject attack2;
	public ParticleSystem attack2Particle;
	public GameObject activation10;
	public GameObject activation50;
	public GameObject activation75;
	public GameObject activation100;
	public string afterLevel = "Level10-Ending1";
	private Material material;
	private Color defaultColor;
	private EnemyCommon common;
	private bool damaging;
	public virtual new IEnumerator Start()
	{
		// Any hp set in the inspector is replaced by maxHP here. The material and its base colour
		// are cached for the hit flash and for Disapper.
		common = ((EnemyCommon)(GetComponent(typeof(EnemyCommon))));
		common.hp = common.maxHP;
		material = transform.Find("Armature/bossI").renderer.material;
		defaultColor = material.GetColor("_BaseColor");
		yield return new WaitForSeconds(((float)rotationDelay));
		animation.CrossFade("BossIFight");
		Hash tweenArgs;
		tweenArgs = new Hash();
		tweenArgs.Add("time", 30F);
		tweenArgs.Add("y", 180F);
		tweenArgs.Add("islocal", true);
		tweenArgs.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.RotateTo(gameObject, tweenArgs);
		iTween.MoveAdd(gameObject, new Vector3(15, 0, 0), 30F);
		yield return new WaitForSeconds(((float)attackDelay));
		// hp is checked only between full cycles. A killing hit ends the loop sooner because
		// NoticeHit calls StopAllCoroutines.
		while (common.hp > 0)
		{
			int i;
				  i = 0;
				  while (i < 3)
				  {
					  Vector3 shotPos;
							shotPos = eye.transform.position;
							Vector3 delta;
							delta = (target.transform.position - shotPos);
							delta.Normalize();
							Quaternion rot;
							rot = Quaternion.LookRotation(delta);
							GameObject shot;
							shot = InstanceManager.GetEntity().Inst(attack1, shotPos, rot);
							// The shot moves at 150 along the aim, plus a random offset of up to
							// 100, so shots scatter around the target.
							shot.rigidbody.velocity = ((delta * 150F) + (UnityEngine.Random.insideUnitSphere * 100F));
							yield return new WaitForSeconds(3F);
					  i++;
				  }
				  attack2Particle.Play();
				  yield return new WaitForSeconds(5F);
				  animation.CrossFade("BossIFight");
				  yield return new WaitForSeconds(1F);
				  int k;
				  k = 0;
				  while (k < 5)
				  {
					  Vector3 shotPos2;
							shotPos2 = eye.transform.position;
							Vector3 tgtPos;
							tgtPos = target.transform.position;
							double dummyTgtRate;
							// The chance to aim at a decoy point instead of the target equals the
							// hp fraction. At 60 of 100 hp, each of the five shots has a 60%
							// chance, so decoys thin out as the boss weakens.
							dummyTgtRate = (common.hp / common.maxHP);
							if ((UnityEngine.Random.value < ((float)dummyTgtRate)))
							{
								tgtPos = new Vector3((-20 - (20 * UnityEngine.Random.value)), UnityEngine.Random.value * 10, 0F);
							}
							Vector3 delta2;
							delta2 = (tgtPos - shotPos2);
							delta2.Normalize();
							Quaternion rot2;
							rot2 = Quaternion.LookRotation(delta2);
							// A red warning marker shows the aim point one second before the shot
							// spawns. The shot gets only a rotation here, no velocity.
							GlobalParticleManager.GetEntity().AddParticle((GameObject)Resources.Load("Global Warning Plane"), tgtPos, Vector3.zero, Color.red, 5F);
							yield return new WaitForSeconds(1F);
							GameObject shot2;
							shot2 = InstanceManager.GetEntity().Inst(attack2, shotPos2, rot2);
							yield return new WaitForSeconds(1F);
					  k++;
				  }
				  attack2Particle.Stop();
		}
	}

	public virtual new void Update()
	{
		double checkHP;
		// For example, hp 40 of 100 gives 0.4, which is below 0.99 and 0.5 but not 0.25, so
		// activation10 and activation50 turn on. Objects are only ever switched on here.
		checkHP = (common.hp / common.maxHP);
		if (!(checkHP >= 0.990000009536743))
		{
			if (activation10 && !activation10.active)
			{
				activation10.active = true;
			}
		}
		if (!(checkHP >= 0.5))
		{
			if (activation50 && !activation50.active)
			{
				activation50.active = true;
			}
		}
		if (!(checkHP >= 0.25))
		{
			if (activation75 && !activation75.active)
			{
				activation75.active = true;
			}
		}
	}

	public virtual IEnumerator Disapper()
	{
		// Restores the base colour in case StopAllCoroutines cut a red flash short.
		material.SetColor("_BaseColor", defaultColor);
		GameObject exp;
		exp = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion15(final)"), eye.transform.position, Quaternion.identity);
		common.Defeated();
		iTween.Stop(gameObject);
		// Waits 8 s before activation100 turns on, then 7 s more before the scene changes.
		yield return new WaitForSeconds(((float)8));
		activation100.active = true;
		yield return new WaitForSeconds(((float)7));
		gameObject.SetActiveRecursively(false);
		GameManager.Instance.GoToNextScene(afterLevel);
	}

	public virtual IEnumerator NoticeHit(Hashtable info)
	{
		if (common.hp > 0)
		{
			double damage;
			damage = Boo.Lang.Runtime.RuntimeServices.UnboxDouble(info["damage"]);
			common.hp = (common.hp - damage);
			if (!(common.hp > 0))
			{
				// Turning the collider off keeps further hits from reaching the boss during its
				// death sequence.
				collider.enabled = false;
				StopAllCoroutines();
				StartCoroutine_Auto(Disapper());
			}
			// The flag keeps flashes from overlapping: red for 0.1 s, then a 0.05 s gap before the
			// next flash can start. A killing hit does not flash.
			if (!damaging && common.hp > 0)
			{
				damaging = true;
				material.SetColor("_BaseColor", Color.red);
				yield return new WaitForSeconds(0.1F);
				material.SetColor("_BaseColor", defaultColor);
				yield return new WaitForSeconds(0.05F);
				damaging = false;
			}
		}
	}
}
