/*
 * Starts a scene change only once, ignoring later calls, by spawning the Fade In resource and
 * loading the scene half a second later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Scene/Next Scene")]
public class NextScene : MonoBehaviour
{
	bool processed = false;
	
	public void GoToNextScene(string nextScene)
	{
		if(processed)
			return;
		processed = true;
		
		Instantiate(Resources.Load("Fade In"));
		StartCoroutine(NextStep(nextScene));
	}
	
	public IEnumerator NextStep(string nextScene)
	{
		// WaitForSeconds runs on scaled time, so a paused or slowed game would otherwise stall or
		// stretch the wait.
		Time.timeScale = 1;
		yield return new WaitForSeconds(0.5f);
		print("Go to next scene " + nextScene);
		Application.LoadLevel(nextScene);
		print("Application.LoadLevel " + nextScene);
	}
}
