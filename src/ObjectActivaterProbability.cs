/*
 * In Start, activates activateObject with probability activateProbability and deactivates it
 * otherwise.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/Object Activater Probability")]
public class ObjectActivaterProbability : MonoBehaviour
{
	/*
	発生確率により消去するためのスクリプト
	アイテムの消去イベントなどを扱う。
	*/
	public GameObject activateObject;
	public double activateProbability = .5f; // 0で表示確率0% 1で表示確率100%
	
	public void Start()
	{
		float rand = Random.value;
		// Random.value lies in [0,1], so 0.5 shows the object on about half of the runs and 0
		// never does.
		if(rand < activateProbability)
			activateObject.active = true;
		else
			activateObject.active = false;
	}
	
	public void Update()
	{
		
	}
}
