/*
 * Each time it is enabled, switches between two sets of objects depending on whether intervalSec
 * seconds have passed since the time saved under eventName. Time is counted in whole seconds from
 * a fixed reference day. When the interval has passed, the after set is shown, the before set
 * hidden and the current time saved, which restarts the wait; otherwise the reverse sets are
 * shown.
 */
using System;
[System.Serializable]
public class ObjectActivaterDateInterval : UnityEngine.MonoBehaviour
{
	public string eventName;
	/// <summary>
	/// The default of 86400 is one day in seconds.
	/// </summary>
	public System.Int32 intervalSec = 86400;
	public UnityEngine.GameObject[] afterIntervalObjects;
	public UnityEngine.GameObject[] beforeIntervalObjects;
	/// <summary>
	/// When set, children are also switched through SetActiveRecursively, in addition to the object
	/// itself.
	/// </summary>
	public System.Boolean recursive;

	public virtual void OnEnable()
	{
		// DateTime ticks are 100 ns each, so dividing by 10,000,000 gives whole seconds.
		var nowTime = ((System.Int32)((System.DateTime.Now.Ticks - new System.DateTime(2012, 11, 2).Ticks) / 10000000));
		// An unset key reads as 0, so on a first visit the elapsed time is nowTime itself.
		var lastTime = UnityEngine.PlayerPrefs.GetInt(eventName, 0);
		UnityEngine.MonoBehaviour.print(lastTime);
		if (((nowTime - lastTime) >= intervalSec))
		{
			var i = 0;
			while (i < afterIntervalObjects.Length)
			{
				afterIntervalObjects[i].active = true;
				if (recursive)
				{
					afterIntervalObjects[i].SetActiveRecursively(true);
				}
				i++;
			}
			var j = 0;
			while (j < beforeIntervalObjects.Length)
			{
				beforeIntervalObjects[j].active = false;
				if (recursive)
				{
					beforeIntervalObjects[j].SetActiveRecursively(false);
				}
				j++;
			}
			UnityEngine.PlayerPrefs.SetInt(eventName, nowTime);
			UnityEngine.PlayerPrefs.Save();
		}
		else
		{
			var k = 0;
			while (k < afterIntervalObjects.Length)
			{
				afterIntervalObjects[k].active = false;
				if (recursive)
				{
					afterIntervalObjects[k].SetActiveRecursively(false);
				}
				k++;
			}
			var l = 0;
			while (l < beforeIntervalObjects.Length)
			{
				beforeIntervalObjects[l].active = true;
				if (recursive)
				{
					beforeIntervalObjects[l].SetActiveRecursively(true);
				}
				l++;
			}
		}
	}
}
