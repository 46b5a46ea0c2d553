/*
 * Passes damage from one part of a boss to its controller. ApplyDamage forwards the damage value
 * and this area's name as a NoticeHit message, and does nothing when no controller is set.
 */
using System;
using System.Collections;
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
[AddComponentMenu("Game/AI/BossHitArea")]
public class BossHitArea : MonoBehaviour
{
	public string areaName;
	public GameObject control;
	public virtual new void ApplyDamage(Hashtable info)
	{
		if (control != null)
		{
			Hash hitInfo;
			hitInfo = new Hash();
			hitInfo.Add("areaName", areaName);
			hitInfo.Add("damage", info["damage"]);
			// DontRequireReceiver avoids an error if the controller has no NoticeHit.
			control.SendMessage("NoticeHit", hitInfo, SendMessageOptions.DontRequireReceiver);
		}
	}
}
