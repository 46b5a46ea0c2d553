/*
 * Runs a boss encounter as a chain of coroutines: Start kicks off Appear, which hands off to three
 * wave phases, then BossAwake, then an attack loop. Each wave phase lowers the boss, activates its
 * wave of enemies, and polls until all of them are inactive before starting the next phase. Once
 * awake, ActionSelect picks one attack coroutine at random, and each attack calls ActionSelect
 * again when it finishes, so only one attack runs at a time. NoticeHit subtracts damage only after
 * awakening; when HP reaches zero it stops every coroutine on this component and starts Disapper,
 * the defeat sequence.
 */
using UnityEngine;
using System.Collections;

//-------------------------------------
//  第8話ボスAI
//-------------------------------------
[AddComponentMenu("Game/AI/Boss8")]

[System.Serializable]
public class Boss8Control : MonoBehaviour
{
    /// <summary>
    /// Found by the "Player" tag in Start; RoundShot aims at its position.
    /// </summary>
    GameObject target;      // player
    /// <summary>
    /// First material of the "Armature/maiden" child. Its "_RimColor" is flashed on hits and set to
    /// black on defeat.
    /// </summary>
    Material material;
    GameObject meshObject;
    Color defaultColor;

    EnemyCommon common;
    
    public GameObject[] enemiesPhase1;
    public GameObject[] enemiesPhase2;
    public GameObject[] enemiesPhase3;

    public ParticleSystem core;
    public GameObject pushObject;
    public GameObject pillar;
    public GameObject singleShot;
    public float shotSpeed = 20.0f;
    public GameObject ball;
	public GameObject shield;
    GameObject summonedBall;

    /// <summary>
    /// Set only at the end of BossAwake. Until then NoticeHit ignores every hit.
    /// </summary>
    bool awaken = false;        // 起動したか
    /// <summary>
    /// Set at the start of Angry, before its first yield, so the enraged transition can only begin
    /// once.
    /// </summary>
    bool angry = false;     // 狂化状態か
    bool damaging = false;
	
	public virtual void Start ()
    {
        // 初期化
		common = GetComponent( typeof( EnemyCommon ) ) as EnemyCommon;
		// HP is reset to full here, so any value set on EnemyCommon beforehand is overwritten.
		common.hp = common.maxHP;
		
		// Every action clip is set to loop, because each one has to hold for the whole timed wait
		// of its coroutine until the next CrossFade.
		animation["Boss8Summon"].wrapMode = WrapMode.Loop;
		animation["Boss8Summon2"].wrapMode = WrapMode.Loop;
		animation["Boss8Awake"].wrapMode = WrapMode.Loop;
		animation["Boss8Push"].wrapMode = WrapMode.Loop;
		animation["Boss8Huge"].wrapMode = WrapMode.Loop;
		animation["Boss8Angry"].wrapMode = WrapMode.Loop;
		animation["Boss8Down"].wrapMode = WrapMode.Loop;
		
        material = transform.Find( "Armature/maiden" ).renderer.materials[0];
        meshObject = transform.Find( "Armature/maiden" ).gameObject;
        // Saved so the hit flash can restore the original rim colour.
        defaultColor = material.GetColor( "_RimColor" );

        // プレイヤーの参照取得
        target = GameObject.FindWithTag( "Player" );
		
        StartCoroutine( Appear() );
	}

    public virtual void ActionSelect()
    {

        // Returning here on zero HP ends the attack chain, because no further attack coroutine is
        // started.
        if ( common.hp <= 0 ) return;
        // This check runs before the roll. For example, with maxHP 1000 and hp 499, Angry runs
        // instead of an attack and then calls back into ActionSelect.
        if ( common.hp < common.maxHP * 0.5f && angry == false )
        {
            StartCoroutine( Angry() );
            return;
        }

        float border0 = 0.25f;
        float border1 = 0.5f;
        float border2 = 0;
        if (angry == true)
        {
            // Ball summoning only enters the pool while enraged and while no summoned ball is
            // active.
            if (summonedBall == null || !summonedBall.active)
            {
                border2 = 0.75f;
            }
        }

        // Outcomes when not enraged: push 25%, round shot 25%, pillars 50%. When enraged with no
        // ball active: push 25%, shot 25%, ball 25%, pillars 25%. When border2 stays 0, every roll
        // of 0.5 or more falls through to RoundPillar.
        float roll = Random.value;
        print( roll );

        // ターゲットの抽選
        if (roll < border0)
        {
            StartCoroutine( PushAttack() );
        }
        else if (roll < border1)
        {
            StartCoroutine( RoundShot() );
        }
        else if (roll < border2)
        {
            if (summonedBall == null || !summonedBall.active)
            {
                StartCoroutine(SummonBall());
            }
            else
            {
                StartCoroutine( RoundPillar() );
            }
        }
        else
        {
            StartCoroutine( RoundPillar() );
        }
    }

