/*
 * Holds an inspector-set array of skin components, with no behavior.
 */
using UnityEngine;

[AddComponentMenu("Game/Player Weapon/Class Skin")]
public class ClassSkin : MonoBehaviour
{
	public SkinCommon[] skins;

	public virtual void Start() {
	}

	public virtual void Update() {
	}
}
