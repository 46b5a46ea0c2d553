/*
 * Start launches two iTween moves together: the object follows cameraPath for cameraTime seconds
 * after delay while turning toward lookTarget, and lookTarget moves to targetMovePosition after
 * targetMoveDelay. With the defaults the path runs from 2 to 12 seconds and the target shifts at 9
 * seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Level/City/City Ending Camera Move")]
public class cityEndingCameraMove : MonoBehaviour
{
	public float delay = 2.0f;
	public Transform[] cameraPath;
	public Transform lookTarget;
	public float cameraTime = 10f;
	
	public Transform targetMovePosition;
	public float targetMoveDelay = 9f;
	public float targetMoveTime = 1f;
	
	public void Start()
	{
		iTween.MoveTo(gameObject, new Hashtable{
			{"path", cameraPath},
			{"delay", delay},
			{"time", cameraTime},
			{"looktarget", lookTarget},
			{"looktime", 2.0f},
			{"easetype", iTween.EaseType.easeInOutQuad}
		});
		iTween.MoveTo(lookTarget.gameObject, new Hashtable{
			{"position", targetMovePosition.position},
			{"delay", targetMoveDelay},
			{"time", targetMoveTime},
			{"easetype", iTween.EaseType.easeInOutQuad}
		});
	}
	
	public void Update() {
	}
	
	/// <summary>
	/// Draws each path point as a sphere and the curve through them in the editor.
	/// </summary>
	public void OnDrawGizmos()
	{
		for(int i=0; i<cameraPath.Length; i++)
			Gizmos.DrawWireSphere(cameraPath[i].position, 1f);
		iTween.DrawPath(cameraPath);
	}
}