    // 狂化(HP半分かつ一定時間経過で行動)
    public virtual IEnumerator Angry()
    {
        angry = true;
        animation.CrossFade("Boss8Angry", 0.5f);
        // The shield is enabled only after the 5 second rage animation.
        yield return new WaitForSeconds(5.0f);
		shield.active = true;

        // 通常行動に戻る
        ActionSelect();
    }

    // ボール召喚
    public virtual IEnumerator SummonBall()
    {
        animation.CrossFade("Boss8Huge", 0.5f);

        yield return new WaitForSeconds(3.0f);
        // The ball spawns 10 units above the core and drifts slowly upward.
        var shotPos = core.transform.position + new Vector3(0, 10, 0);
        summonedBall = InstanceManager.GetEntity().Inst(ball, shotPos, Quaternion.identity);
        summonedBall.rigidbody.velocity = new Vector3(0, 1, 0);
        yield return new WaitForSeconds(5.0f);
        animation.CrossFade("Boss8Idle", 1.5f);
        yield return new WaitForSeconds(2.0f);
        ActionSelect();
    }

    // 全方位弾撃
    public virtual IEnumerator RoundShot()
    {
        animation.CrossFade("Boss8Summon2", 0.5f);

        // A 7 second wind-up comes first. The 20 shots then take 6 seconds at 0.3 seconds apart.
        yield return new WaitForSeconds(7.0f);

        int shotNum = 20;
        for (int s = 0; s < shotNum; s++)
        {
            // Each shot aims at the player's position offset by up to ±3 units in x and y, so the
            // shots scatter around the target.
            var aimPosition = this.target.transform.position + new Vector3(Random.value * 6 - 3, Random.value * 6 - 3, 0);
            // The direction is measured from the core's centre, but the shot spawns 2 units
            // higher.
            var aim = aimPosition - core.transform.position;
            aim.Normalize();
            var shotPos = core.transform.position + new Vector3(0, 2, 0);
            var shotRotation = Quaternion.LookRotation(aim);
            var shot = InstanceManager.GetEntity().Inst(singleShot, shotPos, shotRotation);
            shot.rigidbody.velocity = aim * shotSpeed;
            yield return new WaitForSeconds(0.3f);
        }
        animation.CrossFade("Boss8Idle", 1.5f);

        yield return new WaitForSeconds(5.0f);

        ActionSelect();
    }

    // 全方位ピラー
    public virtual IEnumerator RoundPillar()
    {
        animation.CrossFade("Boss8Summon", 0.5f);

        yield return new WaitForSeconds(7.0f);

        int shotNum = 10;
        // Below 75% HP, 15 pillars are fired instead of 10. For example, with maxHP 1000, that
        // applies from hp 749 down.
        if (common.hp < common.maxHP * 0.75f)
        {
            shotNum = 15;
        }
        for (int s = 0; s < shotNum; s++)
        {
            // Each pillar aims at a random point with x in -15 to 15, y in -5 to 5 and z 0.
            var aimPosition = new Vector3(Random.value * 30 - 15, Random.value * 10 - 5, 0);
            var aim = aimPosition - core.transform.position;
            aim.Normalize();
            var shotPos = core.transform.position + new Vector3(0, 2, 0);
            var shotRotation = Quaternion.LookRotation(aim);

            var shot = InstanceManager.GetEntity().Inst(pillar, shotPos, shotRotation);
            // A speed of 0.1 means the pillars barely move from where they spawn.
            shot.rigidbody.velocity = aim * 0.1f;
            yield return new WaitForSeconds(0.2f);
        }
        animation.CrossFade("Boss8Idle", 1.5f);

        yield return new WaitForSeconds(5.0f);

        ActionSelect();
    }

