/*
 * GotBurn, when run as a coroutine, turns this object's particles red 2.2 seconds later.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Level/Tutorial/Road")]
[RequireComponent(typeof(ParticleSystem))]
public class TutorialRoad : MonoBehaviour
{
	public IEnumerator GotBurn()
	{
		yield return new WaitForSeconds(2.2f);
		particleSystem.startColor = new Color(1.0f,0.1f,0.1f);
	}
}
