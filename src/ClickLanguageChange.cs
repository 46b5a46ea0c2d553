/*
 * Shows the saved Language value as an image and cycles it between 0 and 1 on each click of its
 * own texture, saving every change.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Game/Level/Title/Click Language Change")]
[RequireComponent(typeof(GUITexture))]
public class ClickLanguageChange : MonoBehaviour {
	public Texture2D[] langTextures;//選択中に読み込める言語の種類の分だけイメージを用意しておき、
	private int language;//選択できる言語の数を数える

	public void Start () {
		language = PlayerPrefs.GetInt("Language",0);//言語の情報を引っ張ってきて
		// The saved value indexes langTextures directly, so entries 0 and 1 must exist.
		guiTexture.texture = langTextures[language];//今選択している言語を表示する（2回目以降実行した時、この変数を初期化しない限り「今の言語」を表示する
	}

	public void Update () {
		if (Input.GetButtonDown("Process") && guiTexture.HitTest(Input.mousePosition)){//このスクリプトがついているオブジェクトがタッチ（クリック）された時
			language++;		//言語の数値を一つすすめて
			// Only two values are cycled, whatever the length of langTextures.
			if(language>1)	//最大値までいったら言語の数値が最小値(0)の状態に戻す
				language=0;
			guiTexture.texture = langTextures[language];	//もとまった数値と同じ数値のイメージ（言語）を表示する。
			PlayerPrefs.SetInt("Language",language);	//最新の情報を更新する
			PlayerPrefs.Save();
			audio.Play();
		}
	}
}
