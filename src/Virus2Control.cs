/*
 * Drives a virus enemy through a cycle where each step starts the next. After enabling, it grows
 * from zero scale at its spawn point and rises by moveHeight. It fires one aimed shot if the
 * player exists and fewer than maxEnemyAttack enemy attacks are present. It then turns and sinks
 * back to its starting height while advancing toward smaller Z, and repeats. Steps hand off
 * through iTween onComplete callbacks named by string, so renaming GoUp, Attack, GoDown or
 * Disapper breaks the chain. When the next advance would pass moveLimitZ it climbs away and
 * deactivates, and ApplyDamage ends it sooner once HP runs out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// EnemyCommon must sit on the same object, since Init and ApplyDamage read and write its HP.
/// </summary>
[AddComponentMenu("Game/AI/Virus2")]
[RequireComponent (typeof (EnemyCommon))]
public class Virus2Control : MonoBehaviour {
	/// <summary>
	/// Scales a random X/Y offset, each part in [-0.5, 0.5), added to the unit aim vector; at 0.1
	/// each part shifts by at most 0.05.
	/// </summary>
	public float attackError					= 0.1f;			// 攻撃の許容誤差
	public float shotSpeed						= 20.0f;		// 射撃速度
	/// <summary>
	/// Rise above the spawn height: spawning at y 3 gives endY 10 with the default.
	/// </summary>
	public float moveHeight						= 7.0f;			// ウイルス移動の高さ
	public float moveForward					= 10.0f;		// ウイルス移動の前進
	public float moveLimitZ						= 20.0f;		// ウイルス移動の位置Zの最小値
	/// <summary>
	/// Passed to iTween as a speed, so rise and fall durations grow with the distance covered.
	/// </summary>
	public double speedUp						= 5.0;			// ウイルス上昇速度
	public double speedDown						= 5.0;			// ウイルス下降速度
	public GameObject generateShot				= null;			// ウイルス攻撃弾の発射オブジェクト
	/// <summary>
	/// Target of the one-second charge tween before each shot; defaultColor is tweened back after
	/// firing.
	/// </summary>
	public Color attackColor					= new Color( 0.7f, 0.5f, 0, 0.5f ); // 色の変化
	/// <summary>
	/// Init caches its renderer's material and takes its original _Color as defaultColor.
	/// </summary>
	public GameObject meshObject				= null;			// ウイルスのメッシュオブジェクト
	
	// 最大攻撃数
	public int maxEnemyAttack					= 10;
	
	/// <summary>
	/// Captured in Appear after the one-frame wait; GoDown sinks back to it and endY is derived
	/// from it.
	/// </summary>
	private double startY						= 0.0;			// ウイルス位置の始点Y
	private double endY							= 10.0;			// ウイルス位置の終点Y
	private GameObject target					= null;			// ターゲット
	private Material material					= null;			// マテリアル
	private Color defaultColor;									// 元の色
	private EnemyCommon common					= null;			// 共通コンポーネント
	/// <summary>
	/// Keeps hits that land during a red flash from starting another flash.
	/// </summary>
	private bool damaging						= false;		// フレーム内でダメージを受けているか
	
	
	// 動作開始時
	void OnEnable() {
		// Runs on every enable, so an object deactivated by Disapper and enabled again restarts
		// with full HP, zero scale and a fresh cycle.
		Init();
	}
	
	// 動作停止時
	void OnDisable() {
		// すべてのコルーチンを終了
		StopAllCoroutines();
		
		// 動作するすべてのiTweenの動作を終了
		iTween.Stop( gameObject, true );
	}
	
	// 初期化
	void Init() {
		// コンポーネントの取得
		common = (EnemyCommon)GetComponent(typeof(EnemyCommon));
		
		// HPを最大値にする
		common.hp = common.maxHP;
		// Cleared because OnDisable can stop a flash midway, which would leave it set.
		damaging = false;
		
		// マテリアルを設定
		material = meshObject.renderer.material;
		
		// 元の色を取得
		defaultColor = material.GetColor( "_Color" );
		
		// 初期スケールを設定
		transform.localScale = new Vector3(0,0,0);
		
		// 出現動作を開始
		StartCoroutine( Appear() );
		
		// ターゲットのオブジェクトを取得
		target = GameObject.FindWithTag("Player");
	}
	
	// 出現
	IEnumerator Appear() {
		// Waits one frame, so startY and the effect use the position the object holds after that
		// frame.
		yield return null;
		
		// 出現エフェクト
		GlobalParticleManager.GetEntity().Emit( (GameObject)Resources.Load("Preload/Global Enemy Appear Effect2"), -1, transform.position, Quaternion.identity );
		
		// クロスフェードアニメを再生
		animation.CrossFade("Virus2Idle");
		
		// ウイルス移動の始点Yを設定
		startY = transform.position.y;
		
		// ウイルス移動の終点Yを設定
		endY = startY + moveHeight;
		
		// 出現してから上昇を開始
		iTween.ScaleTo( gameObject, new Hashtable {
			{ "time", 0.5f },
			{ "scale", new Vector3( 1, 1, 1 ) },
			{ "onComplete", "GoUp" }
		});
	}
	
	// 上昇
	void GoUp() {
		// クロスフェードアニメを再生
		animation.CrossFade("Virus2Up");
		
		// 終点Yまで上昇する
		iTween.MoveTo( gameObject, new Hashtable {
			{ "y", endY },
			{ "speed", speedUp },
			{ "easetype", iTween.EaseType.easeInOutQuad },
			{ "orienttopath", true },
			{ "onComplete", "Attack" }
		});
	}
	
	// 下降
	void GoDown() {
		// Next Z after one advance. With defaults, from z 50 it moves to 40 and keeps cycling;
		// from z 25 the result 15 is below moveLimitZ 20, so it leaves instead.
		double _forward = transform.position.z - moveForward;
		
		// 前方への位置の最小値チェック
		if( _forward < moveLimitZ ) {
			// Leaving here skips the turn and descent; GoFinish stops running tweens before the
			// final climb.
			GoFinish();
			return;
		}
		
		// クロスフェードアニメを再生
		animation.CrossFade("Virus2Idle");
				
		// 180°向きを変える
		iTween.RotateTo( gameObject, new Hashtable {
			{ "x", 0f },
			{ "y", 180f },
			{ "z", 0f },
			{ "time", 1f },
			{ "easetype", iTween.EaseType.linear }
		});
		
		// 始点Yまで下降しつつ前進する
		iTween.MoveTo( gameObject, new Hashtable {
			{ "y", startY },
			{ "z", _forward },
			{ "speed", speedDown },
			{ "easetype", iTween.EaseType.linear },
			{ "onComplete", "GoUp" }
		});
	}
	
	// 攻撃
	IEnumerator Attack() {
		// 攻撃オブジェクトを取得
		GameObject[] enemyAttacks = GameObject.FindGameObjectsWithTag("Enemy Attack");
		
		// ターゲットがあるかチェック、且つ最大攻撃数以下かどうか
		if( target && enemyAttacks.Length < maxEnemyAttack ) {
			// 色をアニメーションさせ溜める
			iTween.ColorTo( meshObject, new Hashtable {
				{ "color", attackColor },
				{ "time", 1.0f },
				{ "includechildren", false }
			});
			
			// クロスフェードアニメを再生
			animation.CrossFade("Virus2Attack");
			
			// 停止
			yield return new WaitForSeconds (1);
			
			// 方向計算
			Vector3 delta = target.transform.position - transform.position;
			// Normalized before jitter is added, so shotSpeed sets the shot speed up to that small
			// jitter.
			delta.Normalize();
			
			// 射撃補正
			delta += new Vector3( Random.value-0.5f, Random.value-0.5f, 0 ) * attackError;
			
			// 射撃生成
			GameObject shot = InstanceManager.GetEntity().Inst( generateShot, transform.position, Quaternion.identity );
			// The shot starts at the virus's center and travels along the jittered aim.
			shot.rigidbody.velocity = delta * shotSpeed;
			
			// 色をアニメーションさせ元に戻す
			iTween.ColorTo( meshObject, new Hashtable {
				{ "color", defaultColor },
				{ "time", 0.5f },
				{ "includechildren", false }
			});
		}
		
		// 下降開始
		GoDown();
	}
	
	// 終了
	void GoFinish() {
		// 稼働中のアニメーションを終了
		iTween.Stop( gameObject );
		
		// クロスフェードアニメを再生
		animation.CrossFade("Virus2Up");
		
		// 上昇のアニメーションを行う
		iTween.MoveTo( gameObject, new Hashtable {
			{ "y", 40f },
			{ "speed", speedUp },
			{ "easetype", iTween.EaseType.linear },
			{ "onComplete", "Disapper" }
		});
	}
	
	// 消滅
	void Disapper() {
		// マテリアル色をリセット
		material.color = defaultColor;
		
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
				GlobalParticleManager.GetEntity().Emit( (GameObject)Resources.Load("Preload/Global Explosion2"), -1, transform.position, Quaternion.identity );
				// Both effects play only on the hit that takes HP to zero or below; later hits
				// fail the HP check.
				GlobalParticleManager.GetEntity().Emit( (GameObject)Resources.Load("Preload/Global Explosion2+"), -1, transform.position, Quaternion.identity );
				
				// スコアを加算する
				((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
				
				// 消滅させる
				Disapper();
			}
			
			// ダメージフレーム中かどうか
			// A killing hit does not flash: the object is already inactive.
			if( !damaging && common.hp > 0 ) {
				// ダメージフレームを立てる
				damaging = true;
				
				// 赤色に色セット
				material.color = new Color( 1, 0, 0, 0.5f );
				
				// 少し待ってから元の色にする
				yield return new WaitForSeconds( 0.1f );
				
				// 元の色にする
				material.color = defaultColor;
				
				// 少し待ってからフレームフラグを消す
				yield return new WaitForSeconds( 0.05f );
				
				// フレームフラグ終了
				damaging = false;
			}
		}
	}
	
	// デバッグ描画
	void OnDrawGizmos() {
		// 出現位置の線を描く
		Gizmos.color = new Color( 0.8f, 0.2f, 0.2f, 0.5f );
		// Draws the rise span from the current position up by moveHeight, which matches endY when
		// the object sits at its spawn point.
		Gizmos.DrawLine( new Vector3( transform.position.x, transform.position.y, transform.position.z ), new Vector3( transform.position.x, transform.position.y + moveHeight, transform.position.z ) );
	}
}
