/*
 * Holds weapon components and seven per-level float arrays, all set in the inspector, with no
 * logic of its own.
 */
using UnityEngine;

[AddComponentMenu("Game/Player Weapon/Class")]
public class ClassWeapon : MonoBehaviour
{
	public WeaponCommon[] weapons;
	public float[] acqProbabilityLv1;
	public float[] acqProbabilityLv2;
	public float[] acqProbabilityLv3;
	public float[] acqProbabilityLv4;
	public float[] acqProbabilityLv5;
	public float[] acqProbabilityLv6;
	public float[] acqProbabilityLv7;

	public virtual void Start() {
	}
}
