/*
 * Turns the items collected in a finished level, held on GameManager, into saved weapon and shield
 * progress and an on-screen result list. For each rolled weapon entry it picks a probability table
 * by level, lowers the chances of weapons already owned, and draws weapons at random; decided
 * weapons are appended after the drawn ones. Each weapon got raises its PlayerPrefs count and
 * records whether it is new or levels up, and those flags choose the plate drawn beside its name.
 * Shield points are then added and capped, GameManager's lists are replaced with empty ones, and
 * if no weapons came in the scene returns to level select.
 */
using Boo.Lang.Runtime;
using System.Collections;
using UnityScript.Lang;
using System.Collections.Generic;
using System;
[UnityEngine.AddComponentMenu("Game/Level/Level Result/Weapon List")]
[System.Serializable]
public class LevelResultWpnList : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Maps an int level offset to an int count of weapons to draw at that offset; both are unboxed
	/// from objects in Start.
	/// </summary>
	public Hashtable acqItemWeapon;
	public System.Int32 acqItemShield;
	/// <summary>
	/// Prefabs, each with a WeaponCommon, that are granted outright without a random draw.
	/// </summary>
	public System.Collections.Generic.List<UnityEngine.GameObject> acqDecidedWeapon = new System.Collections.Generic.List<UnityEngine.GameObject>();
	/// <summary>
	/// gotWeapons, newIndicators and lvupIndicators are parallel: index n of each describes the
	/// same weapon, in the order it was got, and the display loop reads them together by that
	/// index.
	/// </summary>
	public System.Collections.Generic.List<WeaponCommon> gotWeapons = new System.Collections.Generic.List<WeaponCommon>();
	public System.Collections.Generic.List<System.Boolean> newIndicators = new System.Collections.Generic.List<System.Boolean>();
	public System.Collections.Generic.List<System.Boolean> lvupIndicators = new System.Collections.Generic.List<System.Boolean>();

	public virtual void Start()
	{
		// acq list from GameManager
		acqItemWeapon = GameManager.Instance.acqItemWeapon;
		acqItemShield = GameManager.Instance.acqItemShield;
		acqDecidedWeapon = GameManager.Instance.acqDecidedWeapon;
		// Used below as the index into each weapon's nameTextures.
		var language = UnityEngine.PlayerPrefs.GetInt("Language", 0);
		// acq weapon
		var acq_base_level = GameManager.Instance.ItemBaseLevel;
		object key = null;
		foreach (object key_loopVariable in acqItemWeapon.Keys)
		{
			key = key_loopVariable;
			var item_key = RuntimeServices.UnboxInt32(key);
			var value = RuntimeServices.UnboxInt32(acqItemWeapon[key]);
			// acq gacha get level
			var acq_level = (acq_base_level + item_key);
			var classWpn = (UnityEngine.Resources.Load("Class Weapon") as UnityEngine.GameObject);
			var weapons = ((ClassWeapon)classWpn.GetComponent(typeof(ClassWeapon))).weapons;
			System.Single[] acqProbability = null;
			switch (acq_level)
			{
				case 0:
				case 1:
					acqProbability = ((ClassWeapon)classWpn.GetComponent(typeof(ClassWeapon))).acqProbabilityLv1;
					break;
				case 2:
					acqProbability = ((ClassWeapon)classWpn.GetComponent(typeof(ClassWeapon))).acqProbabilityLv2;
					break;
				case 3:
					acqProbability = ((ClassWeapon)classWpn.GetComponent(typeof(ClassWeapon))).acqProbabilityLv3;
					break;
				case 4:
					acqProbability = ((ClassWeapon)classWpn.GetComponent(typeof(ClassWeapon))).acqProbabilityLv4;
					break;
				case 5:
					acqProbability = ((ClassWeapon)classWpn.GetComponent(typeof(ClassWeapon))).acqProbabilityLv5;
					break;
				case 6:
					acqProbability = ((ClassWeapon)classWpn.GetComponent(typeof(ClassWeapon))).acqProbabilityLv6;
					break;
				case 7:
					acqProbability = ((ClassWeapon)classWpn.GetComponent(typeof(ClassWeapon))).acqProbabilityLv7;
					break;
				default:
					acqProbability = ((ClassWeapon)classWpn.GetComponent(typeof(ClassWeapon))).acqProbabilityLv1;
					break;
			}
			if ((acqProbability != null))
			{
				// The clone means the damping below changes only this local copy, not the arrays
				// on the loaded ClassWeapon.
				acqProbability = ((System.Single[])acqProbability.Clone());
			}
			var i = 0;
			// Table entry i belongs to weapons[i]; an owned weapon (nonzero count) gets 0.8 times
			// its chance, so 0.5 becomes 0.4.
			while (i < acqProbability.Length)
			{
				if ((UnityEngine.PlayerPrefs.GetInt(weapons[i].name, 0) != 0))
				{
					acqProbability[i] = (acqProbability[i] * 0.8f);
				}
				i++;
			}
			if ((acqProbability.Length > 0))
			{
				var j = 0;
				while (j < value)
				{
					var weaponIndex = -1;
					// Each pass tests every entry against a fresh random value and keeps the last
					// one that passes, so higher indices win within a pass; passes repeat until
					// some entry passes.
					while ((weaponIndex < 0))
					{
						var k = 0;
						while (k < acqProbability.Length)
						{
							if (((UnityEngine.Random.value < acqProbability[k])))
							{
								weaponIndex = k;
							}
							k++;
						}
					}
					gotWeapons.Add(weapons[weaponIndex]);
					UnityEngine.MonoBehaviour.print(RuntimeServices.op_Addition("Got ", weapons[weaponIndex].name));
					var isNew = false;
					// A count of 0 means the weapon was never owned, so it is shown as new.
					var lastLevel = UnityEngine.PlayerPrefs.GetInt(weapons[weaponIndex].name, 0);
					if ((lastLevel == 0))
					{
						isNew = true;
					}
					newIndicators.Add(isNew);
					var isLevelUp = false;
					// A level-up is flagged when one more copy changes what CheckWeaponLevel
					// returns, for example when counts 3 and 4 map to different levels.
					var currentGotWpnLevel = weapons[weaponIndex].CheckWeaponLevel(lastLevel);
					var nextGotWpnLevel = weapons[weaponIndex].CheckWeaponLevel((lastLevel + 1));
					if ((currentGotWpnLevel != nextGotWpnLevel))
					{
						isLevelUp = true;
					}
					lvupIndicators.Add(isLevelUp);
					// The count is written at once, so a second copy of the same weapon later in
					// this loop sees the raised count and is not new.
					UnityEngine.PlayerPrefs.SetInt(weapons[weaponIndex].name, (lastLevel + 1));
					if (isNew)
					{
						// Counts weapons first obtained through a random draw; decided weapons
						// below do not add to it.
						var RandomWeaponGotNumber = UnityEngine.PlayerPrefs.GetInt("RandomWeaponGotNumber", 0);
						RandomWeaponGotNumber++;
						UnityEngine.PlayerPrefs.SetInt("RandomWeaponGotNumber", RandomWeaponGotNumber);
					}
					j++;
				}
			}
		}
		UnityEngine.GameObject item;
		var decidedIndex = 0;
		// Decided weapons get the same new and level-up bookkeeping as drawn ones and are listed
		// after them.
		while (decidedIndex < acqDecidedWeapon.Count)
		{
			item = (acqDecidedWeapon[decidedIndex]);
			var weapon = (item.GetComponent(typeof(WeaponCommon)) as WeaponCommon);
			gotWeapons.Add(weapon);
			UnityEngine.MonoBehaviour.print(RuntimeServices.op_Addition("Got Decided ", weapon.name));
			var isNew = false;
			var lastLevel = UnityEngine.PlayerPrefs.GetInt(weapon.name, 0);
			if ((lastLevel == 0))
			{
				isNew = true;
			}
			newIndicators.Add(isNew);
			var isLevelUp = false;
			var currentGotWpnLevel = weapon.CheckWeaponLevel(lastLevel);
			var nextGotWpnLevel = weapon.CheckWeaponLevel((lastLevel + 1));
			if ((currentGotWpnLevel != nextGotWpnLevel))
			{
				isLevelUp = true;
			}
			lvupIndicators.Add(isLevelUp);
			UnityEngine.PlayerPrefs.SetInt(weapon.name, (lastLevel + 1));
			decidedIndex++;
		}
		System.Int32 gotIndex;
		gotIndex = 0;
		while (gotIndex < gotWeapons.Count)
		{
			// Rows stack downward 1.2 units apart, so row 2 sits at y -2.4; its side plate sits 4
			// units left and 0.3 lower.
			var pos = new UnityEngine.Vector3(0, (-1.2f * gotIndex), 0);
			var nameObj = (RuntimeServices.Coerce(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Name Plate Weapon")), typeof(UnityEngine.GameObject)) as UnityEngine.GameObject);
			nameObj.transform.parent = this.transform;
			nameObj.transform.localPosition = pos;
			nameObj.transform.localEulerAngles = new UnityEngine.Vector3(0, 180, 0);
			nameObj.renderer.material.mainTexture = gotWeapons[gotIndex].nameTextures[language];
			UnityEngine.GameObject plate = null;
			// New takes priority over level-up; a weapon with neither gets the EXP plate.
			if ((newIndicators[gotIndex]))
			{
				pos = new UnityEngine.Vector3(-4.0f, (-0.3f - (1.2f * gotIndex)), 0);
				plate = (RuntimeServices.Coerce(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("New Plate")), typeof(UnityEngine.GameObject)) as UnityEngine.GameObject);
			}
			else if ((lvupIndicators[gotIndex]))
			{
				pos = new UnityEngine.Vector3(-4.0f, (-0.3f - (1.2f * gotIndex)), 0);
				plate = (RuntimeServices.Coerce(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("LVUP Plate")), typeof(UnityEngine.GameObject)) as UnityEngine.GameObject);
			}
			else
			{
				pos = new UnityEngine.Vector3(-4.0f, (-0.3f - (1.2f * gotIndex)), 0);
				plate = (RuntimeServices.Coerce(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("EXP Plate")), typeof(UnityEngine.GameObject)) as UnityEngine.GameObject);
			}
			plate.transform.parent = this.transform;
			plate.transform.localPosition = pos;
			plate.transform.localEulerAngles = new UnityEngine.Vector3(0, 180, 0);
			gotIndex++;
		}
		// acq shield
		var shield_point = UnityEngine.PlayerPrefs.GetInt("ShieldPoint", 30);
		shield_point = (shield_point + GameManager.Instance.acqItemShield);
		// The cap starts at 200, grows by 50 per owned skin counted from index 1 (skins[0] is
		// never counted), and by 100 more once Level5-1 holds 0 or more; two owned skins with
		// Level5-1 set give 200+100+100 = 400.
		var max_sp = 200;
		var classSkin = (UnityEngine.Resources.Load("Class Skin") as UnityEngine.GameObject);
		var skins = ((ClassSkin)classSkin.GetComponent(typeof(ClassSkin))).skins;
		var skinNum = 0;
		var skinIndex = 1;
		while (skinIndex < skins.Length)
		{
			if ((UnityEngine.PlayerPrefs.GetInt(skins[skinIndex].skinName, 0) > 0))
			{
				skinNum++;
			}
			skinIndex++;
		}
		max_sp = (max_sp + (skinNum * 50));
		if ((UnityEngine.PlayerPrefs.GetInt("Level5-1", -1) >= 0))
		{
			max_sp = (max_sp + 100);
		}
		// Points above the cap are cut to it, so the excess collected shield is lost.
		if ((shield_point >= max_sp))
		{
			shield_point = max_sp;
		}
		UnityEngine.PlayerPrefs.SetInt("ShieldPoint", shield_point);
		// One save writes out the weapon counts and shield points set above.
		UnityEngine.PlayerPrefs.Save();
		// flag in/out from out/in
		var back_to_out = false;
		// Checked on the references taken at Start, before GameManager's fields are replaced
		// below.
		if (((acqItemWeapon.Keys.Count == 0)
					&& (acqDecidedWeapon.Count == 0)))
		{
			back_to_out = true;
		}
		// clear list for continue
		GameManager.Instance.acqItemWeapon = new Hashtable();
		GameManager.Instance.acqItemShield = 0;
		GameManager.Instance.acqDecidedWeapon = new System.Collections.Generic.List<UnityEngine.GameObject>();
		// maybe back to level select screen
		if (back_to_out)
		{
			// Happens only when no weapon entries and no decided weapons came in; a shield-only
			// result still leaves the scene.
			UnityEngine.Application.LoadLevel("LevelSelect");
		}
	}

	public virtual void Update()
	{
	}
}
