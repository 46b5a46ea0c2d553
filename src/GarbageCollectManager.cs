/*
 * Forces a full garbage collection each time gcTimeSpan seconds of frame time accumulate.
 */
using UnityEngine;
using System;

[Serializable]
public class GarbageCollectManager : MonoBehaviour {
	public float gcTimeSpan = 5f;
	private float gcTime = 0f;

	public virtual void Update () {
		gcTime += Time.deltaTime;
		if (gcTime >= gcTimeSpan) {
			GC.Collect();
			// Resetting to zero discards overshoot, so intervals run slightly longer than
			// gcTimeSpan.
			gcTime = 0f;
		}
	}

	public virtual void Main () {
	}
}
