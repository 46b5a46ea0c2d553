/*
 * Plays the one-shot swing animation on request and then returns to idle.
 */
using UnityEngine;

public class MainCharacterAnimTrigger : MonoBehaviour {
	public MainCharacterAnimTrigger() {
		
	}
	public void Awake() {
		// Once keeps the swing from looping, so the queued idle can start afterwards.
		animation["OrcaSwing"].wrapMode = WrapMode.Once;
	}
	public void Swing() {
		animation.CrossFade("OrcaSwing", 0.1f);
		animation.CrossFadeQueued("OrcaIdle");
	}
}
