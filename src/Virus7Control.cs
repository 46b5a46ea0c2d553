/*
 * An enemy that scales in and then travels a fixed world-space offset. While it travels, an Attack
 * coroutine repeatedly charges, turns toward the player and fires a burst of shots. When the
 * travel ends, GoFinish sends it sideways toward the nearer screen side and Disapper deactivates
 * it. The finished flag is shared between GoFinish or Disapper and the Attack loop, so attacks
 * stop once the enemy leaves. ApplyDamage takes hit points from EnemyCommon. On death it disables
 * the collider, stops Attack, plays an explosion and a fade, and deactivates the object 1.5
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Game/AI/Virus7")]
[RequireComponent( typeof( EnemyCommon ) )]
[Serializable]
public class Virus7Control : MonoBehaviour
{
	///=== components
	//iTween用パラメータ
	public double		attackFirstDelay = 5.0;	//開始時から攻撃開始までの時間[s]
	public double		attackInterval = 5.0;	//攻撃の間隔（2つの攻撃の間の時間）[s]
	public float		attackError;
	public double		shotInterval = 0.5;		//ショットを撃つ間隔[s]
	public int			shotNum = 5;			//一回の攻撃で撃つ弾の数
	public float		shotSpeed = 50;			//ショットの速度[m/sec]
	/// <summary>
	/// Passed to iTween MoveAdd as a world-space amount. Its direction is also the facing the enemy
	/// turns back to after each burst.
	/// </summary>
	public Vector3		movement = new Vector3(0, 0, -50); //iTween MoveAddで追加する移動量[m]
	/// <summary>
	/// iTween speed in units per second, so the default 50-unit move at speed 1 takes 50 seconds.
	/// </summary>
	public double		speed = 1;				//Moveの速さ[m/sec]
	
	//生成するオブジェクトのプレファブ
	public GameObject				shotPrefab;				//撃つやつ
	public ParticleSystem	chargeParticleSystem;	//チャージの光を出すやつ
	public ParticleSystem	fireParticleSystem;		//射撃煙
	public AudioSource		chargeAudio;		//チャージ音
	
	///=== common
	private GameObject		target;
	/// <summary>
	/// Found in Init under "Armature/virus7", the same child that supplies the material.
	/// </summary>
	private GameObject		meshObject;
	private Material		material;
	private EnemyCommon		common;
	
	/// <summary>
	/// Checked at the top of each Attack cycle. Once set, no new charge begins.
	/// </summary>
	private bool			finished = false;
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
		finished = damaging = false;
		// Turned back on because a previous death turns the collider off.
		collider.enabled = true;
		material = transform.Find("Armature/virus7").renderer.material;
		meshObject = transform.Find("Armature/virus7").gameObject;
		// The base color is white here, and the damage flash restores this white.
		material.color = new Color(1, 1, 1, 1);
		transform.localScale = new Vector3(0, 0, 0);
		StartCoroutine(Appear());
		target = GameObject.FindWithTag("Player");
		
		chargeParticleSystem.enableEmission = false;
		fireParticleSystem.enableEmission = false;
	}
	
	virtual public IEnumerator Appear()
	{
		yield return null;
		
		GlobalParticleManager.GetEntity().Emit((GameObject)Resources.Load("Preload/Global Enemy Appear Effect3"), -1, transform.position, Quaternion.identity);	
		
		animation.CrossFade("Virus7Idle");
		
		iTween.ScaleTo(gameObject, iTween.Hash(
		"time", 1.0f,
		"scale", new Vector3(1, 1, 1),
		"onComplete", "Movement"));
		
		// Started by name so that StopCoroutine("Attack") in GoFinish and ApplyDamage can stop it.
		StartCoroutine("Attack");
	}
	
	virtual public void Movement()
	{
		iTween.MoveAdd(gameObject, iTween.Hash(
		"amount", movement,
		"speed", speed,
		"easetype", iTween.EaseType.linear,
		"space", "world",
		"orienttopath", false,
		"onComplete", "GoFinish") );
	}
	
	virtual public IEnumerator Attack()
	{
		yield return new WaitForSeconds((float)attackFirstDelay);
		// The loop ends only when the player object is gone or finished is set. Both are checked
		// before each charge begins.
		while(true)
		{
			//ターゲットが消えたおわり
			if(!target||finished)
				break;
			
			animation.CrossFade("Virus7Attack");
			
			//チャージ演出
			chargeParticleSystem.enableEmission = true;
			chargeAudio.volume = 1.0f;
			chargeAudio.pitch = -2.0f;
			chargeAudio.Play();
			
			iTween.AudioTo(chargeAudio.gameObject, 2.0f, 2.0f, 2.0f);
			
			// The charge lasts three seconds before the aim is taken.
			yield return new WaitForSeconds(3);
			chargeAudio.Stop();
			
			//撃つ弾の向きを算出
			var delta = target.transform.position - transform.position + new Vector3(0, 2.5f, 0);
			delta.Normalize();
			
			//差異を加味
			delta += new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0) * attackError;
			
			//向きが決まったのでそっち向く
			var rotTo = Quaternion.LookRotation(delta).eulerAngles;
			iTween.RotateTo(gameObject, iTween.Hash(
			"rotation", rotTo,
			"time", 0.2f,
			"easetype", iTween.EaseType.linear) );
			
			// チャージ演出ここまで
			chargeParticleSystem.enableEmission = false;
			// Waits out the 0.2-second turn so the burst leaves after the enemy faces its aim.
			yield return new WaitForSeconds(0.2f);
			
			// 射撃演出
			fireParticleSystem.enableEmission = true;
			
			//逐次撃つやつ
			for(var s = 0; s < shotNum; s++)
			{
			
				// Every shot in a burst spawns at the charge particle position and uses the same
				// direction.
				var shot = InstanceManager.GetEntity().Inst(shotPrefab, chargeParticleSystem.transform.position, Quaternion.identity);
			
				//向きに応じた速度
				shot.rigidbody.velocity = delta*shotSpeed;
				
				// With 5 shots at 0.5 seconds apart, a burst takes 2.5 seconds.
				yield return new WaitForSeconds((float)shotInterval);
			}
			
			//そっぽ向く
			rotTo = Quaternion.LookRotation(movement).eulerAngles;
			iTween.RotateTo(gameObject, iTween.Hash(
			"rotation", rotTo,
			"time", 0.2f,
			"easetype", iTween.EaseType.linear) );
			
			// 射撃演出おわり
			fireParticleSystem.enableEmission = false;
			
			//通常待機モーション
			animation.CrossFade("Virus7Idle");
	
			yield return new WaitForSeconds((float)attackInterval);
		}
	}
	
	virtual public void GoFinish()
	{
		// Setting finished also ends Attack at its next check if stopping it by name misses it.
		finished = true;
		
		StopCoroutine("Attack");
		chargeParticleSystem.enableEmission = false;
		fireParticleSystem.enableEmission = false;

		animation.CrossFade("Virus7Idle");
		int x = 30;
		// At x = -3 the sideways move becomes -30, pushing the enemy further from the center. At x
		// ≥ 0 it stays +30.
		if(transform.position.x < 0)
			x *= -1;
		// A relative five-second move that turns the enemy along its path and calls Disapper at
		// the end.
		iTween.MoveAdd(gameObject, iTween.Hash(
		"x", x,
		"z", -20.0f,
		"time", 5.0f,
		"easetype", iTween.EaseType.easeInOutQuad,
		"space", "world",
		"orienttopath", true,
		"onComplete", "Disapper") );
	}
	
	virtual public void Disapper()
	{
		finished = true;
		
		// Ends Attack and any other coroutine on this component before deactivation.
		StopAllCoroutines();
		chargeParticleSystem.enableEmission = false;
		fireParticleSystem.enableEmission = false;
		
		chargeAudio.Stop();
		gameObject.SetActiveRecursively(false);
	}
	
	virtual public IEnumerator ApplyDamage( Hashtable info )
	{
		if( common.hp <= 0 ) yield break;
		
		double damage = Convert.ToDouble(info["damage"]);
		common.hp -= damage;
	
		if( common.hp <= 0 )
		{
			// Disabling the collider blocks further hits during the 1.5-second death animation.
			// Any hits that still arrive exit early because hit points are already at or below
			// zero.
			collider.enabled = false;
			StopCoroutine("Attack");
			// 爆発演出
			var exp = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion6"), transform.position, Quaternion.identity);
			((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
			
			//撃墜モーション
			
			animation.CrossFade("Virus7Down");
			// Fades the mesh's _Color to fully transparent over one second, while the down
			// animation plays.
			iTween.ColorTo(meshObject, iTween.Hash(
			"color", new Color(0, 0, 0, 0.0f),
			"time", 1.0f,
			"NamedColorValue", "_Color",
			"includechildren", false));
			
			// Waits for the fade and the down animation to finish, then deactivates the object.
			yield return new WaitForSeconds(1.5f);
			Disapper();
		}
	
		if( !damaging )
		{
			damaging = true;
			material.color = new Color(1, 0, 0, 0.5f);
			yield return new WaitForSeconds(0.1f);
			material.color = new Color(1, 1, 1, 1);
			yield return new WaitForSeconds(0.05f);
			damaging = false;
		}
	}
	
	virtual public void OnDrawGizmos()
	{
	}

	virtual public void Main()
	{

	}
}
