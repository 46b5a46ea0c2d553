/*
 * At start, tweens the named colour property of the target object's material to toColor over time
 * seconds after delay, leaving child objects unchanged.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[AddComponentMenu("Game/Effect/Texture Fade")]
public class TextureFade : MonoBehaviour
{
	public float delay;
	public float time = 1.0f;
	public GameObject targetObject;
	public string targetColorName = "_Color";
	public Color toColor;
	
	public void Start()
	{
		iTween.ColorTo(targetObject, new Hashtable{{"delay",delay}, {"time",time}, {"NamedColorValue",targetColorName}, {"color",toColor}, {"includechildren",false}});
	}
}
