/*
 * Tints an object toward toColor. Each frame, while the object's material colour still equals the
 * colour recorded at Start, a colour tween named ghost starts on the object and its children. Once
 * the colour moves off the default, no new tween starts.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;
using Boo.Lang.Procedural;
using Boo.Lang.Serialization;
using Boo.Lang.Compiler;
using Boo.Lang.PatternMatching;
using UnityScript.Lang;
[Serializable]
[AddComponentMenu("Game/AI/EnemyGhost")]
public class EnemyGhost : MonoBehaviour
{
	public Color toColor;
	public double time = 1F;
	public GameObject @object;
	public string colorName = "_Color";
	public Material material;
	public Color defaultColor;
	public virtual new void Start()
	{
		// Reading renderer.material gives this renderer its own material instance, so the recorded
		// default belongs to this object.
		material = @object.transform.renderer.material;
		defaultColor = material.GetColor(colorName);
	}

	public virtual new void Update()
	{
		if (((@object.transform.renderer.material.GetColor(colorName)) == defaultColor))
		{
			Hash tweenArgs;
			tweenArgs = new Hash();
			tweenArgs.Add("name", "ghost");
			tweenArgs.Add("NamedColorValue", colorName);
			tweenArgs.Add("color", toColor);
			tweenArgs.Add("time", time);
			tweenArgs.Add("includechildren", true);
			iTween.ColorTo(@object, tweenArgs);
		}
	}
}
