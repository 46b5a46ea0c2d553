/*
 * Sets each listed object's active state once in Start from a saved flag: a positive PlayerPrefs
 * value under trigerEventName applies activate, while a missing or zero value applies its
 * opposite; recursive decides whether children follow.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/Object Activater Required Event")]
public class ObjectActivaterRequiredEvent : MonoBehaviour
{
	public string trigerEventName; // このイベントが処理されていた場合
	public GameObject[] activateObject;
	public bool activate; // trueの場合アクティブ化、falseの場合非アクティブ化
	public bool recursive = true;
	
	public void Start()
	{
		if(activateObject.Length < 1)
			return;
			
		bool condition = activate;
		if(PlayerPrefs.GetInt(trigerEventName, 0) > 0)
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
