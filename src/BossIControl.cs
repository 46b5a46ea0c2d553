/*
 * Drives a second boss on a fixed timeline. Start waits, turns the boss 180 degrees over 60 s,
 * fires ten aimed shots one second apart, then plays a laugh and a particle effect. After that it
 * fires attack2 at the target once per second with no end. Player attacks entering its trigger
 * only emit a hit particle.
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
[AddComponentMenu("Game/AI/BossI")]
public class BossIControl : MonoBehaviour
{
	public double rotationDelay = 50F;
	public double attackDelay = 40F;
	public GameObject target;
	public GameObject eye;
	public GameObject attack1;
	public GameObject attack2;
	public ParticleSystem attack2Particle;
	public GlobalParticleSystem hitGlobalParticleSystem;
	private bool damaging;
	public virtual new IEnumerator Start()
	{
		// The turn tween starts after rotationDelay. The first shot comes attackDelay seconds
		// later, while the 60 s turn may still be running.
		yield return new WaitForSeconds(((float)rotationDelay));
		Hash tweenArgs;
		tweenArgs = new Hash();
		tweenArgs.Add("time", 60F);
		tweenArgs.Add("y", 180F);
		tweenArgs.Add("islocal", true);
		tweenArgs.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.RotateTo(gameObject, tweenArgs);
		yield return new WaitForSeconds(((float)attackDelay));
		int i;
		i = 0;
		while (i < 10)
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
			// Aim speed is 150, plus a random offset of up to 100 for spread.
			shot.rigidbody.velocity = ((delta * 150F) + (UnityEngine.Random.insideUnitSphere * 100F));
			yield return new WaitForSeconds(1F);
			i++;
		}
		animation.CrossFade("BossILaugh");
		attack2Particle.Play();
		yield return new WaitForSeconds(5F);
		animation.CrossFade("BossIIdle");
		while(true)
		{
			Vector3 shotPos;
			shotPos = eye.transform.position;
			Vector3 delta;
			delta = (target.transform.position - shotPos);
			delta.Normalize();
			Quaternion rot;
			rot = Quaternion.LookRotation(delta);
			GameObject shot;
			// Each attack2 shot gets a position and a facing toward the target, but no velocity
			// here.
			shot = InstanceManager.GetEntity().Inst(attack2, shotPos, rot);
			yield return new WaitForSeconds(1F);
		}
	}

	public virtual new void Update()
	{
	}

	public virtual new void OnTriggerEnter(Collider Trigger)
	{
		if ((Trigger.tag == "Player Attack"))
		{
			if ((!damaging))
			{
				damaging = true;
				Vector3 dir;
				dir = (transform.position - Trigger.transform.position);
				dir.Normalize();
				// The particle spawns where the attack is and faces from the attack toward the
				// boss.
				GlobalParticleManager.GetEntity().Emit(hitGlobalParticleSystem.gameObject, -1, Trigger.transform.position, Quaternion.LookRotation(dir));
				damaging = false;
			}
		}
	}
}
