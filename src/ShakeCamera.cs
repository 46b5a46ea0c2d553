/*
 * After waiting delay seconds, shakes the assigned camera with iTween by up to strength on each
 * axis for duration seconds; if no camera is set, nothing happens.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Level/Tutorial/Shake Camera")]
public class ShakeCamera : MonoBehaviour
{
	public Camera cam;
	public float delay = 1.0f;
	public float duration = 1.0f;
	public float strength = 1.5f;

	public IEnumerator Start()
	{
		if (cam) {
			yield return new WaitForSeconds(delay);
			
			iTween.ShakePosition(cam.gameObject, new Hashtable{{"amount",new Vector3(strength,strength,strength)}, {"time",duration}, {"ignoretimescale",false}});
		}
	}
}
