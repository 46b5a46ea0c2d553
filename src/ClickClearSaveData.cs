/*
 * Deletes all saved preferences except SoundOn and Version when its own texture is clicked, then
 * goes to PreTitle. A Process press elsewhere, or Back, goes to Title.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUITexture))]
[AddComponentMenu("Game/Level/Title/Click Clear Save Data")]
[RequireComponent(typeof(AudioSource))]
public class ClickClearSaveData : MonoBehaviour {
	private GUITexture button;
	private int holdSoundOnOff;
	private float version;

	public void Start () {
		button = gameObject.GetComponent(typeof(GUITexture)) as GUITexture;
	}

	public void Update () {
		if (Input.GetButtonDown("Process")){
		if (button.HitTest(Input.mousePosition)){
			// Both values are read before DeleteAll erases them and are written back afterwards.
			holdSoundOnOff=PlayerPrefs.GetInt("SoundOn",1);
			version = PlayerPrefs.GetFloat("Version",0);
			//保存されたデータを消去
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("SoundOn",holdSoundOnOff);
			PlayerPrefs.SetFloat("Version",version);
			PlayerPrefs.Save();
			audio.Play();

			GameManager.Instance.GoToNextScene("PreTitle");
		}else{//消去しない場合はタイトルへ戻る
				GameManager.Instance.GoToNextScene("Title");
			}
		}
		if(Input.GetButtonDown("Back"))
			GameManager.Instance.GoToNextScene("Title");
	}
}
