/*
 * Fires a pair of whip shots at the single locked target: each Fire spawns one shot ahead-right
 * and one ahead-left of the weapon, both aimed at the target with random scatter, hands each the
 * target and WeaponCommon's damage rate, then reports the shot to WeaponCommon. Update only keeps
 * the activate or idle animation playing according to the weapon's activation state.
 */
using UnityEngine;

[RequireComponent (typeof (WeaponCommon))]
[RequireComponent (typeof (SingleLockOn))]
[AddComponentMenu("Game/Player Weapon/Weapon Whip")]
public class WeaponWhip : MonoBehaviour
{
	WeaponCommon common;
	SingleLockOn lockon;

	double maxAutoSightC;

	public GameObject shotWhip;

	// Use this for initialization
	public void Start ()
	{
		common = GetComponent(typeof(WeaponCommon)) as WeaponCommon;
		lockon = GetComponent(typeof(SingleLockOn)) as SingleLockOn;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (common.IsActivated()) {
	        if (!animation.IsPlaying("WpnWhpActivate")) {
	            animation.CrossFade ("WpnWhpActivate");
	        }
		} else {
	        if (!animation.IsPlaying("WpnWhpIdle")) {
	            animation.CrossFade ("WpnWhpIdle");
	        }
		}
    }
	
	public void Fire ()
	{
		Transform target = lockon.GetTarget();

		// Spawn offsets in local space: one unit to each side and 3.3 units forward, converted to
		// world directions.
		Vector3 rdir = transform.TransformDirection(new Vector3(1,0,3.3f));
		Vector3 ldir = transform.TransformDirection(new Vector3(-1,0,3.3f));

		Vector3 rightAim = transform.TransformDirection(Vector3.forward);

		Vector3 leftAim = rightAim;
		// A target is required here; a null from GetTarget is not handled.
		rightAim = target.transform.position - transform.position;
		rightAim.Normalize();
		leftAim = rightAim;
		// Each aim gets its own random offset of length 0.8, so the two whips diverge from the
		// exact line to the target.
		rightAim += 0.8f * Random.onUnitSphere;
		leftAim += 0.8f * Random.onUnitSphere;

		GameObject whipr = InstanceManager.GetEntity().Inst(shotWhip, transform.position + rdir, Quaternion.LookRotation(rightAim));
		GameObject whipw = InstanceManager.GetEntity().Inst(shotWhip, transform.position + ldir, Quaternion.LookRotation(leftAim));

		ShotWhip wr = whipr.GetComponent(typeof(ShotWhip)) as ShotWhip;
		ShotWhip wl = whipw.GetComponent(typeof(ShotWhip)) as ShotWhip;
		wr.SetTarget(target);
		wr.SetDamageRate(common.GetDamageRate());
		wl.SetTarget(target);
		wl.SetDamageRate(common.GetDamageRate());

		common.Fired();
	}

	public void Main ()
	{
	}
}
