/*
 * Drives an enemy that grows in, alternates between moving along a list of world-space offsets and
 * firing one aimed shot at the player, and finally leaves. Control passes through iTween
 * onComplete callbacks by name. Appear calls Move, or calls Attack when there are no offsets. Each
 * Move leg ends in Attack, and each Attack ends by calling Move. Once moveCount reaches the number
 * of offsets, Move calls GoFinish, whose tween ends in Disapper. moveCount is the only progress
 * state, and Init resets it on every enable along with hp and scale.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[Serializable]
[RequireComponent(typeof(EnemyCommon))]
[AddComponentMenu("Game/AI/Virus1")]
public class Virus1Control : MonoBehaviour
{
    public float attackError;

    public float shotSpeed;

    public double speed;

    public GameObject generateShot;

    public Vector3[] moveAddVectors;

    public GameObject meshObject;

    /// <summary>
    /// Cap on objects tagged "Enemy Attack" in the scene. While that many or more exist, Attack
    /// skips its shot.
    /// </summary>
    public int maxEnemyAttack;

    private int moveCount;

    private GameObject target;

    private Material material;

    private Color defaultColor;

    private EnemyCommon common;

    private bool damaging;

    public Virus1Control()
    {
        attackError = 0.1f;
        shotSpeed = 20f;
        speed = 5;
        maxEnemyAttack = 10;
    }

    public virtual void OnEnable()
    {
        Init();
    }

    public virtual void OnDisable()
    {
        StopAllCoroutines();
        iTween.Stop(this.gameObject, true);
    }

    public virtual void Init()
    {
        common = (EnemyCommon)this.GetComponent(typeof(EnemyCommon));
        common.hp = common.maxHP;
        moveCount = 0;
        damaging = false;
        // Tints and hit flashes act on meshObject's material, so meshObject must be assigned
        // before the object is enabled.
        material = meshObject.renderer.material;
        defaultColor = material.GetColor("_Color");
        this.transform.localScale = new Vector3(0, 0, 0);
        target = GameObject.FindWithTag("Player");
        StartCoroutine_Auto(Appear());
    }

    public virtual IEnumerator Appear()
    {
        yield return null;
        GlobalParticleManager.GetEntity().Emit(
            (GameObject)Resources.Load("Preload/Global Enemy Appear Effect1"),
            -1,
            this.transform.position,
            Quaternion.identity);
        // With offsets, the grow-in takes 0.5 s and leads into the first leg. Without them it
        // takes 1 s and leads into a single attack, after which Move finds no legs and calls
        // GoFinish.
        if ((Extensions.get_length(moveAddVectors) > 0))
        {
            iTween.ScaleTo(
                this.gameObject,
                new Hash
                {
                    { "time", 0.5f },
                    { "scale", new Vector3(1f, 1f, 1f) },
                    { "onComplete", "Move" }
                });
        }
        else
        {
            iTween.ScaleTo(
                this.gameObject,
                new Hash
                {
                    { "time", 1f },
                    { "scale", new Vector3(1f, 1f, 1f) },
                    { "onComplete", "Attack" }
                });
        }
    }

    public virtual void Move()
    {
        // Worked case with two offsets: leg 0 runs (moveCount becomes 1), then an attack, then leg
        // 1 (moveCount becomes 2), then an attack. After that, 2 > 2 fails and GoFinish runs.
        if ((Extensions.get_length(moveAddVectors) > moveCount))
        {
            this.animation.CrossFade("Virus1Idle");
            // Each leg moves by the offset at a fixed speed, so longer offsets take longer, and
            // the object turns to face its path.
            iTween.MoveAdd(
                this.gameObject,
                new Hash
                {
                    { "amount", moveAddVectors[moveCount] },
                    { "speed", speed },
                    { "easetype", iTween.EaseType.linear },
                    { "space", "world" },
                    { "orienttopath", true },
                    { "onComplete", "Attack" }
                });
            // The increment comes after the tween call because the amount above was read with the
            // old index.
            moveCount += 1;
        }
        else
        {
            GoFinish();
        }
    }

    public virtual IEnumerator Attack()
    {
        // The cap counts tagged objects across the whole scene, so shots from other enemies also
        // count toward it.
        GameObject[] enemyAttacks = GameObject.FindGameObjectsWithTag("Enemy Attack");
        // If the player is missing or the cap is reached, there is no wind-up or wait and the next
        // leg starts at once.
        if ((target && (Extensions.get_length(enemyAttacks) < maxEnemyAttack)))
        {
            iTween.ColorTo(
                meshObject,
                new Hash
                {
                    { "color", new Color(1f, 0, 1f, 0.5f) },
                    { "time", 1f },
                    { "includechildren", false }
                });
            this.animation.CrossFade("Virus1Attack");
            iTween.LookTo(
                this.gameObject,
                new Hash { { "looktarget", target.transform }, { "time", 1f } });
            yield return new WaitForSeconds(1f);
            Vector3 delta = (target.transform.position - this.transform.position);
            delta.Normalize();
            // Aim jitter of up to ±attackError/2 is added to the x and y components after
            // normalising.
            delta += (new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0) * attackError);
            GameObject shot = InstanceManager.GetEntity().Inst(
                generateShot,
                this.transform.position,
                Quaternion.identity);
            shot.rigidbody.velocity = (delta * shotSpeed);
            iTween.ColorTo(
                meshObject,
                new Hash
                {
                    { "color", defaultColor },
                    { "time", 0.5f },
                    { "includechildren", false }
                });
        }
        // Move is called after every attack, whether or not a shot fired, so the enemy always goes
        // on to the next leg or to GoFinish.
        Move();
    }

    public virtual void GoFinish()
    {
        this.animation.CrossFade("Virus1Idle");
        // Exits to x = +50 from the right half or -50 from the left, moving 5 units back in z,
        // over 5 s.
        double x = 50f;
        if (!(this.transform.position.x >= 0))
        {
            x = -50f;
        }
        double z = this.transform.position.z - 5f;
        iTween.MoveTo(
            this.gameObject,
            new Hash
            {
                { "x", x },
                { "z", z },
                { "time", 5f },
                { "easetype", iTween.EaseType.linear },
                { "onComplete", "Disapper" }
            });
    }

    public virtual void Disapper()
    {
        material.color = defaultColor;
        this.gameObject.SetActiveRecursively(false);
    }

    public virtual IEnumerator ApplyDamage(Hashtable info)
    {
        // Hits after hp reaches zero are ignored, so the explosions and Defeated run only once.
        if (common.hp <= 0)
        {
            yield break;
        }
        double damage = RuntimeServices.UnboxDouble(info["damage"]);
        common.hp = common.hp - damage;
        if ((common.hp <= 0))
        {
            GlobalParticleManager.GetEntity().Emit(
                (GameObject)Resources.Load("Preload/Global Explosion1"),
                -1,
                this.transform.position,
                Quaternion.identity);
            GlobalParticleManager.GetEntity().Emit(
                (GameObject)Resources.Load("Preload/Global Explosion1+"),
                -1,
                this.transform.position,
                Quaternion.identity);
            ((EnemyCommon)this.gameObject.GetComponent(typeof(EnemyCommon))).Defeated();
            Disapper();
        }
        // Only one flash runs at a time; overlapping hits still deal damage. A killing hit does
        // not flash: the object is already inactive.
        if (!damaging && common.hp > 0)
        {
            damaging = true;
            material.color = new Color(1f, 0, 0, 0.5f);
            yield return new WaitForSeconds(0.1f);
            material.color = defaultColor;
            yield return new WaitForSeconds(0.05f);
            damaging = false;
        }
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.8f, 0.2f, 0.2f, 0.5f);
        Vector3 lineStart = this.transform.position;
        Vector3 lineEnd = new Vector3(0, 0, 0);
        for (int c = 0; (c < Extensions.get_length(moveAddVectors)); c++)
        {
            // Offsets are chained from the current position, matching the world-space MoveAdd
            // legs. For example, from (0,0,0) with (5,0,0) and (0,0,5), the lines run to (5,0,0)
            // and then to (5,0,5).
            lineEnd = (moveAddVectors[c] + lineStart);
            Gizmos.DrawLine(lineStart, lineEnd);
            lineStart = lineEnd;
        }
    }

    public virtual void Main()
    {
    }
}
