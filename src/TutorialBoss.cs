/*
 * At start, loops the idle animation and moves the object linearly to aimPos over ten seconds
 * while facing along its path. It also tints the mesh material black with a translucent red rim.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Level/Tutorial/Boss")]
public class TutorialBoss : MonoBehaviour
{
	public Transform aimPos;
	
	public GameObject meshObject;

	public void Start()
	{
		animation["Boss5Idle"].wrapMode = WrapMode.Loop;
		iTween.MoveTo(gameObject, new Hashtable{{"position",aimPos}, {"time",10f}, {"easetype",iTween.EaseType.linear}, {"orienttopath",true}});
		
		meshObject.renderer.material.SetColor("_BaseColor", new Color(0,0,0,0));
		meshObject.renderer.material.SetColor("_RimColor", new Color(1,0,0,0.3f));
	}
}
