/*
 * A "Process" press over the GUITexture plays the click sound and loads LevelSelect; "Back" loads
 * it anywhere, without sound.
 */
using UnityEngine;

[AddComponentMenu("Game/Level/Common/Click Level Select")]
[RequireComponent (typeof (GUITexture))]
[RequireComponent (typeof (AudioSource))]
public class ClickGoToLevelSelect : MonoBehaviour {
	
	GUITexture button;
	AudioSource sound;
	
	void Start () {
		button = (GUITexture) gameObject.GetComponent (typeof (GUITexture) );
		sound = (AudioSource) gameObject.GetComponent (typeof (AudioSource) );
	}
	
	void Update () {
		if (Input.GetButtonDown ("Process") && button.HitTest (Input.mousePosition) ) {
			sound.Play ();
			GameManager.Instance.GoToNextScene ("LevelSelect");
		}
		
		if (Input.GetButtonDown ("Back")) {
			GameManager.Instance.GoToNextScene ("LevelSelect");
		}
	}
}
