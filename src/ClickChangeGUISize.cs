/*
 * Cycles a saved GUI size step each time its own texture is clicked, saves the new step, and asks
 * every root object to rescale. OnEnable shows the image for the saved step. Update advances and
 * wraps the step, then sends ResizeGUI with factor 1 + step × 0.5 through each root's hierarchy.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Game/Level/Title/Click Change GUI Size")]
[RequireComponent(typeof(GUITexture))]
public class ClickChangeGUISize : MonoBehaviour {
	private GUITexture button;	//ボタンの本体 イメージのサイズ変更を行う
	private AudioSource sound;	//SE
	public int maxSizex05 = 2;//サイズ変更回数 0が標準 1が標準×1.5 2が標準×２
	public Texture2D[] sizeTexes; //0～2は大中小標準　3は大 4は小  ボタンのイメージが格納される配列


	public void OnEnable () {
		button = gameObject.GetComponent(typeof(GUITexture)) as GUITexture;	//このスクリプトがついているオブジェクトからGUIの関数をつくっておく
		sound = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;//サウンドも

		int sizex05 =PlayerPrefs.GetInt("GUISize",0);									//保存されているサイズ変更の値を格納しておく
		button.texture = sizeTexes[sizex05];	//サイズ変更の値に合ったイメージを当てておく（スクリプトから実行時しか変更できないため
		//つまりこのスクリプトを使う場合は、デフォルトで使用するイメージをSizex05にしておかなければならない。
	}

	public void Update () {

		if (Input.GetButtonDown("Process") && button.HitTest(Input.mousePosition)) {
			sound.Play();
			
			int sizex05 =PlayerPrefs.GetInt("GUISize",0);//押すと保存してあるサイズ変更の値を格納しておく
			sizex05++;//で値を一つすすめて、
			// With the default maxSizex05 of 2, clicks go 0→1→2→0. On a screen under 1000 pixels
			// tall, step 2 falls back to 0, so clicks go 0→1→0.
			if(sizex05>maxSizex05)//最大値をこえたら、
				sizex05=0;//0に戻す。
			
			//大サイズ（sizex05=2）は高さが1000以上の時のみ選択可能
			if((sizex05>1)&&(Screen.height<1000))
					sizex05=0;
			
			// sizeTexes is indexed by the step directly, so it needs an entry for each step up to
			// maxSizex05.
			button.texture = sizeTexes[sizex05];
			PlayerPrefs.SetInt("GUISize",sizex05);//新たな値を保存する。
			PlayerPrefs.Save();//保存を実行
			
			//サイズ変更を実行する
			GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			// Only roots broadcast, since BroadcastMessage already reaches all their children.
			// Step 1 sends 1.5 and step 2 sends 2.0.
			foreach (GameObject sceneObject in objects) {
			//親オブジェクトの変更を実行する
				if(sceneObject && sceneObject.transform.parent == null)
					sceneObject.gameObject.BroadcastMessage("ResizeGUI",1+sizex05*0.5f,SendMessageOptions.DontRequireReceiver);
			}
		}

	}
}
