/*
 * Applies activate to the listed objects only if every name in trigerLevelNames has a stored value
 * of 0 or more; the first missing one switches to !activate and stops the search. An empty name
 * list leaves activate applied.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/Object Activater Required Multi Levels")]
public class ObjectActivaterRequiredMultiLevels : MonoBehaviour
{
	public string[] trigerLevelNames; // このレベルがクリアされていた場合にコールする。
	public GameObject[] activateObject;
	public bool activate; // trueの場合アクティブ化、falseの場合非アクティブ化
	public bool recursive = true;
	
	public void Start()
	{
		if(activateObject.Length < 1)
			return;
			
		bool condition = activate;
		foreach(string s in trigerLevelNames)
		{
			if(PlayerPrefs.GetInt(s, -1) < 0)
			{
				condition = !activate;
				break;
			}
		}
		foreach(GameObject a in activateObject)
		{
			if(recursive)
				a.SetActiveRecursively(condition);
			else
				a.active = condition;
		}
	}
}
