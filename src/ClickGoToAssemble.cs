/*
 * Plays the attached sound and asks the game manager for the "Assemble" scene on the frame
 * "Process" goes down while the pointer is over this object's GUI texture.
 */
using UnityEngine;

[AddComponentMenu("Game/Level/Level Select/Click Assemble")]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class ClickGoToAssemble : MonoBehaviour {
	
	private GUITexture button ;
	private AudioSource sound ;

	public void Start ()
	{
		button = gameObject.GetComponent (typeof (GUITexture)) as GUITexture ;
		sound = gameObject.GetComponent (typeof (AudioSource)) as AudioSource ;
	}

	public void Update () 
	{
		if( Input.GetButtonDown("Process") && button.HitTest(Input.mousePosition))
		{
			sound.Play() ;
			GameManager.Instance.GoToNextScene( "Assemble");
		}
	}
}
