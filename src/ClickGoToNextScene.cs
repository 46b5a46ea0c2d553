/*
 * Plays the attached sound and changes to the scene named by nextScene on the frame "Process" goes
 * down with the pointer over this object's GUI texture.
 */
using UnityEngine;

[AddComponentMenu("Game/Level/Level Select/Click Next Scene")]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class ClickGoToNextScene : MonoBehaviour {

	/// <summary>
	/// Set in the inspector and passed unchanged to GoToNextScene.
	/// </summary>
	public string nextScene ;

	private GUITexture button ;
	private AudioSource sound ;

	// Use this for initialization
	public void Start () 
	{
		button = gameObject.GetComponent (typeof (GUITexture)) as GUITexture ;
		sound = gameObject.GetComponent (typeof (AudioSource)) as AudioSource ;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if( Input.GetButtonDown("Process") && button.HitTest(Input.mousePosition) )
		{
			sound.Play() ;
			GameManager.Instance.GoToNextScene( nextScene );
		}
	}
}
