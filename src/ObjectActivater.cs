/*
 * Deactivates each listed object on enable and reactivates them delay seconds after Start,
 * skipping null entries. Start runs only once, so re-enabling the component hides them again
 * without showing them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Object Activater")]
public class ObjectActivater : MonoBehaviour
{
	public GameObject[] objects; // 選択したオブジェクトを表示
	public double delay = 0;
	
	public void OnEnable()
	{
		// 自身以外を非表示
		foreach(GameObject target in objects)
		{
			if(target) target.SetActiveRecursively(false);
		}
	}
	
	public IEnumerator Start()
	{
		yield return new WaitForSeconds((float)delay);
		
		// 自身以外を表示
		foreach(GameObject target in objects)
		{
			if(target) target.SetActiveRecursively(true);
		}
	}
}
