/*
 * An enemy that grows in from zero scale, rises by moveHeight, fires a set number of aimed shots
 * at the player, then sinks to y = -30 and deactivates itself. Control passes along a chain of
 * iTween callbacks: OnEnable calls Init, which starts Appear; Appear's scale tween calls GoUp when
 * it ends; GoUp's move tween calls Attack; Attack calls GoFinish after its loop; and GoFinish's
 * tween calls Disapper. ApplyDamage runs beside this chain, taking hit points from the shared
 * EnemyCommon and flashing the material red. At zero hit points it emits explosions, reports the
 * defeat and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System;

[RequireComponent( typeof( EnemyCommon ) )]
[AddComponentMenu("Game/AI/Virus6")]
[Serializable]
public class Virus6Contorl : MonoBehaviour
{
	///=== components
	public int				attackTimes = 2;
	/// <summary>
	/// Seconds waited after every attack attempt, including attempts skipped because the player is
	/// missing.
	/// </summary>
	public double			attackInterval = 2;
	/// <summary>
	/// Scales a random offset of up to ±0.5 on x and y added to the unit aim direction, so 0.1
	/// shifts each axis by at most ±0.05.
	/// </summary>
	public float			attackError = 0.1f;
	public float			shotSpeed = 20;
	public float			moveHeight = 10;
	public double			speedUp = 5;
	public double			speedDown = 5;
	public GameObject		generateShot;
	public GameObject		meshObject;

	///=== common
	private double			startY;
	/// <summary>
	/// Overwritten in Appear with startY + moveHeight, so this default is not the rise target.
	/// </summary>
	private double			endY = 10;
	private GameObject		target;
	private Material		material;
	private EnemyCommon		common;
	/// <summary>
	/// Set while a hit flash runs, so hits that overlap it start no second flash.
	/// </summary>
	private bool			damaging;

	///
	///================================
	///= enumrator
	///================================
	///
	virtual public void OnEnable()
	{
		Init();
	}
	
	virtual public void OnDisable()
	{
		StopAllCoroutines();
		iTween.Stop(gameObject, true);
	}
	
	virtual public void Init()
	{
		///= 共通データの取得
		common = (EnemyCommon)GetComponent( typeof(EnemyCommon) );
		
		common.hp = common.maxHP;
		damaging = false;
		// Reading renderer.material gives this object its own material instance, so the color
		// changes below affect only this enemy.
		material = meshObject.renderer.material;
		material.color = new Color(0, 0, 0, 1);
		// Starts at zero scale so the enemy stays invisible until Appear's tween grows it.
		transform.localScale = new Vector3(0, 0, 0);
		StartCoroutine(Appear());
		target = GameObject.FindWithTag("Player");
	}
	
	virtual public IEnumerator Appear()
	{
		// Waits one frame after Init before emitting the effect and reading the start height.
		yield return null;
		
		GlobalParticleManager.GetEntity().Emit((GameObject)Resources.Load("Preload/Global Enemy Appear Effect2"), -1, transform.position, Quaternion.identity);	
		
		animation.CrossFade("Virus6Idle");
		
		startY = transform.position.y;
		// With a start y of 2 and moveHeight 10, the enemy rises to y = 12.
		endY = startY + moveHeight;
		
		iTween.ScaleTo(gameObject, iTween.Hash(
		"time", 0.5f,
		"scale", new Vector3(1, 1, 1),
		"onComplete", "GoUp"));
	}
	
	virtual public void GoUp()
	{
		animation.CrossFade("Virus6Up");
		iTween.MoveTo(gameObject, iTween.Hash(
		"y", endY,
		"speed", speedUp,
		"easetype", iTween.EaseType.easeInOutQuad,
		"orienttopath", false,
		"onComplete", "Attack") );
	}
	
	virtual public IEnumerator Attack()
	{
		// With attackTimes at 0, the loop body never runs and the enemy goes straight to GoFinish.
		for (var i = 0; i < attackTimes; ++i)
		{
			if(target)
			{
				// チャージ演出
				iTween.ColorTo(meshObject, iTween.Hash(
				"color", new Color(0.7f, 0.5f, 0, 0.5f),
				"time", 1.0f,
				"includechildren", false));	
				
				//攻撃アニメーション	
				animation.CrossFade("Virus6Attack");
				
				// The one-second wait matches the one-second charge color tween, so the shot fires
				// when the charge ends.
				yield return new WaitForSeconds(1);
				
				//撃つ弾の向きを算出
				var delta = target.transform.position - transform.position;
				// The direction is normalized before the jitter is added and not afterwards, so
				// the shot speed can differ slightly from shotSpeed.
				delta.Normalize();
				
				//差異を加味
				delta += new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0) * attackError;
				
				//オブジェクト生成
				var shot = InstanceManager.GetEntity().Inst(generateShot, transform.position, Quaternion.identity);
				
				//向きに応じた速度
				shot.rigidbody.velocity = delta*shotSpeed;
				
				// チャージ演出ここまで
				iTween.ColorTo(meshObject, iTween.Hash(
				"color", new Color(0, 0, 0, 1),
				"time", 0.5f,
				"includechildren", false));
				
				animation.CrossFade("Virus6Idle");
		
			}
			
			yield return new WaitForSeconds((float)attackInterval);
		}
		
		GoFinish();
	}
	
	virtual public void GoFinish()
	{
		// Stops any tween still running so the descent tween does not compete with it.
		iTween.Stop(gameObject);
		animation.CrossFade("Virus6Idle");
		iTween.MoveTo(gameObject, iTween.Hash(
		"y", -30.0f,
		"speed", speedDown,
		"easetype", iTween.EaseType.easeInOutQuad,
		"onComplete", "Disapper") );
	}
	
	virtual public void Disapper()
	{
		material.color = new Color(0, 0, 0, 1);
		gameObject.SetActiveRecursively(false);
	}
	
	virtual public IEnumerator ApplyDamage( Hashtable info )
	{
		// Hits on an enemy that is already dead are ignored.
		if( common.hp <= 0 ) yield break;
		
		// The info table must hold a "damage" entry that can be converted to a double.
		double damage = Convert.ToDouble(info["damage"]);
		common.hp -= damage;
	
		if( common.hp <= 0 )
		{
			GlobalParticleManager.GetEntity().Emit((GameObject)Resources.Load("Preload/Global Explosion2"), -1, transform.position, Quaternion.identity);	
			GlobalParticleManager.GetEntity().Emit((GameObject)Resources.Load("Preload/Global Explosion2+"), -1, transform.position, Quaternion.identity);	
			((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
			Disapper();
		}
	
		// After a fatal hit, control still reaches this flash check.
		if( !damaging )
		{
			damaging = true;
			material.color = new Color(1, 0, 0, 0.5f);
			yield return new WaitForSeconds(0.1f);
			material.color = new Color(0, 0, 0, 1);
			yield return new WaitForSeconds(0.05f);
			damaging = false;
		}
	}
	
	///
	///================================
	///= script
	///================================
	///
	virtual public void OnDrawGizmos()
	{
		// Draws the rise path from the current position up by moveHeight, for the editor.
		Gizmos.color = new Color(0.8f, 0.2f, 0.2f, 0.5f);
		Gizmos.DrawLine(new Vector3(transform.position.x, transform.position.y, transform.position.z), 
		new Vector3(transform.position.x, transform.position.y + moveHeight, transform.position.z));
	}

	virtual public void Main()
	{

	}
}
