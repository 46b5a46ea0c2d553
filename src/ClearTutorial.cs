/*
 * Marks the tutorial as done in PlayerPrefs and saves it as soon as this starts.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Level/Tutorial/Clear")]
public class ClearTutorial : MonoBehaviour
{
	public void Start()
	{
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.Save();
	}
}
