/*
 * Switches a title screen between normal mode and config mode. Start hides the config buttons and
 * backButton. Clicking the main button enters config mode: the config buttons and backButton
 * appear, and the normal buttons and objects are hidden. The main button's GUITexture is also
 * disabled so its hit test is skipped. Clicking backButton, or pressing Back while it shows,
 * restores normal mode. Back in normal mode quits.
 */
using System;
using UnityEngine;

	[Serializable]
	[AddComponentMenu("Game/Level/Title/Click Config")]
	public class ConfigManager : MonoBehaviour {
	public GUITexture[] configButtons;
	public GUITexture backButton;
	public GUITexture[] notConfigButtons;
	public GameObject[] notConfigObjects;
	public GUITexture button;
	/// <summary>
	/// Taken from this object in Start and played by both ConfigMode and NormalMode.
	/// </summary>
	private AudioSource sound;

public void Start () {
	sound = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;
	foreach(GUITexture configButton in configButtons)
		configButton.gameObject.active = false;
	
	backButton.gameObject.active = false;
}

public void Update () {
	if (Input.GetButtonDown("Process")){
		if (button.enabled && button.HitTest(Input.mousePosition))//牛/つい本体が有効である（コンフィグモード中でない）かつ本体を押している時
			ConfigMode();
		else if (backButton.gameObject.active && backButton.HitTest(Input.mousePosition))//バック状態で、かつバックを押している時
			NormalMode();
	}
	// backButton being active marks config mode, so Back leaves config mode first and only quits
	// from normal mode.
	if( Input.GetButtonDown( "Back" ) ) {
		if(backButton.gameObject.active)
			NormalMode();
		else
			Application.Quit();
	}
}
public void ConfigMode(){
	//コンフィグ状態はコンフィグ用ボタンを表示して、通常用オブジェクトとボタンを非表示にする
	sound.Play();
	foreach(GUITexture configButton in configButtons)
		configButton.gameObject.active = true;
		
	foreach(GUITexture notConfigButton in notConfigButtons)
		notConfigButton.gameObject.active = false;

	foreach(GameObject notConfigObject in notConfigObjects)
		notConfigObject.active = false;
	
	this.button.enabled = false;//通常ボタンはコンフィグ中はタッチ判定を切る
	backButton.gameObject.active = true;
}
/// <summary>
/// Mirrors ConfigMode step for step, so each list toggled there must be restored here.
/// </summary>
public void NormalMode(){
	sound.Play();
	//通常状態はコンフィグ用ボタンを非表示にして、通常用オブジェクトとボタンを表示する
	foreach(GUITexture configButton in configButtons)
		configButton.gameObject.active = false;
	
	foreach(GUITexture notConfigButton in notConfigButtons)
		notConfigButton.gameObject.active = true;

	foreach(GameObject notConfigObject in notConfigObjects)
		notConfigObject.active = true;
	
	this.button.enabled = true;//通常状態に戻ったとき、ボタンのタッチ判定を復活させる
	backButton.gameObject.active = false;
}
}
