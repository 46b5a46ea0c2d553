/*
 * Plays its sound and opens jumpURL with the URL-escaped escape text appended when its own texture
 * is clicked.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Game/Level/Title/Jump URL")]
public class ClickJumpURL : MonoBehaviour {
	public string jumpURL;
	public string escape;

	public void Update () {
		if (Input.GetButtonDown("Process") && guiTexture.HitTest(Input.mousePosition)){
			audio.Play();
			Application.OpenURL(jumpURL + WWW.EscapeURL(escape));
		}
	}
}
