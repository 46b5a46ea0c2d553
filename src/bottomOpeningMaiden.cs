/*
 * After laughDelay seconds from Start, cross-fades the object's animation to the IrcaLaugh clip
 * over half a second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Game/Level/Bottom/Bottom Opening Maiden")]
public class bottomOpeningMaiden : MonoBehaviour
{
	public double laughDelay = 14;
	
	public IEnumerator Start()
	{
		yield return new WaitForSeconds((float)laughDelay);
		animation.CrossFade("IrcaLaugh", 0.5f);
	}
	
	public void Update()
	{
	}
}