    // 大岩押し出し
    public virtual IEnumerator PushAttack()
    {
        animation.CrossFade("Boss8Push", 0.5f);

        yield return new WaitForSeconds(3.0f);
        int wallNum = 5;
        for (int i = 0; i < wallNum; i++)
        {
            // Five objects spawn one second apart at random x between -20 and 20, with fixed y -20
            // and z 50.
            var shotPos = new Vector3((Random.value - 0.5f) * 40, -20, 50);
            var rot = new Quaternion();
            // The rotation is copied from the prefab, so every spawned object keeps the prefab's
            // orientation.
            rot = pushObject.transform.rotation;
            var shot = InstanceManager.GetEntity().Inst(pushObject, shotPos, rot);
            yield return new WaitForSeconds(1.0f);
        }

        yield return new WaitForSeconds(2.0f);
        
		animation.CrossFade("Boss8Idle", 0.5f);
		
        yield return new WaitForSeconds(2.0f);

        ActionSelect();
    }

    // 登場
    public virtual IEnumerator Appear()
    {
		shield.active = false;
        yield return new WaitForSeconds(5.0f);

        StartCoroutine( Phase1() );
    }

    public virtual IEnumerator Phase1()
    {
        // The boss descends to y -10 over 5 seconds, and the 7 second wait lets the move finish
        // before the wave appears.
        iTween.MoveTo(this.gameObject, iTween.Hash(
		    "y", -10.0f,
			"time", 5.0f,
		    "orienttopath", false,
		    "easetype", iTween.EaseType.easeInOutQuad));
        yield return new WaitForSeconds(7.0f);

        for (var i = 0; i < enemiesPhase1.Length; i++)
        {
            enemiesPhase1[i].SetActiveRecursively(true);
        }
        yield return new WaitForSeconds(1.0f);

        var loop = true;
        // The wave is polled every 2 seconds. Even after the last enemy goes inactive, one more 2
        // second wait passes. With an empty array, the loop ends after a single wait.
        while (loop)
        {
            var allDefeated = true;
            for (var i = 0; i < enemiesPhase1.Length; i++)
            {
                if (enemiesPhase1[i].active == true)
                {
                    allDefeated = false;
                }
            }
            loop = !allDefeated;

            yield return new WaitForSeconds(2.0f);
        }

        StartCoroutine( Phase2() );
    }

