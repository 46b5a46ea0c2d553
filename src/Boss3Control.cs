/*
 * Runs a boss fight as a chain of coroutines. Start sets up animation and hit points, then plays
 * an opening volley of pillar shots aimed at the player. After that, ActionSelect picks one of
 * three attacks, with odds set by the remaining hit points, and each attack calls ActionSelect
 * again when it finishes. NoticeHit takes damage from the shared EnemyCommon hit points and
 * flashes the rim colour. When hit points reach zero it stops every coroutine and runs Disapper,
 * and from then on ActionSelect returns at once, so the chain ends.
 */
using System.Collections;
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Boss3")]
public class Boss3Control : MonoBehaviour  
{
    
	public GameObject heart;
	public GameObject ground;
	public GameObject pillar2STG;
	public GameObject pillarLong;
	public GameObject homingShot;
	private GameObject target;
	private Material material;
	private GameObject meshObject;
	private Color defaultColor;
	private EnemyCommon common;
	private bool damaging = false;
    public Boss3Control () {
	}

	public void Start (){
	
		common = (EnemyCommon) GetComponent( typeof(EnemyCommon) );
		// Hit points start full; every later threshold is a fraction of maxHP.
		common.hp = common.maxHP;

		material = transform.Find( "Armature/boss3" ).renderer.material;
		meshObject = transform.Find( "Armature/boss3" ).gameObject;
		// Saved so NoticeHit can restore the rim colour after each flash.
		defaultColor = material.GetColor( "_RimColor" );
		
		// The idle clip loops additively on its own layer, so it plays on top of whichever clip
		// the attacks cross-fade to.
		animation[ "Boss3Idle" ].layer = 10;
		animation[ "Boss3Idle" ].blendMode = AnimationBlendMode.Additive;
		animation[ "Boss3Idle" ].wrapMode = WrapMode.Loop;
		
		animation.Play( "Boss3Idle" );

		target = GameObject.FindWithTag( "Player" );

		StartCoroutine( OpeningAttack() );
	}
	public virtual IEnumerator OpeningAttack (){
	
		animation.CrossFade( "Boss3Default", 1 );

		yield return new WaitForSeconds( 7 );

		for ( int i = 0; i < 5; ++i  ) {
			PillarShot();
			yield return new WaitForSeconds( 2 );
		}

		yield return new WaitForSeconds( 3 );

		for ( int i = 0; i < 5; ++i  ) {
							PillarShot();
							yield return new WaitForSeconds( 1 );
						}



		ActionSelect();
	}
	public virtual void PillarShot (){
	
		Vector3 at = target.transform.position - heart.transform.position;
		at.Normalize();

		// The shot spawns 80 units from the player, back toward the heart, and faces along the
		// heart-to-player line toward the player.
		Vector3 pos = target.transform.position + -80 * at;
		Quaternion rot = Quaternion.LookRotation( at );

		//shot
		GameObject shot = InstanceManager.GetEntity().Inst( pillar2STG, pos, rot );
		shot.rigidbody.velocity = at * 0.1f;
	}
	public virtual void ActionSelect (){
	
		if ( common.hp <= 0 ) return;

		float ratio1 = 0.6f;
		float ratio2 = 1.0f;
		// Odds by hit points: above 80%, 0.6 random and 0.4 homing, with rotation only when the
		// value is exactly 1.0. From 80% down to just above 50%, 0.3 random, 0.4 homing and 0.3
		// rotation. At 50% or below, 0.4 random, 0.3 homing and 0.3 rotation.
		if ( common.hp <= common.maxHP * 0.8f ) {
			//80%
			if ( common.hp <= common.maxHP * 0.5f ) {
				//50%
				ratio1 = 0.4f;
				ratio2 = 0.7f;
			}
			else {
				ratio1 = 0.3f;
				ratio2 = 0.7f;
			}
		}

		double rand = UnityEngine.Random.value;

		if ( rand < ratio1) {
			StartCoroutine( RandomAttack() );
		} else 	if ( rand < ratio2 ) {
			StartCoroutine( HomingAttack() );
		} else {
			StartCoroutine( RotationAttack() );
		}



	}
	public virtual IEnumerator RandomAttack (){
		animation.CrossFade( "Boss3Explosion", 0.1f );

		yield return new WaitForSeconds( 2 );

		int shotNum = 10;
		// Below 70% the volley has 20 shots; below 50% the second check overrides it to 30.
		if ( common.hp < common.maxHP * 0.7f ) shotNum = 20;
		if ( common.hp < common.maxHP * 0.5f ) shotNum = 30;
		for ( int i = 0; i < shotNum; ++i  ) {
			// Each target is a random point with x in [-20, 20], y in [-10, 10] and z = 0. The
			// shot starts 15 units from the heart in that direction.
			Vector3 aimPosition = new Vector3( UnityEngine.Random.value * 40 - 20, UnityEngine.Random.value * 20 - 10, 0 );
			Vector3 aim = aimPosition - heart.transform.position;
			aim.Normalize();

			Vector3 shotPos = aim * 15 + heart.transform.position ;
			Quaternion shotRotation = Quaternion.LookRotation( aim );

			GameObject shot = InstanceManager.GetEntity().Inst( pillar2STG, shotPos, shotRotation );
			shot.rigidbody.velocity = aim * 0.1f;

			yield return new WaitForSeconds( 0.2f );
		}

		animation.CrossFade( "Boss3Default", 1 );

		yield return new WaitForSeconds( 3 );

		ActionSelect();
	}
	public virtual IEnumerator RotationAttack (){
	
		animation.CrossFade( "Boss3Rotation", 0.1f );

		yield return new WaitForSeconds( 2 );

		int AZNum = 9;
		int ELNum = 1;
		if ( common.hp < common.maxHP * 0.3f ) {
			 // The 5.4 is truncated to 5. The step becomes 72 degrees, giving 5 directions with 2
			 // pillars each, 10 pillars in all. At full strength the step is 40 degrees, giving 9
			 // single pillars.
			 AZNum = (int)(9 * 0.6);
			 ELNum = 2;
		}
		for ( int az = 0; az < 360; az += 360 / AZNum ) {
			for ( int el = 0; el < ELNum; ++el ) {
				Quaternion shotRotation = Quaternion.Euler( new Vector3(UnityEngine.Random.value * 10 - 5, az, 0) );
				Vector3 shotPosition = shotRotation * new Vector3( 0, 5, 3 );
				
				//shot
				Vector3 shotPos = (shotPosition + transform.position);
				GameObject shot = InstanceManager.GetEntity().Inst( pillarLong, shotPos, shotRotation );
				// Parented so the pillars turn with the boss during the rotation below.
				shot.transform.parent = transform;
			}
		}
	
		int ryAmount = 360;
		if ( UnityEngine.Random.value < 0.5f ) 
			ryAmount = -360;
			
		// One full turn in either direction over 30 seconds; the 31-second wait lets it finish
		// before the next action.
		iTween.RotateAdd( gameObject, iTween.Hash( "y", ryAmount, "time", 30, "space", "world", "easetype", iTween.EaseType.linear ) );
	
		yield return new WaitForSeconds( 31 );

		animation.CrossFade( "Boss3Default", 1 );

		yield return new WaitForSeconds( 3 );

		ActionSelect();
	}
	public virtual IEnumerator HomingAttack (){
	
		animation.CrossFade( "Boss3Focus", 0.1f );
		yield return new WaitForSeconds( 2 );

		int shotNum = 10;
		for ( int i = 0; i < shotNum; ++i  ) {
		
		
			// Each direction has x and z in [-0.5, 0.5] and y in [0, 0.5], so shots never go
			// downward. The launch speed is 30 times the length of this vector.
			Vector3 aim = new Vector3( UnityEngine.Random.value - 0.5f, 0.5f * UnityEngine.Random.value, UnityEngine.Random.value - 0.5f );
			Vector3 shotPos = transform.position + Vector3.up * 5;
			Quaternion shotRotation = Quaternion.LookRotation( aim );
		
			GameObject shot = InstanceManager.GetEntity().Inst( homingShot, shotPos, shotRotation );
			shot.rigidbody.velocity = aim * 30;

			yield return new WaitForSeconds( 0.5f );

		}
	
		animation.CrossFade( "Boss3Default", 1 );

		yield return new WaitForSeconds( 3 );

		ActionSelect();
	}
	public virtual IEnumerator Disapper (){
	
		material.SetColor( "_RimColor", Color.red );

		//effect
		GameObject exp = InstanceManager.GetEntity().Inst( (GameObject)Resources.Load( "Preload/Explosion5" ), heart.transform.position, Quaternion.identity );
		exp.transform.parent = transform.Find( "Armature/root" );

		( ( ParticleSystem ) heart.GetComponent( typeof( ParticleSystem ) ) ).enableEmission = false;

		( ( EnemyCommon ) gameObject.GetComponent( typeof( EnemyCommon ) ) ).Defeated();
		// Stops any rotation tween still running when the boss dies.
		iTween.Stop( gameObject );

		// The ground is detached so that deactivating the boss below does not deactivate it too.
		ground.transform.parent = null;
		
		animation.CrossFade( "Boss3Down" );
		yield return new WaitForSeconds( 5 );
		gameObject.SetActiveRecursively( false );
	}
	public virtual IEnumerator NoticeHit ( Hashtable info ){

		// Hits after death are ignored, so Disapper cannot start a second time.
		if ( common.hp <= 0 ) yield break;

		double damage = Convert.ToDouble( info[ "damage" ] );
		common.hp = common.hp - damage;

		if ( common.hp <= 0 ) {

			// Ends the attack chain, so no further ActionSelect call is made.
			StopAllCoroutines();
			StartCoroutine( Disapper() );
		}


		// The flag keeps overlapping hits from stacking flashes. While one flash is running,
		// further hits still deal damage but do not flash. A killing hit does not flash.
		if ( ! damaging && common.hp > 0 ) {
			damaging = true;

			material.SetColor( "_RimColor", new Color( 1, 1, 0, 0.3f ) );
			yield return new WaitForSeconds( 0.1f );
			material.SetColor( "_RimColor", defaultColor );
			yield return new WaitForSeconds( 0.05f );

			damaging = false;
		}

	}

	public void Main (){
	} //Main
} //class Boss3Control
