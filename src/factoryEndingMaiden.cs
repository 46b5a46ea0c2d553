/*
 * Cross-fades to IrcaWave waveDelay seconds after Start, then after attackedDelay more switches to
 * IrcaDamage and moves the object to the world position move over one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Level/Factory/Ending Maiden")]
public class factoryEndingMaiden : MonoBehaviour
{
	public float waveDelay = 15f;
	public float attackedDelay = 5f;
	public Vector3 move;
	
	public IEnumerator Start()
	{
		yield return new WaitForSeconds(waveDelay);
		animation.CrossFade("IrcaWave");
		yield return new WaitForSeconds(attackedDelay);
		animation.CrossFade("IrcaDamage");
		iTween.MoveTo(gameObject, new Hashtable{
			{"position", move},
			{"time", 1f},
			{"easetype", iTween.EaseType.easeInOutQuad}
		});
	}
	
	public void Update()
	{
	}
}
