/*
 * On enable, sets each listed object to the opposite of activation. The first press of the Process
 * button starts one coroutine per object that sets it to activation after its own delay; later
 * presses do nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Object Activater Tap")]
public class ObjectActivaterTap : MonoBehaviour
{
	/*
	ボタンを押すと特定時間後に指定したオブジェクトの表示を切り替える
	*/
	public GameObject[] objects; // 選択したオブジェクトを表示
	public float[] delays; // objectsと同じ配列数だけ
	public bool activation = true; // trueで表示、falseで非表示
	
	bool activateFinished = false;
	
	public void OnEnable()
	{
		// 自身以外を非表示
		foreach(GameObject target in objects)
		{
			if(target) target.SetActiveRecursively(!activation);
		}
	}
	
	public void Update()
	{
		if(!activateFinished && Input.GetButtonDown("Process"))
		{
			activateFinished = true;
			
			for(int i=0; i<objects.Length; i++)
			{
				// delays is indexed in step with objects, so it needs at least as many entries.
				StartCoroutine(ActivateObject(objects[i], delays[i]));
			}
		}
	}
	
	public IEnumerator ActivateObject(GameObject target, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// 自身以外を表示
		target.SetActiveRecursively(activation);
	}
}
