/*
 * A shield that scales in on enable, then cycles between full size and zero using chained tweens.
 * It absorbs damage and flashes when hit. When its points run out it emits a break effect and
 * deactivates. Re-enabling it runs Init again, which refills the points and restarts the cycle.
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
[AddComponentMenu("Game/AI/Enemy Shield A")]
public class EnemyShieldA : MonoBehaviour
{
	public double maxShieldPoint = 10F;
	public double liveTime = 3F;
	public double reliveTime = 2F;
	public GameObject materialObject;
	public GlobalParticleSystem breakGlobalParticleSystem;
	private double shiledPoint;
	private Material material;
	private Color defaultColor;
	/// <summary>
	/// A negative x marks that the full scale has not been recorded yet.
	/// </summary>
	private Vector3 defaultScale = new Vector3(-1, -1, -1);
	private bool damaging;
	public virtual new void OnEnable()
	{
		Init();
	}

	public virtual new void OnDisable()
	{
		StopAllCoroutines();
		iTween.Stop(gameObject, true);
		material.SetColor("_Color", defaultColor);
	}

	public virtual new void Init()
	{
		shiledPoint = maxShieldPoint;
		damaging = false;
		material = materialObject.renderer.material;
		defaultColor = material.GetColor("_Color");
		// The scale is recorded only on the first Init. Later enables happen after the scale has
		// been tweened or set to zero, so reading it then would not give the full size.
		if ((!(defaultScale.x >= 0)))
		{
			defaultScale = gameObject.transform.localScale;
		}
		gameObject.transform.localScale = new Vector3(0, 0, 0);
		Hash tweenArgs;
		tweenArgs = new Hash();
		tweenArgs.Add("time", 0.5F);
		tweenArgs.Add("scale", defaultScale);
		iTween.ScaleTo(gameObject, tweenArgs);
		// Invalid's shrink starts alongside the 0.5 s grow but waits liveTime before running.
		Invalid();
	}

	public virtual new void Invalid()
	{
		// With liveTime at zero or below, the shield stays at full size and never cycles.
		if (!(liveTime <= 0))
		{
			Hash tweenArgs;
			tweenArgs = new Hash();
			tweenArgs.Add("time", 1F);
			tweenArgs.Add("delay", liveTime);
			tweenArgs.Add("scale", Vector3.zero);
			// Each tween's onComplete names the other method. Invalid shrinks over 1 s after
			// liveTime, then Revalid grows back over 0.5 s after reliveTime, and the cycle
			// repeats.
			tweenArgs.Add("onComplete", "Revalid");
			iTween.ScaleTo(gameObject, tweenArgs);
		}
	}

	public virtual new void Revalid()
	{
		// With reliveTime at zero or below, the shield stays shrunk until it is disabled and
		// enabled again.
		if (!(reliveTime <= 0))
		{
			Hash tweenArgs;
			tweenArgs = new Hash();
			tweenArgs.Add("time", 0.5F);
			tweenArgs.Add("delay", reliveTime);
			tweenArgs.Add("scale", defaultScale);
			tweenArgs.Add("onComplete", "Invalid");
			iTween.ScaleTo(gameObject, tweenArgs);
		}
	}

	public virtual IEnumerator ApplyDamage(Hashtable info)
	{
		if (shiledPoint > 0)
		{
			double damage;
			damage = Boo.Lang.Runtime.RuntimeServices.UnboxDouble(info["damage"]);
			// For example, with 10 points and hits of 4, the points go to 6, then 2, then -2, and
			// the shield breaks on the third hit.
			shiledPoint -= damage;
			if (!(shiledPoint > 0))
			{
				GlobalParticleManager.GetEntity().Emit(breakGlobalParticleSystem.gameObject, -1, transform.position, Quaternion.identity);
				// Deactivating triggers OnDisable, which stops the tweens and flash and restores
				// the colour.
				Disapper();
			}
			// A breaking hit does not flash.
			if (!damaging && shiledPoint > 0)
			{
				damaging = true;
				material.SetColor("_Color", new Color(1, 1, 0, 0.5F));
				yield return new WaitForSeconds(0.1F);
				material.SetColor("_Color", defaultColor);
				yield return new WaitForSeconds(0.05F);
				damaging = false;
			}
		}
	}

	public virtual new void Disapper()
	{
		gameObject.SetActiveRecursively(false);
	}
}
