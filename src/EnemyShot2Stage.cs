/*
 * Flies a shot that, once its lifetime runs out, is replaced by a faster second shot on the same
 * course, unless damage destroys it first. Each enable reruns Init, which resets hp, velocity and
 * the countdown, then after one frame starts a trail-particle loop and a warning loop. The warning
 * loop marks where the shot will cross the z = 0 plane. Update counts the lifetime down and, once
 * it drops below zero, spawns the second shot and deactivates this one.
 */
using System;using System.Collections;using Boo.Lang.Runtime;using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Enemy Attack/Enemy Shot 2Stage")]
[RequireComponent(typeof(Rigidbody))]
public class EnemyShot2Stage : MonoBehaviour
{
	public double maxHP = 5f;
	public double hp = 5f;
	public double livingTime = 10f;
	public Vector3 initialVelocity;
	public Rigidbody generateShot;
	public double boostRate;
	public GlobalParticleSystem globalParticleSystem;
	public GlobalParticleSystem destroyParticleSystem;
	private double livingLeftTime;
	private SphereCollider sphreCollider;
	public virtual void OnEnable()
	{
		StartCoroutine_Auto(Init());
	}

	public virtual void OnDisable()
	{
		// Ends the particle and warning loops so that a re-enabled shot starts them afresh from
		// Init.
		StopAllCoroutines();
	}

	public virtual IEnumerator Init()
	{
		hp = maxHP;
		this.rigidbody.velocity = initialVelocity;
		livingLeftTime = livingTime;
		sphreCollider = (SphereCollider)this.GetComponent(typeof(SphereCollider));
		yield return null;
		StartCoroutine(ParticleEmit());
		StartCoroutine(Warning());
	}

	public virtual void Update()
	{
		livingLeftTime -= Time.deltaTime;
		if ((livingLeftTime < 0))
		{
			GameObject bullet;
			// The second shot keeps the current direction, scaled: a velocity of (0,0,-10) with
			// boostRate 2 becomes (0,0,-20).
			Vector3 velocity = this.rigidbody.velocity * ((float)boostRate);
			bullet = InstanceManager.GetEntity().Inst(generateShot.gameObject, this.transform.position, this.transform.rotation);
			bullet.rigidbody.velocity = velocity;
			this.gameObject.SetActiveRecursively(false);
		}
	}

	public virtual void ApplyDamage(Hashtable info)
	{
		double damage = (RuntimeServices.UnboxDouble(info["damage"]));
		hp -= damage;
		if ((hp <= 0))
		{
			GlobalParticleManager.GetEntity().Emit(destroyParticleSystem.gameObject, -1, this.transform.position, this.transform.rotation);
			this.gameObject.SetActiveRecursively(false);
		}
	}

	public virtual IEnumerator ParticleEmit()
	{
		while (true)
		{
			if ((livingLeftTime > 0) && globalParticleSystem)
			{
				GlobalParticleManager.GetEntity().Emit(globalParticleSystem.gameObject, -1, this.transform.position, this.transform.rotation);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public virtual IEnumerator Warning()
	{
		yield return new WaitForSeconds(0.1f);
		bool firstWarning = true;
		while (true)
		{
			if ((this.rigidbody.velocity.z < 0))
			{
				double dz = -this.transform.position.z;
				// Time until z reaches 0: at z = 15 with a z velocity of -5, dz = -15 and dt = 3,
				// so the impact lies 3 s of travel ahead. dt is positive only while the shot is
				// still on the positive-z side.
				double dt = dz / this.rigidbody.velocity.z;
				if ((dt > 0))
				{
					Vector3 impact = this.transform.position + (((float)dt) * this.rigidbody.velocity);
					float size = 1f;
					if (sphreCollider)
					{
						// The marker scales with the collider; a radius of 0.6 gives size 2.
						size = sphreCollider.radius / 0.3f;
					}
					if (firstWarning)
					{
						GlobalParticleManager.GetEntity().AddParticle((GameObject)Resources.Load("Global Warning Plane First"), impact, Vector3.zero, new Color(1, 0, 0), size * 2);
						firstWarning = false;
					}
					else
					{
						// The marker grows more opaque as the shot nears the plane; from 30 or
						// more above it, alpha is 0.
						Color color = new Color(1, 0, 0, Mathf.Lerp(0, 1, (float)(1f + (dz / 30))));
						GlobalParticleManager.GetEntity().AddParticle((GameObject)Resources.Load("Global Warning Plane"), impact, Vector3.zero, color, size);
					}
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	public virtual void Main()
	{
	}

}
