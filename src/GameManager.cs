// The game's state kept across scenes (score, boost, the level's pickups).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Manager/Game Manager")]
public class GameManager : MonoBehaviour
{
	public int score;
	public double boost;
	public Hashtable acqItemWeapon;
	public int acqItemShield;
	public List<GameObject> acqDecidedWeapon;
	public int ItemBaseLevel;
	public Hashtable temporalKeyValue;

	private static GameManager instance;

	public GameManager()
	{
		acqItemWeapon = new Hashtable();
		acqDecidedWeapon = new List<GameObject>();
		temporalKeyValue = new Hashtable();
	}

	public static GameManager Instance
	{
		get
		{
			if (!instance)
			{
				GameObject managerObject = new GameObject("Game Manager");
				DontDestroyOnLoad(managerObject);
				instance = (GameManager)managerObject.AddComponent(typeof(GameManager));
			}
			return instance;
		}
	}

	public virtual void AddScore(int value)
	{
		score += value;
	}

	public virtual void GoToNextScene(string nextScene)
	{
		// One NextScene per scene: it ignores repeated calls, and the scene load destroys it.
		NextScene next = (NextScene)FindObjectOfType(typeof(NextScene));
		if (!next) next = (NextScene)new GameObject("Next Scene").AddComponent(typeof(NextScene));
		next.GoToNextScene(nextScene);
	}
}
