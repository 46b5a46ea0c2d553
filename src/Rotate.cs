/*
 * Spins the object about its Y axis at cycleSpeed degrees per second, which is 540 by default.
 */
using UnityEngine;

[AddComponentMenu("Game/Effect/Rotate")]
[System.Serializable]
public class Rotate : MonoBehaviour
{
	public float cycleSpeed = 360f * 1.5f;

	void Update ()
	{
		transform.Rotate (0, Time.deltaTime * cycleSpeed, 0);
	}
}
