/*
 * Drives a weapon pickup that drifts along negative z. It deactivates past z -10, when its
 * lifetime runs out, or on touching the player, who gets a GetItem message with the weapon's
 * GameObject if a weapon is set.
 */
using UnityEngine;
using Boo.Lang;

[AddComponentMenu("Game/Item/Item Decided Weapon")]
[RequireComponent(typeof(Rigidbody))]
[System.Serializable]
public class ItemDecidedWeapon : MonoBehaviour
{
	// Weapon with index to draw is equired before calling
	public WeaponCommon weapon;
	public double livingTime = 20;

	public float deleteProbabilityIfGot = 0;

	double livingLeftTime;

	void OnEnable()
	{
		// if the player has equired this weapon, this item will disappear with 'deleteProbabilityIfGot'
		if (weapon && PlayerPrefs.GetInt (weapon.name, 0) != 0) {
			// Random.value lies in 0 to 1, so the default probability of 0 never removes the item
			// for an owned weapon. When the item is removed, the return skips setting its velocity
			// and lifetime.
			if (UnityEngine.Random.value < deleteProbabilityIfGot) {
				gameObject.SetActiveRecursively (false);
				return;
			}
		}

		rigidbody.velocity = new Vector3 (0, 0, -10);
		livingLeftTime = livingTime;
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	void FixedUpdate()
	{
		// Dying
		if (transform.position.z < -10)		gameObject.SetActiveRecursively (false);
		livingLeftTime -= Time.fixedDeltaTime;
		if (livingLeftTime < 0)				gameObject.SetActiveRecursively (false);

	}

	void OnTriggerEnter (Collider Trigger)
	{
		if(Trigger.gameObject.tag == "Player")
		{
			// Without a weapon, touching the player still consumes the item but sends nothing.
			if(weapon)
				Trigger.gameObject.SendMessage("GetItem", new Hash {	{"type", "DECIDED WEAPON"}, 
																			{"weapon", weapon.gameObject }});
			gameObject.SetActiveRecursively (false);
		}
	}
}
