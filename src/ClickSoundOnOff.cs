/*
 * Toggles the saved SoundOn flag and the global AudioListener volume each time its own texture is
 * clicked, showing the matching on or off image.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Game/Level/Title/Click Sound OnOff")]
public class ClickSoundOnOff : MonoBehaviour {
	private GUITexture button;
	private AudioSource sound;

	public Texture2D soundOnTex;
	public Texture2D soundOffTex;

	public void OnEnable () {
	  button = gameObject.GetComponent(typeof(GUITexture)) as GUITexture;
	  sound = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;
	  // A missing SoundOn key counts as 1, so sound starts on, and any value below 1 means off.
	  // OnEnable sets only the image here, not AudioListener.volume.
	  if (PlayerPrefs.GetInt("SoundOn", 1) < 1)
	    button.texture = soundOffTex;
	  else
	    button.texture = soundOnTex;
	}

	public void Update () {
	  if (Input.GetButtonDown("Process") && button.HitTest(Input.mousePosition)) {
	    sound.Play();
	    // Reads the saved flag rather than a field, so the toggle follows whatever another script
	    // last saved.
	    if (PlayerPrefs.GetInt("SoundOn", 1) < 1) {
	      PlayerPrefs.SetInt("SoundOn", 1);
	      button.texture = soundOnTex;
	      AudioListener.volume = 1.0f;
	    }
	    else {
	      PlayerPrefs.SetInt("SoundOn", 0);
	      button.texture = soundOffTex;
	      AudioListener.volume = 0;
	    }
		PlayerPrefs.Save();
	  }
	}
}
