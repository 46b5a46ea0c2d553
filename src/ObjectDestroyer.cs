/*
 * Destroys each listed object delay seconds after Start; null entries, and ones already destroyed,
 * fail the check and are skipped.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Level/Object Destroyer")]
public class ObjectDestroyer : MonoBehaviour
{
	public GameObject[] objects;
	public double delay;
	
	// Use this for initialization
	public IEnumerator Start() {
		yield return new WaitForSeconds((float)delay);
		foreach(GameObject target in objects)
		{
			if(target)
				Destroy(target);
		}
	}
}
