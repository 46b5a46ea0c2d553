/*
 * Loads the Class Weapon resource on start and sets the PlayerPrefs count of each of its weapons,
 * keyed by weapon name, to itemNum.
 */
using System;
[System.Serializable]
public class AllWpnGet : UnityEngine.MonoBehaviour
{
	public System.Int32 itemNum = 5;

	public virtual void Start()
	{
		var classWpn = (UnityEngine.Resources.Load("Class Weapon") as UnityEngine.GameObject);
		var weapons = ((ClassWeapon)classWpn.GetComponent(typeof(ClassWeapon))).weapons;
		var i = 0;
		while (i < weapons.Length)
		{
			UnityEngine.PlayerPrefs.SetInt(weapons[i].name, itemNum);
			i++;
		}
	}
}
