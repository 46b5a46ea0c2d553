/*
 * Each time the component is enabled on a screen wider than tall, it sets the camera's field of
 * view to fovInLandScape, which defaults to 25.
 */
using UnityEngine;

[AddComponentMenu("Game/Camera/FoV Changer")]
[RequireComponent(typeof(Camera))]
public class FoVChanger : MonoBehaviour
{
	public float fovInLandScape ;

	public FoVChanger() { fovInLandScape = 25.0f ; }
		
	public void OnEnable()
	{
		if( Screen.width > Screen.height )
			camera.fov =  fovInLandScape ;
	}
	
	public void Update () {
		
	}
}
