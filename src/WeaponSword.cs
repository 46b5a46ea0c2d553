/*
 * Drives a blade weapon: each frame it crossfades between activate and idle animations, turning
 * the blade particles on or off with them, and Fire triggers a swing, waits delay seconds, then
 * spawns a shot toward the single locked target with WeaponCommon's damage rate.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (WeaponCommon))]
[AddComponentMenu("Game/Player Weapon/Weapon Sword")]
[RequireComponent (typeof (SingleLockOn))]
public class WeaponSword : MonoBehaviour
{
	public float delay = 0.3f;
	public GameObject shot;
	public ParticleSystem bladePS;

	WeaponCommon common;
	SingleLockOn lockon;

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
	        // The particle system changes state only when the animation switches, not every frame.
	        if (!animation.IsPlaying("WpnSwdActivate")) {
	            animation.CrossFade ("WpnSwdActivate");
				bladePS.Play();
	        }
		} else {
	        if (!animation.IsPlaying("WpnSwdIdle")) {
	            animation.CrossFade ("WpnSwdIdle");
				bladePS.Stop();
	        }
		}
    }
	
	public IEnumerator Fire ()
	{
		common.Fired();

		// Notifies the object three levels up; no receiver is required.
		transform.parent.parent.parent.SendMessage("Swing", SendMessageOptions.DontRequireReceiver);

		Vector3 shotDir = new Vector3();
		Transform target = lockon.GetTarget();
		// A target is required here; a null from GetTarget is not handled.
		shotDir = target.transform.position - transform.position;

		yield return new WaitForSeconds(delay);
	
		// Only enemies are re-aimed after the delay; other targets keep the direction taken before
		// the wait.
		if (target.tag == "Enemy") {
			shotDir = target.transform.position - transform.position;
		}

		GameObject ishot = InstanceManager.GetEntity().Inst(shot, transform.position, Quaternion.LookRotation(shotDir));
		ishot.SendMessage("SetDamageRate", common.GetDamageRate());
	}

	public void Main ()
	{
	}
}
