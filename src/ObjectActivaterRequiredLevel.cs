/*
 * Sets each listed object's active state once in Start: a stored value of 0 or more under
 * trigerLevelName applies activate, while a missing key, read as -1, applies the opposite;
 * recursive decides whether children follow.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/Object Activater Required Level")]
public class ObjectActivaterRequiredLevel : MonoBehaviour
{
	public string trigerLevelName; // このレベルがクリアされていた場合
	public GameObject[] activateObject;
	public bool activate; // trueの場合アクティブ化、falseの場合非アクティブ化
	public bool recursive = true;
	
	public void Start()
	{
		if(activateObject.Length < 1)
			return;
			
		bool condition = activate;
		if(PlayerPrefs.GetInt(trigerLevelName, -1) >= 0)
			condition = activate;
		else
			condition = !activate;
		foreach(GameObject a in activateObject)
		{
			if(recursive)
				a.SetActiveRecursively(condition);
			else
				a.active = condition;
		}
	}
}
