/*
 * Draws an enemy's hp as a bar whose width follows the hp fraction and stays centred on its
 * starting x. It fades the bar and its base in or out when the enemy's active state changes.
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
[AddComponentMenu("Game/AI/GUI Enemy HP Bar")]
public class EnemyHpBar : MonoBehaviour
{
	public EnemyCommon enemy;
	public GUITexture enemyHPBarGUI;
	public GUITexture enemyHPBaseGUI;
	private double hpMaxWidth;
	private double hpCenterX;
	private bool enemyIsActive;
	public virtual new void Start()
	{
		if (enemy != null && enemyHPBarGUI != null)
		{
			// The enemy's active state, the full width and the centre x are all captured once, at
			// Start.
			enemyIsActive = enemy.gameObject.active;
			hpMaxWidth = enemyHPBarGUI.pixelInset.width;
			hpCenterX = enemyHPBarGUI.pixelInset.center.x;
		}
		if ((!enemyIsActive))
		{
			Color barColor;
			barColor = enemyHPBarGUI.color;
			barColor.a = 0;
			enemyHPBarGUI.color = barColor;
			Color baseColor;
			baseColor = enemyHPBaseGUI.color;
			baseColor.a = 0;
			enemyHPBaseGUI.color = baseColor;
		}
	}

	public virtual new void Update()
	{
		if (enemy != null && enemyHPBarGUI != null)
		{
			Rect barInset;
			barInset = enemyHPBarGUI.pixelInset;
			// For example, a bar 200 px wide at 5 of 10 hp becomes 100 px.
			barInset.width = ((float)(hpMaxWidth * (enemy.hp / enemy.maxHP)));
			enemyHPBarGUI.pixelInset = barInset;
			Rect centeredInset;
			Vector2 center;
			centeredInset = enemyHPBarGUI.pixelInset;
			center = centeredInset.center;
			// Recentring after the width change makes the bar shrink from both ends instead of
			// from one edge.
			center.x = ((float)hpCenterX);
			centeredInset.center = center;
			enemyHPBarGUI.pixelInset = centeredInset;
			if ((enemyIsActive != enemy.gameObject.active))
			{
				if ((!enemyIsActive))
				{
					// When the enemy becomes active, the bar fades to half alpha over 3 s. When it
					// becomes inactive, the bar fades out over 1 s.
					iTween.FadeTo(enemyHPBarGUI.gameObject, 0.5F, 3F);
					iTween.FadeTo(enemyHPBaseGUI.gameObject, 0.5F, 3F);
				}
				else
				{
					iTween.FadeTo(enemyHPBarGUI.gameObject, 0, 1F);
					iTween.FadeTo(enemyHPBaseGUI.gameObject, 0, 1F);
				}
				enemyIsActive = enemy.gameObject.active;
			}
		}
	}
}
