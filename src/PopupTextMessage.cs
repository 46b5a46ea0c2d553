/*
 * Runs Start as a coroutine: it hides its GUIText text, shows it after delay seconds, and hides it
 * again after display seconds.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
[AddComponentMenu("Game/Level/Pop Up Text Message")]
[RequireComponent(typeof(GUIText))]
public class PopupTextMessage : MonoBehaviour {
	public float delay;
	public float display = 3.0f;
	private string message;

public IEnumerator Start () {
	message = this.guiText.text;
	this.guiText.text = "  ";

	yield return new WaitForSeconds(delay);
	this.guiText.text = message;
	yield return new WaitForSeconds(display);
	this.guiText.text = "  ";
}
}
