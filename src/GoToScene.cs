/*
 * Fades every AudioSource in the scene linearly to zero volume over waitTime seconds while Start
 * waits the same time, then asks GameManager to load nextScene, so sound reaches silence as the
 * scene changes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GoToScene : MonoBehaviour
{
	/*
	しばらく時間がたてば、設定したシーンに移るスクリプト
	*/
	public string nextScene = "LevelResult";
	public float waitTime = 5;
	
	// Use this for initialization
	public IEnumerator Start ()
	{
		//　音量をリニアに下げる
		AudioSource[] allAudioSources  = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource a in allAudioSources)
		{
			iTween.AudioTo (a.gameObject, new Hashtable{
				{"audiosource", a},
				{"volume", 0f},
				{"time", waitTime},
			});
		}
		
		yield return new WaitForSeconds(waitTime);
		GameManager.Instance.GoToNextScene(nextScene);
	}
}
