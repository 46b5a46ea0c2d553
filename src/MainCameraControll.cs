/*
 * Controls the main camera. For startAnimationTime seconds it plays an intro animation, then it
 * follows the player. The player's movement inside the level's control area is scaled onto a
 * smaller area, sized so the view stays within the level bounds. Start works out that area from
 * the field of view, the camera-to-target depth and pixel margins. It also fits the touchpad zone
 * between the top and bottom margins and gives the character a world-units-per-pixel rate.
 */
using UnityEngine;
using System;

[AddComponentMenu("Game/Camera/Main Camera Controll")]
public class MainCameraControll : MonoBehaviour {
	
	public int upSpacePixel = 40;
	public int underSpacePixel = 40;
	public double sideSpace = 0.5;
	public MainCharacterControll target;
	public Rect tagetControlArea;
	public TouchPad touchpad;
	public double startAnimationTime = 5;
	private double elapsedTime;
	private Rect controllArea;
	private Vector3 cameraFirstPosition;
	private Vector3 targetFirstPosition;
	private double upSpaceAngle;
	private int cameraPhase = 0;
	public void Start () {
		if(!target) {
			target = (MainCharacterControll)GameObject.FindWithTag("Player").GetComponent(typeof(MainCharacterControll));
		}
		targetFirstPosition = target.transform.position;
		cameraFirstPosition = transform.position;
		// 0.5·H·tan(90° − fov/2) is the focal length in pixels, so upSpaceAngle is the part of the
		// half field of view taken up by the top upSpacePixel band.
		float upSpaceTanGen = 0.5f * Screen.height * Mathf.Tan(Mathf.Deg2Rad * 0.5f * (180 - camera.fieldOfView));
		upSpaceAngle = 0.5f*camera.fieldOfView - Mathf.Rad2Deg * Mathf.Atan2(0.5f*Screen.height - upSpacePixel, upSpaceTanGen);
		float distance = target.transform.position.z - transform.position.z;
		LevelAttribute LA = (LevelAttribute)GameObject.FindWithTag("Level Attribute").GetComponent(typeof(LevelAttribute));
		tagetControlArea = LA.controllArea;
		// Each vertical edge is pulled in by the visible half-height at the target's depth, less
		// the top margin's angle.
		controllArea.yMax = tagetControlArea.yMax - (distance * Mathf.Tan((float)(Mathf.Deg2Rad * (0.5f * camera.fieldOfView - upSpaceAngle))));
		controllArea.yMin = tagetControlArea.yMin + (distance * Mathf.Tan((float)(Mathf.Deg2Rad * (0.5f * camera.fieldOfView - upSpaceAngle))));
		// Horizontally the full half-width is used, widened by sideSpace on each side.
		controllArea.xMax = (float)(tagetControlArea.xMax - (camera.aspect * distance * Mathf.Tan(Mathf.Deg2Rad * 0.5f * camera.fieldOfView) ) + sideSpace);
		controllArea.xMin = (float)(tagetControlArea.xMin + (camera.aspect * distance * Mathf.Tan(Mathf.Deg2Rad * 0.5f * camera.fieldOfView) ) - sideSpace);
		// When the level is smaller than the view on an axis, the area collapses to zero and the
		// camera does not move on that axis.
		if(!(controllArea.height >= 0)) { controllArea.yMax = controllArea.yMin = 0; }
		if(!(controllArea.width >= 0)) { controllArea.xMax = controllArea.xMin = 0; }
		touchpad.touchZone.x = 0;
		touchpad.touchZone.y = upSpacePixel;
		touchpad.touchZone.width = (float)Screen.width;
		touchpad.touchZone.height = (float)Screen.height - upSpacePixel - underSpacePixel;
		// This is world units per screen pixel at the target's depth: at distance 10 with fov 60
		// and a height of 600, 2·10·tan 30° ≈ 11.55, divided by 600 gives about 0.019.
		float inputRate = (2*distance*Mathf.Tan(Mathf.Deg2Rad * 0.5f * camera.fieldOfView))/Screen.height;
		target.touchpadInputRate = inputRate;
	}
	
	public void Update () {
		elapsedTime += Time.deltaTime;
		if(cameraPhase == 0) {
			// Once the intro ends, the camera goes back to its starting pose so the follow offsets
			// begin from cameraFirstPosition.
			if(!(elapsedTime <= startAnimationTime)) {
				cameraPhase = 1;
				animation.Stop();
				transform.position = cameraFirstPosition;
				transform.rotation = Quaternion.identity;
			}
		} else if(cameraPhase == 1) {
			Vector3 moveVector = target.transform.position - targetFirstPosition;
			// Crossing the whole target area moves the camera across the whole controllArea.
			float x = (moveVector.x/tagetControlArea.width) * controllArea.width;
			float y = (moveVector.y/tagetControlArea.height) * controllArea.height;
			transform.position = cameraFirstPosition + new Vector3(x, y, 0);
		}
	}
}
