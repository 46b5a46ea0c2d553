/*
 * Runs one virus enemy that grows in, hovers at a fixed height and fires at the player until its
 * hit points run out. Init resets its state and starts two coroutines: Appear for the entry and
 * Attack for the firing loop. ApplyDamage takes hit points and flashes the material; when hit
 * points reach zero it starts GoFinish. GoFinish stops the attack loop by name, plays the down
 * animation and deactivates the object through Disapper.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game/AI/Virus4")]
public class Virus4Control : MonoBehaviour
{
    public int randomShotNum = 20;
    public float attackRate = 3.0f;
    public float aimY = 3.0f;
    public GameObject[] attackShots;
    public GameObject attackShot2;
    public GameObject meshObject;
    private GameObject target;
    private Material material;
    private Color defaultColor;
    private EnemyCommon common;
    private LineRenderer[] tentacles;
    private bool damaging = false;

    public virtual void OnEnable()
    {
        Init();
    }

    public virtual void OnDisable()
    {
        StopAllCoroutines();
        iTween.Stop(gameObject, true);
    }

    public virtual void Init()
    {
        common = (EnemyCommon)GetComponent(typeof(EnemyCommon));
        common.hp = common.maxHP;
        // The material and its starting colour are cached so the damage flash and Disapper can
        // always restore the original tint.
        material = meshObject.renderer.material;
        defaultColor = material.GetColor("_Color");
        transform.localScale = new Vector3(0, 0, 0);

        StartCoroutine(Appear());

        target = GameObject.FindWithTag("Player");
        // Started by its name rather than by enumerator so that GoFinish can stop it with
        // StopCoroutine("Attack").
        StartCoroutine("Attack");
    }

    public virtual IEnumerator Appear()
    {
        // Scale grows by 0.05 every 0.05 s. It passes 1.0 after about twenty steps, roughly one
        // second, and is then clamped to exactly 1.
        while(true)
        {
            if(transform.localScale.x > 1.0f)
            {
                transform.localScale = new Vector3(1, 1, 1);
                break;
            }

            yield return new WaitForSeconds(0.05f);
            float ds = 0.05f;
            transform.localScale += new Vector3(ds, ds, ds);
        }
        // appear 終了
        
        // Y の固定位置に浮遊させる
        iTween.MoveTo(gameObject, iTween.Hash("y", aimY, "speed", 1.0f, "easetype", iTween.EaseType.linear));
    }

    public virtual IEnumerator Attack()
    {
        while(true)
        {
            // The wait comes first, so the first attack begins attackRate seconds after spawning.
            yield return new WaitForSeconds(attackRate);

            if(!target)
            {
                // ゲームオーバー
                break;
            }

            Vector3 shotPos = transform.position + new Vector3(0, 0, 0);
            // Either branch runs when y is 10 or less, with even odds.
            if(transform.position.y > 10 || Random.value > 0.5f)
            {
                // y が 10 以上なら必ず通常攻撃
                animation.CrossFade("Virus4Attack1");
                yield return new WaitForSeconds(1.5f);

                foreach(GameObject shot in attackShots)
                    InstanceManager.GetEntity().Inst(shot, shotPos + shot.transform.position, Quaternion.identity);

                yield return new WaitForSeconds(1.0f);
            }
            else
            {
                // ランダム攻撃
                animation.CrossFade("Virus4Attack2");
                yield return new WaitForSeconds(1.0f);

                for(int i = 0; i < randomShotNum; i++)
                {
                    if(!target) break;
                    // The direction to the player is weighted four to one against a random point
                    // in a unit sphere, then renormalised. Shots therefore scatter around the aim
                    // line but never point away from it. With the defaults, 20 shots at 0.1 s
                    // intervals last two seconds.
                    Vector3 sv = target.transform.position - transform.position;
                    sv.Normalize();
                    sv = 4.0f * sv + Random.insideUnitSphere;
                    sv.Normalize();

                    GameObject shot = InstanceManager.GetEntity().Inst(attackShot2, transform.position, Quaternion.identity);
                    shot.rigidbody.velocity = sv * 15.0f;

                    yield return new WaitForSeconds(0.1f);
                }

                yield return new WaitForSeconds(1.0f);
            }

            animation.CrossFade("Virus4Idle");
        }
    }

    public virtual IEnumerator GoFinish()
    {
        StopCoroutine("Attack");
        iTween.Stop(gameObject);

        animation.CrossFade("Virus4Down");
        yield return new WaitForSeconds(3.0f);

        Disapper();
        material.color = defaultColor;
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
                InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Explosion4"), transform.position, Quaternion.identity); 
                ((EnemyCommon)gameObject.GetComponent(typeof(EnemyCommon))).Defeated();

                StartCoroutine(GoFinish());
            }

            // The flag stops overlapping hits from stacking flashes. A second hit during the 0.15
            // s flash still takes damage but does not restart the tint.
            if(damaging == false)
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
}
