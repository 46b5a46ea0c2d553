// A bomb shot that homes on its target as ShotHomingLaser does.
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Game/Player Attack/Shot Homing Bom")]
public class ShotHomingBom : ShotBom
{
	public double homingForce;

	private Transform target;

	public ShotHomingBom()
	{
		homingForce = 2.0f;
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		// The same pull as ShotHomingLaser: homingForce * 100 per second toward the target.
		if (target && target.gameObject.active)
			rigidbody.AddForce((target.position - transform.position).normalized * (float)(homingForce * 100 * Time.fixedDeltaTime));
	}

	public virtual void SetTarget(Transform tgt)
	{
		target = tgt;
	}
}
