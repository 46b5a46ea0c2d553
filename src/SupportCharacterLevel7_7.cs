/*
 * After firstDelay plus 2 seconds, repeatedly spawns castObject at the boss's position while the
 * boss is active with hp above zero. When the loop ends, it plays one last cast that spawns
 * finalCast at the boss, then instantiates a prefab loaded from Resources at the character's own
 * position.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Support Character(Level7-7)")]
public class SupportCharacterLevel7_7 : MonoBehaviour
{
    public EnemyCommon boss;
    public GameObject castObject;
    public GameObject finalCast;
    public float firstDelay;

    public SupportCharacterLevel7_7 () {
        firstDelay = 20.0f;
    }

    public System.Collections.IEnumerator Start () {
        animation["IrcaCast3"].wrapMode = WrapMode.ClampForever;
        yield return new WaitForSeconds(firstDelay);
        StartCoroutine(CastShockwave());
    }
    public void Update () {
    }
    public System.Collections.IEnumerator CastShockwave () {
        yield return new WaitForSeconds(2);
        var counter = 0;
        // Pass 0 takes 0.5 + 1 + 0.1 = 1.6 s, and the other 100 passes 0.1 s each, so a cast comes
        // every 11.6 s. The short passes still let the loop notice the boss ending within about
        // 0.1 s.
        while(boss.gameObject.active && boss.hp > 0) {
            if (counter == 0) {
                animation.CrossFade("IrcaCast3", 0.5f);
                yield return new WaitForSeconds(0.5f);
                InstanceManager.GetEntity().Inst(castObject, boss.gameObject.transform.position, transform.rotation);
                yield return new WaitForSeconds(1);
            }
            yield return new WaitForSeconds(0.1f);
            animation.CrossFade("IrcaIdle2");
            counter++;
            if (counter > 100) counter = 0;
        }
        yield return new WaitForSeconds(1);
        // The closing cast runs after the boss is inactive or has no hp, aiming at the boss's last
        // position.
        animation.CrossFade("IrcaCast3", 0.1f);
        yield return new WaitForSeconds(0.5f);
        InstanceManager.GetEntity().Inst(finalCast, boss.gameObject.transform.position, transform.rotation);
        yield return new WaitForSeconds(0.5f);
        animation.CrossFade("IrcaIdle2");

		// The prefab comes from the Resources path shown and is spawned at the character's
		// position with no rotation.
		var absorb = InstanceManager.GetEntity().Inst((GameObject)Resources.Load("Preload/Absorb1(maidenR)"), transform.position,Quaternion.identity);	

    }
    public void Main () {
    }
}
