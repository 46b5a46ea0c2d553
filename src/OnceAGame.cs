/*
 * Keeps its object active only while eventName is unset in PlayerPrefs, saving 1 so every later
 * start deactivates it.
 */
using UnityEngine;

[System.Serializable]
public class OnceAGame : MonoBehaviour
{
	public string eventName;
	
	public void Start()
	{
		if(PlayerPrefs.GetInt(eventName, 0) == 0)
		{
			// 再生
			gameObject.active = true;
			
			// 名前を記録
			PlayerPrefs.SetInt(eventName, 1);
			PlayerPrefs.Save ();
		}
		else
		{
			// 停止
			gameObject.active = false;
		}
	}
}
