/*
 * Plays its sound and requests the "Shop" scene from the game manager on the frame "Process" is
 * pressed while the pointer lies over the attached GUI texture.
 */
using UnityEngine;

[AddComponentMenu("Game/Level/Level Select/Click Shop")]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class ClickGoToShop : MonoBehaviour {
	
	private GUITexture button ;
	private AudioSource sound ;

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
			GameManager.Instance.GoToNextScene( "Shop");
		}
	}
}
