/*
 * Awake instantiates every GameObject in the Resources Preload folder at preloadPosition, and
 * OnEnable, which Unity runs right after Awake, queues those instances for destruction, so each
 * prefab is instantiated once at load and removed.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[AddComponentMenu("Game/Level/Preloader")]
public class Preloader : MonoBehaviour
{
	public Vector3 preloadPosition = new Vector3(0,0,-1000);
	GameObject[] preload;
	List<GameObject> intances = new List<GameObject>();
	
	public void Awake () {
		preload = System.Array.ConvertAll(Resources.LoadAll("Preload", typeof(GameObject)), o => (GameObject)o);
		foreach(GameObject prefab in preload)
			intances.Add((GameObject)Instantiate(prefab, preloadPosition, Quaternion.identity));
	}
	
	public void OnEnable () {
		foreach(GameObject instance in intances)
		{
			Destroy(instance);
		}
	}
}
