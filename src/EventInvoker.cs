/*
 * Hides every descendant of its object on enable, then moves the object linearly toward triggerZ
 * at speed 1 and, when iTween reports arrival, tests whether to fire. Firing needs every required
 * event to report success and, if enemyNumCondition is positive, no more Enemy-tagged objects in
 * the scene than that number. After firing, the whole hierarchy is activated and a coroutine waits
 * eventSuccessTime seconds, then marks success only if no active Enemy-tagged descendant remains;
 * other invokers read that flag through WasSuccessed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Level/Event Invoker")]
public class EventInvoker : MonoBehaviour
{
	public double triggerZ = 50; // イベントを起こすZ位置
	public double eventSuccessTime = 10; // イベントを成功させる条件となる時間
	public int enemyNumCondition = -1; // 指定なしの場合は-1
	public EventInvoker[] requiredEvent; // イベントを発生させる/しない条件となるイベント
	public bool wasSuccessed; // イベントは成功したか
	
	public void OnEnable()
	{
		Component[] children = gameObject.GetComponentsInChildren(typeof(Transform));
		foreach(Transform child in children)
		{
			if(child != gameObject.transform)
				child.gameObject.active = false;
		}
		iTween.MoveTo(gameObject, new Hashtable{
			{"z", triggerZ},
			{"speed", 1f},
			{"easetype", iTween.EaseType.linear},
			{"onComplete", "EventInvoked"},
			{"name", "EventTime"}
		});
	}
	
	public void EventInvoked()
	{
		if(requiredEvent.Length > 0)
		{
			foreach(EventInvoker r in requiredEvent)
			{
				if(!r.WasSuccessed())
					return;
			}
		}
		// Zero or below, including the default -1, skips the count; with 3, a scene holding four
		// enemies keeps the event from firing.
		if(enemyNumCondition > 0)
		{
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			if(enemies.Length > enemyNumCondition)
				return;
		}
		gameObject.SetActiveRecursively(true);
		StartCoroutine(EventSuccessCheck());
	}
	
	public IEnumerator EventSuccessCheck ()
	{
		yield return new WaitForSeconds((float)eventSuccessTime);
		wasSuccessed = true;
		Component[] children = gameObject.GetComponentsInChildren(typeof(Transform));
		foreach(Transform child in children)
		{
			if(child != gameObject.transform && child.gameObject.active && child.gameObject.tag == "Enemy")
				wasSuccessed = false;
		}
	}
	
	public bool WasSuccessed()
	{
		return wasSuccessed;
	}
	
	public void OnDrawGizmos() {
		if(requiredEvent != null && requiredEvent.Length > 0)
			Gizmos.color = new Color(1, 0.2f, 0.2f, 0.5f);
		else
			Gizmos.color = new Color(1, 1, 0.2f, 0.5f);
		Gizmos.DrawLine(transform.position + new Vector3(10,0,0), transform.position - new Vector3(10,0,0));
		Gizmos.DrawIcon(this.transform.position, "event.png", false);
	}
}
