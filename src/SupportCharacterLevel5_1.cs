/*
 * After delay seconds, and while the boss is active with hp above zero, periodically plays a cast
 * clip and spawns castObject at the orca's position, parented to the orca. Between casts it
 * cross-fades back to the ride clip.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Support Character(Level5-1)")]
public class SupportCharacterLevel5_1 : MonoBehaviour
{
    public GameObject orca;
    public EnemyCommon boss;
    public float delay;
    public GameObject castObject;

    public SupportCharacterLevel5_1 () {
        delay = 30.0f;
    }

    public System.Collections.IEnumerator Start () {
        yield return new WaitForSeconds(delay);
        StartCoroutine(BarrierSupport());
    }
    public void Update () {
    }
    public System.Collections.IEnumerator BarrierSupport () {
        var counter = 0;
        // Pass 0 takes 1 + 0.5 = 1.5 s, and the other fifteen passes take 0.5 s each. That gives
        // one cast every 9 s, the first one delay (30) seconds after Start.
        while(boss.gameObject.active && boss.hp > 0) {
            if (counter == 0) {
                animation.CrossFade("IrcaRideAndCast", 0.5f);
                yield return new WaitForSeconds(1);
                var barrier = InstanceManager.GetEntity().Inst(castObject, orca.transform.position, castObject.transform.rotation);
                // Parenting makes the spawned object travel with the orca.
                barrier.transform.parent = orca.transform;
            }
            animation.CrossFade("IrcaRide", 1.0f);
            yield return new WaitForSeconds(0.5f);
            counter++;
            if (counter > 15) counter = 0;
        }
    }
    public void Main () {
    }
}
