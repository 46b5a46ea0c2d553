/*
 * Stores a skin's name, material and three rate multipliers that default to 1, and has no
 * per-frame behavior.
 */
using UnityEngine;

[AddComponentMenu("Game/Player Weapon/Skin Common")]
public class SkinCommon : MonoBehaviour
{
	public string skinName;
	public double powerRate = 1.0f;
	public double shieldRate = 1.0f;
	public double regenerationRate = 1.0f;

	public Material skinMaterial = null;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}
}
