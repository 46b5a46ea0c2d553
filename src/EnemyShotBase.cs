/*
 * Runs a timed turret that fires aimed shots at the object tagged Player until its lifetime ends
 * or its hp is spent. It then stops emitting particles and deactivates after 2 s. Init, rerun on
 * each enable, resets hp, starts the firing loop and waits liveTime before starting the fade-out.
 */
using System;using System.Collections;using Boo.Lang.Runtime;using UnityEngine;using Random = UnityEngine.Random;

[Serializable]
[AddComponentMenu("Game/Player Attack/Enemy Shot Base")]
public class EnemyShotBase : MonoBehaviour
{
	public float attackRate = 0.5f;
	public float attackError = 0.1f;
	public float attackSpeed = 30f;
	public double maxHP = 10f;
	public double hp = 10f;
	public double liveTime = 10f;
	public double delay;
	public GameObject generateShot;
	private GameObject target;
	public virtual void OnEnable()
	{
		StartCoroutine_Auto(Init());
	}

	public virtual void OnDisable()
	{
		StopAllCoroutines();
		iTween.Stop(gameObject);
	}

	public virtual IEnumerator Init()
	{
		hp = maxHP;
		target = GameObject.FindWithTag("Player");
		StartCoroutine("Attack");
		this.particleSystem.enableEmission = true;
		this.particleSystem.Play();
		yield return new WaitForSeconds((float)liveTime);
		StartCoroutine_Auto(Disapper());
	}

	public virtual IEnumerator Attack()
	{
		yield return new WaitForSeconds((float)delay);
		while (true)
		{
			yield return new WaitForSeconds(attackRate);
			// Firing ends for good once the target is gone or the turret is destroyed.
			if (!target || (hp <= 0))
			{
				break;
			}
			Vector3 delta = target.transform.position - this.transform.position;
			delta.Normalize();
			// Error is added after normalising, so with attackError 0.1 x and y each shift by up
			// to about 0.05, and the shot's speed differs slightly from attackSpeed.
			delta += ((new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0)) * attackError);
			GameObject shot = InstanceManager.GetEntity().Inst(generateShot, this.transform.position, Quaternion.identity);
			shot.rigidbody.velocity = delta * attackSpeed;
		}
	}

	public virtual IEnumerator Disapper()
	{
		this.particleSystem.enableEmission = false;
		yield return new WaitForSeconds(2f);
		this.gameObject.SetActiveRecursively(false);
	}

	public virtual void ApplyDamage(Hashtable info)
	{
		double damage = (RuntimeServices.UnboxDouble(info["damage"]));
		hp -= damage;
		if ((hp <= 0))
		{
			StartCoroutine_Auto(Disapper());
		}
	}

	public virtual void Main()
	{
	}

}
