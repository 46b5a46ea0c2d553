/*
 * On enable, picks a weapon from those the player owns according to PlayerPrefs, then shows a
 * green marker every half second while drifting along negative z. It deactivates past z -10, on
 * timeout, or on touching the player, who receives the chosen weapon as a DECIDED WEAPON item.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using System.Collections.Generic;

[AddComponentMenu("Game/Item/Item Weapon Levelup")]
[RequireComponent(typeof(Rigidbody))]
[System.Serializable]
public class ItemLevelUpWeapon : MonoBehaviour
{
	public WeaponCommon weapon;
	public double livingTime = 20;

	double livingLeftTime;
	double pSize;

	void OnEnable()
	{
		rigidbody.velocity = new Vector3 (0, 0, -10);
		livingLeftTime = livingTime;

		pSize = (GetComponent (typeof(SphereCollider)) as SphereCollider).radius * 2 + 2;

		GameObject classWeaponPreFab = Resources.Load ("Class Weapon") as GameObject;
		var weapons = (classWeaponPreFab.GetComponent (typeof(ClassWeapon)) as ClassWeapon).weapons;
		System.Collections.Generic.List<WeaponCommon> claimedWeapons = new System.Collections.Generic.List<WeaponCommon> ();
		for (int i = 0; i < weapons.Length; i++) {
			// A weapon counts as owned when its name is a PlayerPrefs key with a positive value.
			if(PlayerPrefs.GetInt (weapons[i].name, 0) > 0)		claimedWeapons.Add(weapons[i]);
		}
		float rand = Random.value;
		double claimedW = claimedWeapons.Count;
		// Each owned weapon gets an equal share of the 0 to 1 range.
		float rate = 1f / (float)(claimedW - 0);
		string w1 = PlayerPrefs.GetString("Weapon 1 Name", "Weapon Spear A");
		string w2 = PlayerPrefs.GetString("Weapon 2 Name", "Weapon Arrow A");

		if (rand < 0.5f) {
			// 1/2 prob: default weapon

			for (int i = 0; i < claimedWeapons.Count; i++) {
				// Overall, the first stored weapon name is chosen when the roll is below 0.1 and
				// the second when it is from 0.1 to 0.5. If that weapon isn't owned, weapon keeps
				// its previous value.
				if ( ( rand < 0.1f && claimedWeapons[i].name == w1 ) ||
					 ( rand >= 0.1f && claimedWeapons[i].name == w2 ) ) {
					weapon = claimedWeapons [i];
					break;
				}
			}
		} else {
			rand = Random.value;
			for (int i = 0; i < claimedWeapons.Count; i++) {
				// This rerolls and walks the shares. With 4 owned weapons the rate is 0.25, so a
				// roll of 0.6 first falls under (i+1)*rate at i = 2 and picks the third weapon.
				if ( rand < (i + 1)*rate ) {
					weapon = claimedWeapons [i];
					break;
				}
			}
		}

		// Display
		StartCoroutine (Display ());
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

	IEnumerator Display()
	{
		yield return null;
		while (true) {
			
			// Draw
			var impact = transform.position;
			var color = new Color(0, 1, 0.5f, Mathf.Lerp(0.2f, 0.8f, 1-impact.z/50));
			impact.z = 0;
			GlobalParticleManager.GetEntity ().AddParticle (Resources.Load ("Global Gate Square") as GameObject, impact, Vector3.zero, color, (float)pSize);
			
			yield return new WaitForSeconds (0.5f);
		}
	}
	
	void OnTriggerEnter (Collider Trigger)
	{
		if(Trigger.gameObject.tag == "Player")
		{
			if(weapon)
				Trigger.gameObject.SendMessage("GetItem", new Hash {	{"type", "DECIDED WEAPON"}, 
					{"weapon", weapon.gameObject }});
			gameObject.SetActiveRecursively (false);
		}
	}
}
