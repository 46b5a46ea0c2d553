/*
 * Hides all descendants on enable, moves the object linearly to triggerZ, then polls until the
 * scene has no Enemy- or Item-tagged objects, waits eventFinalWait seconds and reactivates the
 * whole hierarchy.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Level/Event Invoker WO")]
public class EventInvokerWO : MonoBehaviour
{
	/*
	敵アイテムがなくなったら出現
	*/
	public double triggerZ = 50; // イベントを起こすZ位置
	public double eventFinalWait; // 出現までの待ち時間
	
	public void OnEnable()
	{
		Component[] children = gameObject.GetComponentsInChildren(typeof(Transform));
		foreach(Transform child in children)
		{
			if(child != gameObject.transform)
				child.gameObject.active = false;
		}
		// The object travels toward triggerZ at speed 1, so triggerZ sets when the check starts.
		iTween.MoveTo(gameObject, new Hashtable{
			{"z", triggerZ},
			{"speed", 1f},
			{"easetype", iTween.EaseType.linear},
			{"onComplete", "EventStartCheck"}
		});
	}
	
	public IEnumerator EventStartCheck()
	{
		for(;;)
		{
			// Checks every half second; both searches must come back empty, so a single remaining
			// item keeps it waiting.
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
			if(enemies.Length < 1 && items.Length < 1)
			{
				break;
			}
			yield return new WaitForSeconds(0.5f);
		}
		yield return new WaitForSeconds((float)eventFinalWait);
		gameObject.SetActiveRecursively(true);
	}
	
	public void OnDrawGizmos() {
		Gizmos.color = new Color(0.2f, 1, 0.2f, 0.5f);
		Gizmos.DrawLine(transform.position + new Vector3(10,0,0), transform.position - new Vector3(10,0,0));
		Gizmos.DrawIcon(this.transform.position, "event.png", false);
	}
}
