/*
 * Runs a virus enemy that flies across the play area, shoots at the player while it is near the
 * centre, then leaves off-screen. Init resets its state and starts Appear and Attack. Appear
 * scales the enemy in and calls GoStart, whose iTween move calls GoFinish when it completes.
 * GoFinish stops the attack loop and sends the enemy out to x = ±50, then deactivates it through
 * Disapper. ApplyDamage can end this path early by calling Disapper at once when hit points reach
 * zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game/AI/Virus5")]
[RequireComponent(typeof(EnemyCommon))]
public class Virus5Control : MonoBehaviour
{
    public double attackRate = 3.0f;
    public double attackError = 0.1f;
    public float shotSpeed = 20.0f;
    public double attackBoundX = 10.0f;
    public GameObject generateShot;
    public double moveWidthX = 20.0f;
    public double moveWidthZ = 20.0f;
    public double speed = 3.0f;
    public GameObject meshObject;
    public GameObject heavyExplosion;
    private GameObject target;
    private Material material;
    private Color defaultColor;
    private EnemyCommon common;
    private bool damaging = false;
    public int maxEnemyAttack = 10;

    public virtual void OnEnable()
    {
        Init();
    }

    public virtual void OnDisable()
    {
        StopAllCoroutines();
        iTween.Stop(gameObject, true);
        // Restores the tint in case the object is disabled in the middle of a damage flash or a
        // colour tween.
        material.color = defaultColor;
    }

    public virtual void Init()
    {
        common = (EnemyCommon)GetComponent(typeof(EnemyCommon));
        common.hp = common.maxHP;
        damaging = false;
        material = meshObject.renderer.material;
        defaultColor = material.GetColor("_Color");
        transform.localScale = new Vector3(0, 0, 0);

        target = GameObject.FindWithTag("Player");

        StartCoroutine(Appear());
        StartCoroutine("Attack");
    }

    public virtual IEnumerator Appear()
    {
        // Waiting one frame lets activation finish before the scale tween and the particle emit.
        yield return null;

        iTween.ScaleTo(gameObject, iTween.Hash("time", 0.5f, "scale", new Vector3(1, 1, 1)));
        GlobalParticleManager.GetEntity().Emit((GameObject)Resources.Load("Preload/Global Enemy Appear Effect1"), ParticleSpace.NONE, transform.position, Quaternion.identity); 

        GoStart();
    }

    public virtual IEnumerator Attack()
    {
        while(true)
        {
            GameObject[] enemyAttacks = GameObject.FindGameObjectsWithTag("Enemy Attack");
            // Too many "Enemy Attack" objects ends the loop for good rather than skipping one
            // shot. This enemy then never fires again while it stays enabled.
            if(!target || enemyAttacks.Length > maxEnemyAttack)
            {
                // ゲームオーバー
                break;
            }

            // It shoots only while |x| is under attackBoundX. Otherwise it checks again every 0.1
            // s.
            if(attackBoundX > Mathf.Abs(transform.position.x))
            {
                // set attack pose
                iTween.ColorTo(meshObject, iTween.Hash("color", new Color(1, 0, 1, 0.5f), "time", 1.0f, "includechildren", false));
                animation.CrossFade("Virus5Attack");
                yield return new WaitForSeconds(1.0f);
                Vector3 delta = target.transform.position - transform.position;
                delta.Normalize();
                // Jitter of up to ±0.5 × attackError is added to x and y only, and the result is
                // not renormalised. The shot speed therefore varies slightly around shotSpeed.
                delta += new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0) * (float)attackError;
                GameObject shot = InstanceManager.GetEntity().Inst(generateShot, transform.position, Quaternion.identity);
                shot.rigidbody.velocity = delta * shotSpeed;

                // set idle pose
                animation.CrossFade("Virus5Idle");
                iTween.ColorTo(meshObject, iTween.Hash("color", defaultColor, "time", 0.5f, "includechildren", false));
                // A full cycle takes 1 s to wind up, then attackRate, then the loop's extra 0.1 s:
                // 4.1 s with the defaults.
                yield return new WaitForSeconds((float)attackRate);
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    public virtual void GoStart()
    {
        Vector3 aimPos = transform.position;
        // The enemy crosses toward the opposite side and moves forward. For example, x = 15 with
        // moveWidthX = 20 aims at x = -5, and z rises by moveWidthZ.
        if(aimPos.x > 0)
            aimPos.x -= (float)moveWidthX;
        else
            aimPos.x += (float)moveWidthX;
        aimPos.z += (float)moveWidthZ;

        iTween.MoveTo(gameObject, iTween.Hash("position", aimPos, "speed", speed, "easetype", iTween.EaseType.linear,
            "onComplete", "GoFinish", "orienttopath", true, "looktime", 1.0f));
    }

    public virtual void GoFinish()
    {
        StopCoroutine("Attack");
        animation.CrossFade("Virus5Idle");

        Vector3 aimPos = transform.position;
        // It exits on whichever side it is on now. After the example crossing to x = -5, it leaves
        // toward x = -50.
        if(aimPos.x > 0)
            aimPos.x = 50.0f;
        else
            aimPos.x = -50.0f;
        aimPos.z += (float)moveWidthZ;

        iTween.MoveTo(gameObject, iTween.Hash("position", aimPos, "time", 2.0f, "easetype", iTween.EaseType.easeInCubic,
            "onComplete", "Disapper", "orienttopath", true, "looktime", 1.0f));
    }

    public virtual void Disapper()
    {
        material.color = defaultColor;
        gameObject.SetActiveRecursively(false);
    }

    public virtual IEnumerator ApplyDamage(Hashtable info)
    {
        // ダメージ消費
        if(common.hp > 0)
        {
            double damage = System.Convert.ToDouble(info["damage"]);
            common.hp -= damage;
            if(common.hp <= 0)
            {
                // Without an assigned heavyExplosion, two global particle effects are emitted
                // instead.
                if(heavyExplosion)
                    InstanceManager.GetEntity().Inst(heavyExplosion, transform.position, Quaternion.identity); 
                else
                {
                    GlobalParticleManager.GetEntity().Emit((GameObject)Resources.Load("Preload/Global Explosion1"), ParticleSpace.NONE, transform.position, Quaternion.identity); 
                    GlobalParticleManager.GetEntity().Emit((GameObject)Resources.Load("Preload/Global Explosion1+"), ParticleSpace.NONE, transform.position, Quaternion.identity); 
                }
                ((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();

                // Unlike a normal exit, death deactivates the object at once, with no down
                // animation.
                Disapper();
            }

            // The extra hp check skips the flash on the killing hit, since the object has just
            // been deactivated.
            if(damaging == false && common.hp > 0)
            {
                damaging = true;
                material.color = new Color(1.0f, 0, 0, 0.5f);
                yield return new WaitForSeconds(0.1f);
                material.color = defaultColor;
                yield return new WaitForSeconds(0.05f);
                damaging = false;
            }
        }
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.8f, 0.2f, 0.2f, 0.5f);
        // Draws the same crossing target that GoStart computes, so the flight path can be seen in
        // the editor.
        Vector3 aimPos = transform.position;
        if(aimPos.x > 0)
            aimPos.x -= (float)moveWidthX;
        else
            aimPos.x += (float)moveWidthX;
        aimPos.z += (float)moveWidthZ;

        Gizmos.DrawLine(transform.position, aimPos);
    }
}
