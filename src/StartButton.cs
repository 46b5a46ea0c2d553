/*
 * Starts the game from the title screen. Clicking the GUITexture plays its sound, then goes to
 * LevelSelect once the Tutorial flag is set and to Level0-1 otherwise. The Back button always goes
 * to LevelSelect.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Level/Title/Start Button")]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class StartButton : MonoBehaviour
{
	private GUITexture button;
	private AudioSource sound;

	public void Start()
	{
		button = gameObject.GetComponent<GUITexture>();
		sound = gameObject.GetComponent<AudioSource>();
	}

	public void Update()
	{
        if(Input.GetButtonDown("Process") && button.HitTest(Input.mousePosition)){
			sound.Play();
            if(PlayerPrefs.GetInt("Tutorial",0)>0){
                GameManager.Instance.GoToNextScene("LevelSelect");
            }else{
                GameManager.Instance.GoToNextScene("Level0-1");
            }
        }
        
        if(Input.GetButtonDown("Back"))
            GameManager.Instance.GoToNextScene("LevelSelect");
	}
}
