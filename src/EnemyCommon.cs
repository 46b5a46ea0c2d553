/*
 * Holds an enemy's hp and score, and handles its defeat. Defeated adds the score, shows it on the
 * object tagged Score, and rolls at most one item drop. The drop chance depends on the items the
 * player holds, a boost value and a count of random weapons kept in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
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
[AddComponentMenu("Game/AI/Enemy Common")]
public class EnemyCommon : MonoBehaviour
{
	/// <summary>
	/// hp is read and lowered by other components; maxHP is the divisor for hp fractions.
	/// </summary>
	public double maxHP = 10F;
	public double hp = 10F;
	public int score = 10;
	public GameObject[] dropItem;
	public float[] dropProbabilities;
	private ScoreDisplayNGUI scoreBase;
	public virtual new void Start()
	{
		scoreBase = ((ScoreDisplayNGUI)(GameObject.FindGameObjectWithTag("Score").GetComponent(typeof(ScoreDisplayNGUI))));
	}

	public virtual new void Defeated()
	{
		GameManager.Instance.AddScore(score);
		if (scoreBase)
		{
			scoreBase.StartCoroutine_Auto(scoreBase.DisplayAddScore(score));
		}
		double probabilityRate;
		probabilityRate = 1F;
		int itemHaveNumber;
		// itemHaveNumber counts shields plus the sum of every weapon count.
		itemHaveNumber = GameManager.Instance.acqItemShield;
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(GameManager.Instance.acqItemWeapon);
			try
			{
				System.Collections.DictionaryEntry entry;
				while (enumerator.MoveNext())
				{
					entry = ((System.Collections.DictionaryEntry)Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(System.Collections.DictionaryEntry)));
					{
						int weaponCount;
						weaponCount = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(entry.Value);
						UnityRuntimeServices.Update(enumerator, entry);
						itemHaveNumber += weaponCount;
					}
				}
			}
			finally
			{
				IDisposable disposable;
				disposable = (enumerator as IDisposable);
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		// The boost scales drop chances by 10% per point. For example, a boost of 3 gives 1.3.
		probabilityRate *= (1f + (0.1F * GameManager.Instance.boost));
		int randomGot;
		randomGot = PlayerPrefs.GetInt("RandomWeaponGotNumber", 0);
		// These cases replace the boost multiplier rather than adding to it. A player with no
		// items gets ×2 if no random weapon has been recorded yet, or ×1.3 if fewer than 3 have.
		if (((randomGot == 0) && (itemHaveNumber == 0)))
		{
			probabilityRate = 2F;
		}
		else
		{
			if (((randomGot < 3) && (itemHaveNumber == 0)))
			{
				probabilityRate = 1.3F;
			}
		}
		int i;
		i = 0;
		while (i < (dropProbabilities.Length))
		{
			float dropRate;
			dropRate = dropProbabilities[i];
			// A rate of 1 or more is left unscaled. Random.value never exceeds 1, so that entry
			// always drops.
			if (!(dropRate >= 1f))
			{
				dropRate = (float)(dropRate * probabilityRate);
			}
			// For example, a rate of 0.2 with a multiplier of 1.3 becomes 0.26. The first entry
			// that passes its roll and has an item spawns that item, and the break stops later
			// entries.
			if ((UnityEngine.Random.value <= dropRate))
			{
				if ((dropItem.Length > i) && dropItem[i])
				{
					InstanceManager.GetEntity().Inst(dropItem[i], transform.position, Quaternion.identity);
					break;
				}
			}
			i++;
		}
	}
}
