/*
 * Uses the same click test as the other scene buttons. Before playing the sound and changing
 * scene, it stores nextLevel under the "CurrentLevel" preference and saves it.
 */
using UnityEngine;

[AddComponentMenu("Game/Level/Level Select/Click Next Level")]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class ClickGoToNextLevel : MonoBehaviour {

	public string nextLevel ;

	private GUITexture button ;
	private AudioSource sound ;
	// Use this for initialization
	public void Start () {
		button = gameObject.GetComponent (typeof (GUITexture)) as GUITexture ;
		sound = gameObject.GetComponent (typeof (AudioSource)) as AudioSource ;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if( Input.GetButtonDown("Process") && button.HitTest(Input.mousePosition) )
		{
			// The value is saved before the scene change, so a later hub start that reads
			// "CurrentLevel" loads this level.
			PlayerPrefs.SetString("CurrentLevel", nextLevel );
			PlayerPrefs.Save() ;
			sound.Play() ;
			GameManager.Instance.GoToNextScene( nextLevel );
		}
	}
}