    public virtual IEnumerator Phase2()
    {
        // Same pattern as Phase1, one step lower at y -20 with the second wave.
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "y", -20.0f,
            "time", 5.0f,
            "orienttopath", false,
            "easetype", iTween.EaseType.easeInOutQuad));
        yield return new WaitForSeconds(7.0f);

        for (var i = 0; i < enemiesPhase2.Length; i++)
        {
            enemiesPhase2[i].SetActiveRecursively(true);
        }
        yield return new WaitForSeconds(1.0f);

        var loop = true;
        while (loop)
        {
            var allDefeated = true;
            for (var i = 0; i < enemiesPhase2.Length; i++)
            {
                if (enemiesPhase2[i].active == true)
                {
                    allDefeated = false;
                }
            }
            loop = !allDefeated;

            yield return new WaitForSeconds(2.0f);
        }

        StartCoroutine( Phase3() );
    }

    public virtual IEnumerator Phase3()
    {
        // Same pattern again at y -30 with the third wave. When this wave is cleared, the boss
        // awakens.
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "y", -30.0f,
            "time", 5.0f,
            "orienttopath", false,
            "easetype", iTween.EaseType.easeInOutQuad));
        yield return new WaitForSeconds(7.0f);

        for (var i = 0; i < enemiesPhase3.Length; i++)
        {
            enemiesPhase3[i].SetActiveRecursively(true);
        }
        yield return new WaitForSeconds(1.0f);

        var loop = true;
        while (loop)
        {
            var allDefeated = true;
            for (var i = 0; i < enemiesPhase3.Length; i++)
            {
                if (enemiesPhase3[i].active == true)
                {
                    allDefeated = false;
                }
            }
            loop = !allDefeated;

            yield return new WaitForSeconds(2.0f);
        }

        StartCoroutine( BossAwake() );
    }

    public virtual IEnumerator BossAwake()
    {
        // The final descent to y -50 overlaps with the 10 second awakening animation.
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "y", -50.0f,
            "time", 3.0f,
            "orienttopath", false,
            "easetype", iTween.EaseType.easeInOutQuad));
			
        animation.CrossFade("Boss8Awake", 0.5f);
        yield return new WaitForSeconds(10.0f);
		animation.CrossFade("Boss8Idle", 0.5f);
		
        // From here on, hits deal damage and the attack loop begins.
        awaken = true;

        // Turning on core emission shows that the boss has become damageable.
        core.emissionRate = 5;

        ActionSelect();
    }

    // Update is called once per frame
    public virtual void Update ()
    {
    }
	
	//消える処理。
    public virtual IEnumerator Disapper()
    {
        // The rim colour and core emission are cleared before the explosion appears.
        material.SetColor( "_RimColor", Color.black );
        core.emissionRate = 0;
		if (shield != null) shield.active = false;
		
		yield return new WaitForSeconds(1.0f);
        // GetInt returns -1 when the key is missing, so the first explosion is used only when a
        // non-negative value has been stored.
        if (PlayerPrefs.GetInt("Level8-7", -1) >= 0)
        {
            var exp = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion5"),
                new Vector3(0, 0, 50), Quaternion.identity);
            // The explosion is parented to the boss, so it follows the boss as it sinks.
            exp.transform.parent = gameObject.transform;
        }
        else
        {
            var exp = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion12(light)"),
                new Vector3(0, 0, 50), Quaternion.identity);
            exp.transform.parent = gameObject.transform;
        }

		((EnemyCommon)gameObject.GetComponent( typeof( EnemyCommon ) )).Defeated();
		
        // Stopping iTween cancels any descent still running before the final sink starts.
        iTween.Stop( this.gameObject );
		
		animation.CrossFade( "Boss8Down" );
        yield return new WaitForSeconds(4.0f);

        // The boss sinks to y -100 over 10 seconds, then the whole hierarchy is deactivated.
        iTween.MoveTo(this.gameObject, iTween.Hash(
		    "y", -100.0f,
			"time", 10.0f,
		    "orienttopath", false,
		    "easetype", iTween.EaseType.linear));
					
					
        yield return new WaitForSeconds(10.0f);
		
		gameObject.SetActiveRecursively(false);
	}
	//被弾処理の定義です。
	public virtual IEnumerator NoticeHit( Hashtable info )
	{
		// Hits are ignored before awakening and after death, so damage never stacks during phases
		// or the defeat sequence.
		if (common.hp <= 0 || !awaken) yield break;

		// The "damage" entry may be any type convertible to double.
		var	damage = System.Convert.ToDouble(info["damage"]);
		common.hp = common.hp - damage;
		if ( common.hp <= 0 )
		{
			// Disabling the collider stops further hits from reaching the boss.
			collider.enabled = false;
			// StopAllCoroutines ends the running attack chain on this component, so ActionSelect
			// cannot fire again during the defeat sequence.
			StopAllCoroutines();
			StartCoroutine(Disapper());
		}

		// The damaging flag keeps overlapping hits from restarting the flash; a hit during the
		// 0.15 second flash still deals damage but does not flash again. A killing hit does not
		// flash.
		if ( !damaging && common.hp > 0 )
		{
		    damaging = true;
		    material.SetColor( "_RimColor", Color.yellow );
		    yield return new WaitForSeconds(0.1f);
		    material.SetColor( "_RimColor", defaultColor );
            yield return new WaitForSeconds(0.05f);
            damaging = false;
		}
	}
	//  コルーチンの定義は終わり
    public virtual void OnDrawGizmos()
    {

    }
}
