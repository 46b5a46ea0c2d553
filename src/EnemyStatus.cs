/*
 * Shows an enemy's HP on an NGUI fill bar and fades the bar in or out when the enemy object
 * becomes active or inactive.
 */
using UnityEngine;

[AddComponentMenu("Game/AI/GUI Enemy Status")]
public class EnemyStatus : MonoBehaviour {
	
	public EnemyCommon enemy;
	public UISprite enemyHpBaseNGUI;
	public UIFilledSprite enemyHpBarNGUI;
	public bool enemyIsActive;
	public void Start () {
		// If either reference is missing, enemyIsActive keeps its Inspector value.
		if(enemy && enemyHpBaseNGUI) { enemyIsActive = enemy.gameObject.active; }
		if(!enemyIsActive) {
			TweenColor.Begin(enemyHpBaseNGUI.gameObject, 0.1f, new Color(0.0f, 0.0f, 0.0f, 0.0f));
			TweenColor.Begin(enemyHpBarNGUI.gameObject, 0.1f, new Color(0.0f, 0.0f, 0.0f, 0.0f));
		}
	}
	public void Update () {
		if(enemy && enemyHpBaseNGUI) {
			// For example, hp 30 of maxHP 60 gives a fill of 0.5.
			enemyHpBarNGUI.fillAmount = (float)(enemy.hp / enemy.maxHP);
			if(enemyIsActive != enemy.gameObject.active) {
				if(!enemyIsActive) {
					TweenColor.Begin(enemyHpBaseNGUI.gameObject, 2.0f, new Color(1.0f, 1.0f, 1.0f, 1.0f));
					TweenColor.Begin(enemyHpBarNGUI.gameObject, 2.0f, new Color(1.0f, 1.0f, 1.0f, 1.0f));
				} else {
					TweenColor.Begin(enemyHpBaseNGUI.gameObject, 0.5f, new Color(0.0f, 0.0f, 0.5f, 0.0f));
					TweenColor.Begin(enemyHpBarNGUI.gameObject, 0.5f, new Color(0.0f, 0.0f, 0.5f, 0.0f));
				}
				// Recording the new state makes each fade start once per change rather than every
				// frame.
				enemyIsActive = enemy.gameObject.active;
			}
		}
	}
}
