/*
 * Drives a helper character that starts out parented to the orca so it rides along. After rideTime
 * it detaches, plays a leave clip, and eases to (0, 0, 10) while facing its path. After finishTime
 * it turns toward the origin and holds finishAnimation. SummonItem is a separate coroutine that
 * plays a one-second dance and then returns to the backward clip.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Support Character(Bonus)")]
public class SupportCharacterBonus : MonoBehaviour
{
    public GameObject orca;
    public double rideTime;
    public double leaveTime;
    public double finishTime;
    public string finishAnimation;
    /// <summary>
    /// The timing fields are doubles and are cast to float wherever WaitForSeconds needs them.
    /// </summary>
    public SupportCharacterBonus () {
        rideTime = 2.0f;
        leaveTime = 3.0f;
        finishTime = 21.0f;
        finishAnimation = "IrcaVictory";
    }
    public System.Collections.IEnumerator Start () {
        // ClampForever holds the last frame of these clips instead of looping or snapping back.
        animation["IrcaRideLeave"].wrapMode = WrapMode.ClampForever;
        animation["IrcaVictory"].wrapMode = WrapMode.ClampForever;
        transform.parent = orca.transform;
        yield return new WaitForSeconds((float)rideTime);
        transform.parent = null;
        animation.CrossFade("IrcaRideLeave");
        yield return new WaitForSeconds(1);
        animation.CrossFade("IrcaBackward", 1.0f);
        var moveLeave = new Hashtable();
        moveLeave.Add("position", new Vector3(0, 0, 10));
        moveLeave.Add("time", leaveTime);
        moveLeave.Add("easetype", iTween.EaseType.easeOutQuad);
        moveLeave.Add("orienttopath", true);
        iTween.MoveTo(gameObject, moveLeave);
        // This wait counts from the start of the move, so with the defaults the finish pose begins
        // 2 + 1 + 21 = 24 seconds after Start.
        yield return new WaitForSeconds((float)finishTime);
        iTween.LookTo(gameObject, new Vector3(0, 0, 0), 2);
        animation.CrossFade(finishAnimation);
    }
    public System.Collections.IEnumerator SummonItem () {
        animation.CrossFade("IrcaDance3");
        yield return new WaitForSeconds(1);
        animation.CrossFade("IrcaBackward");
    }
    public void Main () {
    }
}
