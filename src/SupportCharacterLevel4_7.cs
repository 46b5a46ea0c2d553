/*
 * After firstDelay plus 2 seconds, and while the boss is active with hp above zero, plays a cast
 * clip and spawns castObject at ground's position with this object's rotation, then returns to the
 * forward clip. Victory plays once the boss is gone.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Support Character(Level4-7)")]
public class SupportCharacterLevel4_7 : MonoBehaviour
{
    public EnemyCommon boss;
    public GameObject ground;
    public GameObject castObject;
    public float firstDelay;
    
    public SupportCharacterLevel4_7 () {
        firstDelay = 20.0f;
    }

    public System.Collections.IEnumerator Start () {
        animation["IrcaCast2"].wrapMode = WrapMode.ClampForever;
        yield return new WaitForSeconds(firstDelay);
        StartCoroutine(CastShockwave());
    }
    public void Update () {
    }
    public System.Collections.IEnumerator CastShockwave () {
        yield return new WaitForSeconds(2);
        var counter = 0;
        // Pass 0 takes 0.5 + 1 = 1.5 s, and the other four passes take 1 s each, so a cast comes
        // every 5.5 s. The first cast happens 20 + 2 = 22 s after Start with the defaults.
        while(boss.gameObject.active && boss.hp > 0) {
            if (counter == 0) {
                animation.CrossFade("IrcaCast2", 0.1f);
                yield return new WaitForSeconds(0.5f);
                // The spawned object is placed at the ground's position, not the character's.
                var shockwave = InstanceManager.GetEntity().Inst(castObject, ground.transform.position, transform.rotation);
            }
            yield return new WaitForSeconds(1);
            animation.CrossFade("IrcaFoward");
            counter++;
            if (counter > 4) counter = 0;
        }
        animation.CrossFade("IrcaVictory");
    }
    public void Main () {
    }
}
