/*
 * Deactivates the listed objects at Start, waits checkDelay, then polls every half second until no
 * Enemy- or Item-tagged objects exist and, after activateDelay more, activates them again. Setting
 * active changes each object only, not its children.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ObjectActivaterWO : MonoBehaviour
{
	public GameObject[] objects; // 敵とアイテムがなくなったら表示
	public float checkDelay = 0.5f;
	public float activateDelay = 0.5f;
	
	public void OnEnable() {
	}
	
	public IEnumerator Start() {
		foreach(GameObject target in objects)
		{
			if(target) target.active = false;
		}
		yield return new WaitForSeconds(checkDelay);
		StartCoroutine(EventStartCheck());
	}
	
	public void Update()
	{
		
	}
	
	public IEnumerator EventStartCheck()
	{
		for(;;)
		{
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
			if(enemies.Length < 1 && items.Length < 1)
			{
				break;
			}
			yield return new WaitForSeconds(0.5f);
		}
		yield return new WaitForSeconds(activateDelay);
		// 自身以外を表示
		foreach(GameObject target in objects)
		{
			if(target) target.active = true;
		}
	}
}
