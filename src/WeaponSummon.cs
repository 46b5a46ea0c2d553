/*
 * Runs a summoned-creature weapon: when fired it nudges the creature toward the first locked
 * target and, every burstInterval seconds, launches burstNum homing lasers spread across the
 * living targets until none remain. Targets come from MultiLockOn once per Fire call, and
 * WeaponCommon supplies damage rate and is told of each shot. The firing flag keeps a single burst
 * loop running, so repeated Fire calls only move the creature.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (MultiLockOn))]
[RequireComponent (typeof (WeaponCommon))]
[AddComponentMenu("Game/Player Weapon/Weapon Clione")]
public class WeaponSummon : MonoBehaviour
{
	public GameObject clione;
	public ShotHomingLaser hominglaser;

	public int burstNum = 5;
	public double burstInterval = 2.0;

	WeaponCommon common;
	MultiLockOn lockon;
	bool firing = false;
	bool independent = false;

	// Use this for initialization
	public void Start ()
	{
		common = GetComponent(typeof(WeaponCommon)) as WeaponCommon;
		lockon = GetComponent(typeof(MultiLockOn)) as MultiLockOn;

		// Layer 10 with additive blending keeps the looping wait motion layered under the attack
		// and activate clips.
		AnimationState m_state = clione.animation["WpnClnWait"];
		m_state.layer = 10;
		m_state.blendMode = AnimationBlendMode.Additive;
		m_state.wrapMode = WrapMode.Loop;
		m_state.enabled = true;
		clione.animation.Play("WpnClnWait");
	}
	
	public IEnumerator Fire ()
	{
		Transform[] targets = lockon.GetTargets();
		if (targets.Length > 0 && targets[0] != null) {
			common.Fired();

			// Offset is flattened to the XY plane and capped at 3 units, e.g. (6,0,0) becomes
			// (3,0,0), before the 2-second move.
			Vector3 posAdd = targets[0].position - clione.transform.position;
			posAdd.z = 0;
			if (posAdd.magnitude > 3) {
				posAdd.Normalize();
				posAdd = 3 * posAdd;
			}
			iTween.MoveAdd(clione,	iTween.Hash(
				"amount", posAdd,
				"time", 2.0f
			));
		}

		// A loop is already running; it keeps using the target array captured by its own call.
		if (firing == true) {
			yield break;
		}
		firing = true;

		for (;;) {
			Vector3 shotPos = clione.transform.position;
			Quaternion shotRot = clione.transform.rotation;
			int shotNum = 0;
			
			//check if any target in array is alive
			bool targetExit = false;
			for (int t = 0; t < targets.Length; t++) {
				if ( targets[t] && targets[t].gameObject.active) {
					targetExit = true;
					break;
				}
			}
			
			// Knowing at least one target is alive guarantees the skip loop below ends.
			if (targetExit) {

				//roll targets (cyclic)
				int tgt = 0;
				for (int i = 0; i < burstNum; i++) {

					//if target is dead, move next target
					while (targets[tgt] == null || !targets[tgt].gameObject.active) {
						tgt++;
						if (tgt >= targets.Length) {
							tgt = 0;
						}
					}

					//instantiate shot (homing laser)
					GameObject shot = InstanceManager.GetEntity().Inst(hominglaser.gameObject, shotPos, shotRot);
					ShotHomingLaser shl = shot.GetComponent(typeof(ShotHomingLaser)) as ShotHomingLaser;

					//set initial angle
					float theta = 15.708f * i / burstNum;
					shl.initialVelocity.x = Mathf.Sin(theta) * 10f;
					shl.initialVelocity.y = 10;
					shl.initialVelocity.z = Mathf.Cos(theta) * 10f;

					//attach target
					shl.SetTarget(targets[tgt]);

					//exchange data
					shl.SetDamageRate(common.GetDamageRate());

					// Advance after each shot so lasers spread over targets, wrapping to the
					// start.
					tgt++;
					if (tgt >= targets.Length) {
						tgt = 0;
					}
				}

				// play attack anim
				clione.animation.Rewind("WpnClnAttack");
				clione.animation.CrossFade("WpnClnAttack");

			} else {
				break;
			}

			yield return new WaitForSeconds((float)burstInterval);
		}

		firing = false;
	}

	// called from WeaponManager
	public void WeaponActivatChanged(bool isActive)
	{
		if (isActive) {
			clione.animation["WpnClnActivate"].time = 0;
			clione.animation.CrossFade("WpnClnActivate");

			// The creature is detached and straightened only on the first activation; later
			// activations just replay the clip.
			if (!independent) {

				// detach from parent
				clione.transform.parent = null;
				independent = true;
				iTween.RotateTo(clione,	iTween.Hash(
					"rotation", Vector3.zero,
					"time", 1f
				));
			}
		}
	}

	public void OnDestroy()
	{
		// A detached creature is no longer under this object, so it is destroyed here explicitly.
		if (clione) {
			Destroy(clione);
		}
	}

	public void Main ()
	{
	}
}
