/*
 * Runs a support character that waits an initial delay, then repeatedly charges a projectile at
 * its side and launches it at the boss while the boss is active and has hp left. Afterwards it
 * plays a final cast at the boss and attaches an absorb effect to itself. Start sets up the cast
 * clips and starts CastShockwave after firstDelay seconds.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;
using Boo.Lang;
[Serializable]
[AddComponentMenu("Game/AI/Support Character(Level9-7)")]
public class gf : MonoBehaviour
{
    public EnemyCommon boss;

    public GameObject castObject;

    public GameObject finalCast;

    public float firstDelay;

    public gf()
    {
        firstDelay = 20f;
    }

    public virtual IEnumerator Start()
    {
        // ClampForever holds each cast clip on its last frame until another CrossFade replaces it.
        animation["IrcaRideAndCast"].wrapMode = WrapMode.ClampForever;
        animation["IrcaRideAndCast2"].wrapMode = WrapMode.ClampForever;
        yield return new WaitForSeconds(firstDelay);
        StartCoroutine_Auto(CastShockwave());
    }

    public virtual void Update()
    {
    }

    public virtual IEnumerator CastShockwave()
    {
        yield return new WaitForSeconds(2f);
        int counter = 0;
        while (boss.gameObject.active && boss.hp > 0)
        {
            // counter runs from 0 to 10 and then wraps, so one shot fires every 11 passes. The
            // casting pass takes 0.5 + 1.7 + 0.1 s and the other ten passes take 0.1 s each, about
            // 3.3 s per shot.
            if (counter == 0)
            {
                animation.CrossFade("IrcaRideAndCast2", 0.5f);
                yield return new WaitForSeconds(0.5f);
                GameObject shot =
                    InstanceManager.GetEntity().Inst(
                    castObject,
                    boss.gameObject.transform.position,
                    transform.rotation);
                // The shot is spawned at the boss position but is parented here at once and held
                // at a fixed local offset while it charges.
                shot.transform.parent = transform;
                shot.transform.localPosition = new Vector3(-0.5f, 1, 0);
                yield return new WaitForSeconds(1.7f);
                // Skips the launch if the shot was deactivated during the 1.7 s charge.
                if (shot.active)
                {
                    shot.transform.parent = null;
                    // Aim runs from the character, not from the shot, to the boss, at 100 units
                    // per second.
                    Vector3 delta =
                        boss.gameObject.transform.position - transform.position;
                    shot.transform.rotation = Quaternion.LookRotation(delta);
                    shot.rigidbody.velocity = delta.normalized * 100f;
                }
            }
            yield return new WaitForSeconds(0.1f);
            animation.CrossFade("IrcaRide");
            counter += 1;
            if (counter > 10)
            {
                counter = 0;
            }
        }
        // Reached once the boss is inactive or out of hp. The final cast is then spawned at the
        // boss position.
        yield return new WaitForSeconds(1f);
        animation.CrossFade("IrcaRideAndCast", 0.1f);
        yield return new WaitForSeconds(0.5f);
        InstanceManager.GetEntity().Inst(finalCast,
            boss.gameObject.transform.position, transform.rotation);
        yield return new WaitForSeconds(0.5f);
        animation.CrossFade("IrcaRide");
        GameObject absorb = InstanceManager.GetEntity().Inst(
            (GameObject)Resources.Load("Preload/Absorb3(maidenY)"),
            transform.position,
            Quaternion.identity);
        absorb.transform.parent = transform;
    }

    public virtual void Main()
    {
    }
}
