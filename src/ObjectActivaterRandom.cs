/*
 * Activates one randomly chosen entry of objects and deactivates the rest on start. When an
 * entry's condition names a PlayerPrefs key that does not hold 0 or more, the pick is drawn again;
 * objects past the end of conditions need no condition.
 */
using System;
[System.Serializable]
public class ObjectActivaterRandom : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] objects;
	public System.String[] conditions;
	public System.Boolean recursive;

	public virtual void Start()
	{
		var index = ((System.Int32)(UnityEngine.Random.value * objects.Length));
		// With every object conditioned and no condition met, as on a fresh save, none is chosen.
		if (((conditions.Length >= objects.Length) && (Array.FindIndex(conditions, 0, objects.Length, c => UnityEngine.PlayerPrefs.GetInt(c, -1) >= 0) < 0)))
		{
			// Setting index to conditions.Length ends the retry loop at once, and since it is not
			// below objects.Length no object matches it below, so all are deactivated.
			index = conditions.Length;
		}
		while (((conditions.Length > index) && (UnityEngine.PlayerPrefs.GetInt(conditions[index], -1) < 0)))
		{
			// Each redraw is clamped to the last index when Random.value is 1.
			index = ((System.Int32)(UnityEngine.Random.value * objects.Length));
			if ((index >= objects.Length))
			{
				index = (objects.Length - 1);
			}
		}
		var i = 0;
		while (i < objects.Length)
		{
			if ((i == index))
			{
				if ((!recursive))
				{
					objects[i].active = true;
				}
				else
				{
					objects[i].SetActiveRecursively(true);
				}
			}
			else if ((!recursive))
			{
				objects[i].active = false;
			}
			else
			{
				objects[i].SetActiveRecursively(false);
			}
			i++;
		}
	}
}
