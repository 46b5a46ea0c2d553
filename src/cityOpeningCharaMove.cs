/*
 * Makes the mesh material's _BaseColor transparent white, then moves the object to firstStop over
 * 5 seconds after fistDelay. Start waits fistDelay + 4 seconds, so the move to secondStop begins
 * before the first five-second move ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Level/City/City Opening Chara Move")]
public class cityOpeningCharaMove : MonoBehaviour
{
	public float fistDelay = 5.0f;
	public Transform firstStop;
	public Transform secondStop;
	public GameObject mesh;
	
	public IEnumerator Start()
	{
		mesh.renderer.material.SetColor("_BaseColor", new Color(1,1,1,0));
		iTween.MoveTo (gameObject, new Hashtable{
			{"position", firstStop},
			{"time", 5},
			{"delay", fistDelay}
		});
		yield return new WaitForSeconds(fistDelay+4);
		iTween.MoveTo (gameObject, new Hashtable{
			{"position", secondStop},
			{"time", 5}
		});
	}
}
