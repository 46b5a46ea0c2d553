// A bomb shot that leaves its shockwave where it hits.
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Game/Player Attack/Shot Bom")]
public class ShotBom : MonoBehaviour
{
	public GameObject shot;
	public double initialSpeed;
	public double damage;
	public double livingTime;
	public float damageRate;

	private double livingLeftTime;

	public ShotBom()
	{
		initialSpeed = 50.0f;
		damage = 5.0f;
		livingTime = 3.0f;
		damageRate = 1.0f;
	}

	/// <summary>
	/// Runs each time the pool reuses the bomb: its life restarts at livingTime, and it flies along
	/// its forward at initialSpeed, 50 units a second by default.
	/// </summary>
	public virtual void OnEnable()
	{
		livingLeftTime = livingTime;
		rigidbody.velocity = transform.forward * (float)initialSpeed;
	}

	public virtual void FixedUpdate()
	{
		livingLeftTime -= Time.fixedDeltaTime;
		// Deactivating rather than destroying hands the bomb back to InstanceManager's pool.
		if (livingLeftTime < 0) gameObject.SetActiveRecursively(false);
	}

	public virtual void SetDamageRate(double rate)
	{
		damageRate = (float)rate;
	}

	public virtual void OnTriggerEnter(Collider Trigger)
	{
		if ((Trigger.tag == "Enemy" || Trigger.tag == "Level") && Trigger.enabled)
		{
			// Damage scales by the rate: 5 at a rate of 1.5 sends 7.5.
			Trigger.SendMessage("ApplyDamage", new Hash { {"damage", damage * damageRate} }, SendMessageOptions.DontRequireReceiver);
			// The shockwave from the pool appears at the point on the hit collider's bounds
			// nearest the bomb, and inherits the bomb's damage rate.
			GameObject wave = InstanceManager.GetEntity().Inst(shot, Trigger.ClosestPointOnBounds(transform.position), Quaternion.identity);
			wave.SendMessage("SetDamageRate", (double)damageRate);
			gameObject.SetActiveRecursively(false);
		}
	}
}
