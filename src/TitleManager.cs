/*
 * Mutes all audio at start when the saved SoundOn value is below 1.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Level/Title/Title Manager")]
public class TitleManager : MonoBehaviour
{
	public void Start()
	{
        if(PlayerPrefs.GetInt("SoundOn",1)<1){
			AudioListener.volume = 0;
        }
	}
}
