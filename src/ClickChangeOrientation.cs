/*
 * Switches the screen between portrait and landscape-left each time its own texture is clicked,
 * swapping the button image and saving Orientation as 0 for portrait or 1 for landscape.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Game/Level/Title/Click Change Orientation")]
public class ClickChangeOrientation : MonoBehaviour {
	private GUITexture button;
	private AudioSource sound;

	public Texture2D portraitTex;
	public Texture2D landscapeTex;
	/// <summary>
	/// Starts from the inspector value, not from the saved Orientation, so the first click flips
	/// relative to this value.
	/// </summary>
	public bool isPortrait = true;

	public void OnEnable () {
		button = gameObject.GetComponent(typeof(GUITexture)) as GUITexture;
		sound = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;
	}

	public void Update () {
		if (Input.GetButtonDown("Process") && button.HitTest(Input.mousePosition)) {
			sound.Play();
			if (isPortrait) {
				isPortrait = false;
				button.texture = landscapeTex;
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				PlayerPrefs.SetInt("Orientation",1);
			} else {
				isPortrait = true;
				button.texture = portraitTex;
				Screen.orientation = ScreenOrientation.Portrait;
				PlayerPrefs.SetInt("Orientation",0);
			}
		PlayerPrefs.Save();
		}
	}
}
