/*
 * Drives a stationary virus enemy on timers rather than a path. Enabling resets its HP, black
 * material and zero scale. After appearDelay it grows in, then repeatedly charges, turns toward
 * the player and fires from one unit above its center. Appear hands off to Attack through an
 * iTween onComplete callback, while Init separately waits livingTime from enable before starting
 * GoFinish, which plays a sinking animation for one second and deactivates the object. ApplyDamage
 * can end it sooner when HP runs out.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/AI/Virus3")]
public class Virus3Control : MonoBehaviour {
	/// <summary>
	/// Pause after each attempt; a cycle that fires also includes the one-second charge, so with
	/// defaults shots come about every 6 seconds.
	/// </summary>
	public float attackRate	= 5.0f;					// 攻撃の間隔
	public float attackError	= 0.1f;				// 攻撃の許容誤差
	public float shotSpeed		= 20.0f;			// 射撃速度
	/// <summary>
	/// Counted from enable, so it includes appearDelay and the half-second grow-in.
	/// </summary>
	public float livingTime		= 10.0f;			// ウイルスの生存時間
	/// <summary>
	/// Seconds before the grow-in starts; until then the object stays at zero scale.
	/// </summary>
	public float appearDelay;						// ウイルス出現遅延
	public GameObject generateShot	= null;			// ウイルス攻撃弾の発射オブジェクト
	public GameObject meshObject	= null;			// ウイルスのメッシュオブジェクト
	
	// 最大攻撃数
	public int maxEnemyAttack	= 10;
	
	private GameObject target;							// ターゲット
	private Material material;							// マテリアル
	private EnemyCommon common;
	private bool damaging	= false;					// フレーム内でダメージを受けているか
	
	
	// 動作開始時
	void OnEnable() {
		// Init is a coroutine so it can hold the lifetime timer; OnDisable stops it with the rest.
		StartCoroutine( Init() );
	}
	
	// 動作停止時
	void OnDisable() {
		// すべてのコルーチンを終了
		StopAllCoroutines();
		
		// 動作するすべてのiTweenの動作を終了
		iTween.Stop( gameObject, true );
	}
	
	// 初期化
	IEnumerator Init() {
		// コンポーネントの取得
		common = (EnemyCommon)GetComponent(typeof(EnemyCommon));
		
		// HPを最大値にする
		common.hp = common.maxHP;
		// Cleared because a flash stopped by disabling leaves it set.
		damaging = false;
		
		// マテリアルを設定
		material = meshObject.renderer.material;
		// Black is the resting color; the charge tween, the damage flash and Disapper all return
		// to it.
		material.color = new Color( 0, 0, 0, 1 );
		
		// 初期スケールを設定
		transform.localScale = new Vector3(0,0,0);
		
		// ターゲットのオブジェクトを取得
		target = GameObject.FindWithTag("Player");
		
		// 出現動作を開始
		StartCoroutine( Appear() );
		
		// 一定の時間後消失する
		yield return new WaitForSeconds( livingTime );
		
		// 帰還動作を開始
		StartCoroutine( GoFinish() );
	}
	
	// 出現
	IEnumerator Appear() {
		// 出現の遅延
		yield return new WaitForSeconds( appearDelay );
		
		// 出現してから攻撃を開始
		iTween.ScaleTo( gameObject, new Hashtable {
			{ "time", 0.5f },
			{ "scale", new Vector3( 1, 1, 1 ) },
			{ "onComplete", "Attack" }
		});
	}
	
	// 攻撃
	IEnumerator Attack() {
		// 攻撃を繰り返す
		while (true) {
			// 攻撃オブジェクトを取得
			GameObject[] enemyAttacks = GameObject.FindGameObjectsWithTag("Enemy Attack");
			
			// ターゲットがあるかチェック、且つ最大攻撃数以下かどうか
			if( target && enemyAttacks.Length < maxEnemyAttack ) {
				// 射撃位置
				Vector3 shotPos = transform.position + new Vector3( 0, 1, 0 );
				
				// 色をアニメーションさせ溜める
				iTween.ColorTo( meshObject, new Hashtable {
					{ "color", new Color( 1, 0.2f, 0, 0.5f ) },
					{ "time", 1.0f },
					{ "includechildren", false }
				});
				
				// クロスフェードアニメを再生
				animation.CrossFade("Virus3Attack");
				
				// ターゲットの方を向く
				iTween.LookTo( gameObject, new Hashtable {
					{ "looktarget", target.transform },
					{ "time", 1.0f }
				});
				
				// 停止
				yield return new WaitForSeconds (1);
				// The player may be gone after the one-second charge, and then the attack loop
				// ends.
				if( !target ) break;
				
				// 方向計算
				Vector3 delta = target.transform.position - shotPos;
				// Aim is taken from shotPos rather than the center, so the shot heads from where
				// it spawns toward the player.
				delta.Normalize();
				
				// 射撃補正
				delta += new Vector3( Random.value-0.5f, Random.value-0.5f, 0 ) * attackError;
				
				// 射撃生成
				GameObject shot = InstanceManager.GetEntity().Inst( generateShot, shotPos, Quaternion.identity );
				shot.rigidbody.velocity = delta * shotSpeed;
				
				// クロスフェードアニメを再生
				animation.CrossFade("Virus3Idle");
				
				// 色をアニメーションさせ元に戻す
				iTween.ColorTo( meshObject, new Hashtable {
					{ "color", new Color( 0, 0, 0, 1 ) },
					{ "time", 0.5f },
					{ "includechildren", false }
				});
			}
			
			// 攻撃後遅延してから攻撃を再開
			yield return new WaitForSeconds( attackRate );
		}
	}
	
	// 終了
	IEnumerator GoFinish() {
		// 攻撃を終了
		StopCoroutine("Attack");
		
		// 現在稼働中のアニメーションを終了
		iTween.Stop( gameObject, true );
		
		// クロスフェードアニメを再生
		animation.CrossFade("Virus3Down");
		
		// 少し遅延して動作を終了させる
		yield return new WaitForSeconds( 1 );
		
		// 消失動作へ
		Disapper();
	}
	
	// 消滅
	void Disapper() {
		// マテリアル色をリセット
		material.color = new Color( 0, 0, 0, 1 );
		
		// オブジェクトを無効にする
		gameObject.SetActiveRecursively(false);
	}
	
	// ダメージ
	IEnumerator ApplyDamage( Hashtable info ) {
		// HPが残っているかチェック
		if( common.hp > 0 ) {
			// ダメージを取得
			double damage = System.Convert.ToDouble( info[ "damage" ] );
			
			// HPから引く
			common.hp -= damage;
			
			// HPがなくなったかチェック
			if( common.hp <= 0 ) {
				// 敵爆発エフェクト生成
				GlobalParticleManager.GetEntity().Emit( (GameObject)Resources.Load("Preload/Global Explosion3"), -1, transform.position, Quaternion.identity );
				// Plays only on the killing hit, since later hits fail the HP check.
				GlobalParticleManager.GetEntity().Emit( (GameObject)Resources.Load("Preload/Global Explosion3+"), -1, transform.position, Quaternion.identity );
				
				// スコアを加算する
				((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
				
				// 消滅させる
				Disapper();
			}
			
			// ダメージフレーム中かどうか
			if( !damaging ) {
				// ダメージフレームを立てる
				damaging = true;
				
				// 赤色に色セット
				material.color = new Color( 1, 0, 0, 0.5f );
				
				// 少し待ってから元の色にする
				yield return new WaitForSeconds( 0.1f );
				
				// 元の色にする
				material.color = new Color( 0, 0, 0, 1 );
				
				// 少し待ってからフレームフラグを消す
				yield return new WaitForSeconds( 0.05f );
				
				// フレームフラグ終了
				damaging = false;
			}
		}
	}
}
