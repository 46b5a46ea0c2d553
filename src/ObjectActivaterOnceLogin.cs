/*
 * Shows firstObjects and hides secondObjects when eventName is absent from GameManager's
 * temporalKeyValue, then adds the key, so every later start with the same eventName shows the
 * reverse. The flag lives in that table rather than in PlayerPrefs.
 */
using System;
[System.Serializable]
public class ObjectActivaterOnceLogin : UnityEngine.MonoBehaviour
{
	public string eventName;
	public UnityEngine.GameObject[] firstObjects;
	public UnityEngine.GameObject[] secondObjects;
	/// <summary>
	/// When set, children are also switched through SetActiveRecursively.
	/// </summary>
	public System.Boolean recursive;

	public virtual void Start()
	{
		if ((!GameManager.Instance.temporalKeyValue.ContainsKey(eventName)))
		{
			var i = 0;
			while (i < firstObjects.Length) {
				firstObjects[i].active = true;
				if (recursive)
				{
					firstObjects[i].SetActiveRecursively(true);
				}
				i++;
			}
			var j = 0;
			while (j < secondObjects.Length)
			{
				secondObjects[j].active = false;
				if (recursive)
				{
					secondObjects[j].SetActiveRecursively(false);
				}
				j++;
			}
			// Only the key's presence is checked; the stored 1 is never read here.
			GameManager.Instance.temporalKeyValue[eventName] = 1;
		}
		else
		{
			var k = 0;
			while (k < firstObjects.Length)
			{
				firstObjects[k].active = false;
				if (recursive)
				{
					firstObjects[k].SetActiveRecursively(false);
				}
				k++;
			}
			var l = 0;
			while (l < secondObjects.Length)
			{
				secondObjects[l].active = true;
				if (recursive)
				{
					secondObjects[l].SetActiveRecursively(true);
				}
				l++;
			}
		}
	}
}
