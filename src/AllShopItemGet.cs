/*
 * Sets every key listed in shopItems to 1 in PlayerPrefs once, when the component starts.
 */
using UnityScript.Lang;
using System;
[System.Serializable]
public class AllShopItemGet : UnityEngine.MonoBehaviour
{
	public System.String[] shopItems;

	public virtual void Start()
	{
		var i = 0;
		while ((i < shopItems.Length))
		{
			UnityEngine.PlayerPrefs.SetInt(shopItems[i], 1);
			i++;
		}
	}

	public virtual void Update()
	{
	}
}
