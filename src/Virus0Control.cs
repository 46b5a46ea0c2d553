/*
 * Drives an enemy that grows in at its spawn point, then stands still and fires aimed shots at the
 * player. Each enable resets hp and scale and starts Appear. When Appear's iTween scale-up ends,
 * it calls Attack by name, and Attack then loops on its own. ApplyDamage lowers the hp held by the
 * sibling EnemyCommon, and at zero Disapper deactivates the object. OnDisable then stops this
 * behaviour's coroutines and the tweens on the object and its children, so the next enable starts
 * clean.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[Serializable]
[AddComponentMenu("Game/AI/Virus0")]
[RequireComponent(typeof(EnemyCommon))]
public class Virus0Control : MonoBehaviour
{
    public GameObject generateShot;

    public float attackInterval;

    public float attackError;

    public float shotSpeed;

    private int moveCount;

    private GameObject target;

    private Material material;

    private Color defaultColor;

    private EnemyCommon common;

    /// <summary>
    /// True while the hit flash in ApplyDamage is running. Init clears it because deactivation can
    /// stop the flash before it resets the flag.
    /// </summary>
    private bool damaging;

    public Virus0Control()
    {
        attackInterval = 2f;
        attackError = 0.1f;
        shotSpeed = 20f;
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
        damaging = false;
        // The mesh lives under a fixed child path. defaultColor is read here so that tints and hit
        // flashes can be undone later.
        material = (this.transform.Find("Armature/virus1")).renderer.material;
        defaultColor = material.GetColor("_Color");
        this.transform.localScale = new Vector3(0, 0, 0);
        target = GameObject.FindWithTag("Player");
        StartCoroutine_Auto(Appear());
    }

    public virtual IEnumerator Appear()
    {
        // Waits one frame, so the appear effect is emitted at the position the object holds then,
        // not at the moment of enabling.
        yield return null;
        GlobalParticleManager.GetEntity().Emit(
            (GameObject)Resources.Load("Preload/Global Enemy Appear Effect1"),
            -1,
            this.transform.position,
            Quaternion.identity);
        iTween.ScaleTo(
            this.gameObject,
            new Hash
            {
                { "time", 0.5f },
                { "scale", new Vector3(1f, 1f, 1f) },
                { "onComplete", "Attack" }
            });
    }

    public virtual IEnumerator Attack()
    {
        while (true)
        {
            // Without a player the shot is skipped, and the loop only idles and checks again every
            // attackInterval seconds.
            if (target)
            {
                iTween.ColorTo(
                    this.gameObject,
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
                // Jitter is added after normalising, in x and y only, with each component shifted
                // by up to ±attackError/2 (±0.05 by default). The speed therefore lands near
                // shotSpeed, not exactly on it: aim (0,0,1) can become (0.03,-0.02,1), giving
                // about 20.01 at shotSpeed 20.
                delta += (new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0) * attackError);
                GameObject shot = InstanceManager.GetEntity().Inst(
                    generateShot,
                    this.transform.position,
                    Quaternion.identity);
                shot.rigidbody.velocity = (delta * shotSpeed);
                iTween.ColorTo(
                    this.gameObject,
                    new Hash
                    {
                        { "color", defaultColor },
                        { "time", 1f },
                        { "includechildren", false }
                    });
            }
            this.animation.CrossFade("Virus1Idle");
            // With a player present, one cycle is 1 s of wind-up plus attackInterval, which is 3 s
            // with the defaults.
            yield return new WaitForSeconds(attackInterval);
        }
    }

    public virtual void GoFinish()
    {
        this.animation.CrossFade("Virus1Idle");
        double x = 20f;
        // Exits toward its own side: x at or above 0 goes to +20 and negative x goes to -20, while
        // the object also moves 5 units back in z.
        if (!(this.transform.position.x >= 0))
        {
            x = -20f;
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
        // Restores the base colour first, because a tint or flash left on the material instance
        // would otherwise still show on the next enable.
        material.color = defaultColor;
        this.gameObject.SetActiveRecursively(false);
    }

    public virtual IEnumerator ApplyDamage
        (Hashtable info)
    {
        // Ignores hits once hp is at or below zero, so a second hit before deactivation cannot
        // repeat the explosions or Defeated.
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
        // Only one flash runs at a time; hits during the 0.15 s flash still reduce hp but do not
        // restart it. A killing hit does not flash: the object is already inactive.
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
    }

    public virtual void Main()
    {
    }
}
