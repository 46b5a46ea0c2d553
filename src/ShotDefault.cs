// The Spear's shot.
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Game/Player Attack/Shot Default")]
public class ShotDefault : MonoBehaviour
{
	public double initialSpeed;
	public double damage;
	public double livingTime;
	public float damageRate;

	private double livingLeftTime;

	public ShotDefault()
	{
		// At these defaults the shot moves 100 units a second and is deactivated after 2 seconds
		// if it hits nothing.
		initialSpeed = 100.0f;
		damage = 5.0f;
		livingTime = 2.0f;
		damageRate = 1.0f;
	}

	public virtual void OnEnable()
	{
		livingLeftTime = livingTime;
		// Set on every enable, so a pooled shot reused by InstanceManager restarts with full life
		// and speed along its new forward.
		rigidbody.velocity = transform.forward * (float)initialSpeed;
	}

	public virtual void FixedUpdate()
	{
		livingLeftTime -= Time.fixedDeltaTime;
		if (livingLeftTime < 0) gameObject.SetActiveRecursively(false);
	}

	public virtual void SetDamageRate(double rate)
	{
		damageRate = (float)rate;
	}

	public virtual void OnTriggerEnter(Collider Trigger)
	{
		// Only enabled colliders tagged Enemy or Level stop the shot; it passes through other
		// triggers.
		if ((Trigger.tag == "Enemy" || Trigger.tag == "Level") && Trigger.enabled)
		{
			Trigger.SendMessage("ApplyDamage", new Hash { {"damage", damage * damageRate} }, SendMessageOptions.DontRequireReceiver);
			gameObject.SetActiveRecursively(false);
		}
	}
}
