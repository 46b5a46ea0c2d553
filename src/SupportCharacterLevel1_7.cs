/*
 * Keeps the character caged until the cage object is deactivated elsewhere. It then shows
 * afterCage, plays a release clip and moves to a fixed point. Once there it turns, and while the
 * boss is active with hp above zero it repeatedly casts an object that is parented to the orca.
 * When the boss is gone it plays a victory clip.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Support Character(Level1-7)")]
public class SupportCharacterLevel1_7 : MonoBehaviour
{
    public GameObject orca;
    public GameObject cage;
    public EnemyCommon boss; 
    public GameObject castObject;
    public GameObject afterCage;
    /// <summary>
    /// Makes sure the escape sequence starts only once, even though the cage stays inactive on
    /// later frames.
    /// </summary>
    private bool escaped;
    public void Start () {
        animation["IrcaRelease"].wrapMode = WrapMode.ClampForever;
        animation["IrcaCast"].wrapMode = WrapMode.ClampForever;
        afterCage.active = false;
    }
    public void Update () {
        if(!cage.active && !escaped) {
            escaped = true;
            afterCage.active = true;
            StartCoroutine(Escape());
        }
    }
    public System.Collections.IEnumerator Escape () {
        animation.Play("IrcaRelease");
        yield return new WaitForSeconds(2);
        animation.CrossFade("IrcaFoward", 0.5f);
        yield return new WaitForSeconds(0.5f);
        var move = new Hashtable();
        move.Add("position", new Vector3(2, 3, 2));
        // A speed is given instead of a time, so the move's duration depends on the distance to
        // (2, 3, 2).
        move.Add("speed", 5.0f);
        move.Add("easetype", iTween.EaseType.linear);
        move.Add("orienttopath", true);
        move.Add("looktime", 1.0f);
        move.Add("onComplete", "EscapeComp");
        iTween.MoveTo(gameObject, move);
    }
    public System.Collections.IEnumerator EscapeComp () {
        var rotate = new Hashtable();
        rotate.Add("rotation", Vector3.forward);
        rotate.Add("time", 1.0f);
        rotate.Add("easetype", iTween.EaseType.linear);
        iTween.RotateTo(gameObject, rotate);
        yield return new WaitForSeconds(2);
        var counter = 0;
        // Each pass with counter 0 takes 0.5 + 0.5 = 1 s, and every other pass 0.5 s. The counter
        // runs from 0 to 15, so a cast spawns every 1 + 15 × 0.5 = 8.5 s.
        while(boss.gameObject.active && boss.hp > 0) {
            if (counter == 0) {
			    animation.CrossFade("IrcaCast");
                yield return new WaitForSeconds(0.5f);
                var barrier = InstanceManager.GetEntity().Inst(castObject, orca.transform.position, castObject.transform.rotation);
                // Parenting keeps the spawned object moving with the orca.
                barrier.transform.parent = orca.transform;
            }
            yield return new WaitForSeconds(0.5f);
            animation.CrossFade("IrcaFoward");
            counter++;
            if (counter > 15) counter = 0;
        }
        animation.CrossFade("IrcaVictory");
    }
    public void Main () {
    }
}
