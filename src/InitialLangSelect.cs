/*
 * Runs first-launch setup. If no GUI size step is saved, it picks one from the screen height. If a
 * Language is already saved, it skips straight to Title. Otherwise it waits for a click on the
 * Japanese or English button, saves Language as 0 or 1 and goes to Title.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Level/PreTitle/Initial Language Select")]
[RequireComponent(typeof(AudioSource))]
public class InitialLangSelect : MonoBehaviour {

public GUITexture langJPNButton;
public GUITexture langENGButton;

public void Start () {
	if(PlayerPrefs.GetInt("GUISize",-1)<0)//GUI表示サイズの値が未入力（-1）のとき
	{
		int sizex05 = 0;								//ボタン等のサイズを標準(0)にしていして、
		// Both comparisons are strict and the second overrides the first. A height of 1000 stays
		// 0, 1200 gives 1 and 1600 gives 2.
		if (Screen.height>1000)	sizex05=1;					//もしも高さが1000以上だったら、Xで1.5倍
		if (Screen.height>1500)	sizex05=2;
		PlayerPrefs.SetInt("GUISize",sizex05);					//GUI表示サイズの値を上書きして、
		PlayerPrefs.Save();										//保存する

	}
	// The -1 default detects a missing key, since any saved Language is 0 or 1.
	if(PlayerPrefs.GetInt("Language",-1) != -1)					//言語の項目がすでに登録されていたら（この画面をスキップする）
		Application.LoadLevel("Title");							//初期設定をスキップして、タイトル画面へ
}

public void Update () {
	if (Input.GetButtonDown("Process")){						//クリック（タッチ）した時
	if (langJPNButton.HitTest(Input.mousePosition)){			//日本語ボタンをタッチした時
		audio.Play();
		PlayerPrefs.SetInt("Language",0);						//言語を日本語にして
		PlayerPrefs.Save();										//保存する
		GameManager.Instance.GoToNextScene("Title");			//タイトル画面へ
	}
	else if (langENGButton.HitTest(Input.mousePosition)){		//英語ボタンを押した時
		audio.Play();
		PlayerPrefs.SetInt("Language",1);						//言語を英語にして
		PlayerPrefs.Save();										//保存する
		GameManager.Instance.GoToNextScene("Title");			//タイトル画面へ。
	}
	}
}
}
