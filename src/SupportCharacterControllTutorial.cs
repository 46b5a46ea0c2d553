/*
 * Drives the tutorial helper character. It first rides the orca for rideTime, then detaches and
 * moves to (0, 0, 10). Gates reported through NotifyPreGate go into a queue. Update starts a move
 * toward the oldest gate whenever no move is running, and iTween calls MoveComp when that move
 * ends. MoveComp plays a dance, waits briefly and clears isMoving, so the gates are flown through
 * strictly one after another. NoticedKidnap and GetCaptured are separate entry points that only
 * change the animation and position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game/AI/Support Character(Tutorial)")]
public class SupportCharacterControllTutorial : MonoBehaviour
{
    public GameObject orca;
    public GameObject cage;
    public double rideTime;
    public double leaveTime;
    public double kidnapNoticeTime;
    /// <summary>
    /// Gates in the order they were reported; MoveStart always consumes the head.
    /// </summary>
    private List<ThroughGate> gateList;
    /// <summary>
    /// Set when a gate move starts and cleared only at the end of MoveComp's wait, which stops
    /// Update from starting overlapping moves.
    /// </summary>
    private bool isMoving;
    private float waitTime;
    public SupportCharacterControllTutorial () {
        rideTime = 6.0f;
        leaveTime = 2.0f;
        kidnapNoticeTime = 3.0f;
        gateList = new List<ThroughGate>();
    }
    public System.Collections.IEnumerator Start () {
        animation["IrcaRideLeave"].wrapMode = WrapMode.Once;
        animation["IrcaDance1"].wrapMode = WrapMode.Once;
        // Layer 10 makes the dance clips take precedence over base-layer clips; WrapMode.Once lets
        // them end on their own.
        animation["IrcaDance1"].layer = 10;
        animation["IrcaDance2"].wrapMode = WrapMode.Once;
        animation["IrcaDance2"].layer = 10;
        animation["IrcaNotice"].wrapMode = WrapMode.ClampForever;
        transform.parent = orca.transform;
        yield return new WaitForSeconds((float)rideTime);
        transform.parent = null;
        animation.Play("IrcaRideLeave");
        yield return new WaitForSeconds(0.5f);
        // The forward clip starts only after the leave clip has finished.
        animation.CrossFadeQueued("IrcaFoward");
        var moveLeave = new Hashtable();
        moveLeave.Add("position", new Vector3(0, 0, 10));
        moveLeave.Add("time", leaveTime);
        moveLeave.Add("easetype", iTween.EaseType.easeOutQuad);
        moveLeave.Add("orienttopath", true);
        moveLeave.Add("looktime", 1.0f);
        moveLeave.Add("lookahead", 0.1f);
        iTween.MoveTo(gameObject, moveLeave);
    }
    public void Update () {
        if (gateList.Count > 0 && !isMoving) {
            MoveStart();
        }
    }
    public void MoveStart () {
        // If the head gate has been destroyed, no move starts and isMoving stays false, but the
        // gate is still removed, so the next gate is tried on the following Update.
        var gate = gateList[0];
        if(gate) {
            isMoving = true;
            var pos = gate.transform.position;
            // The duration is the gate's remaining z distance to appearZ divided by its speed. For
            // example, z 50, appearZ 10 and speed 20 give 2 seconds. The target z lies 20 units
            // short of appearZ.
            var time = (gate.transform.position.z - gate.appearZ) / gate.speed;
            pos.z = (float)(gate.appearZ-20.0f);
            var move = new Hashtable();
            move.Add("position", pos);
            move.Add("time", time);
            move.Add("easetype", iTween.EaseType.easeInQuad);
            move.Add("orienttopath", true);
            move.Add("looktime", 1.0f);
            move.Add("lookahead", 0.1f);
            // iTween sends this message to the object when the move ends, and that drives the next
            // step of the queue.
            move.Add("onComplete", "MoveComp");
            iTween.MoveTo(gameObject, move);
        }

        gateList.RemoveAt(0);

    }

    public System.Collections.IEnumerator MoveComp () {
        // When more gates are waiting, a short dance and a 0.1 s pause follow. After the last
        // gate, a longer dance plays with a one-second turn to the Euler angles of
        // Vector3.forward, then a 0.2 s pause.
        if (gateList.Count > 0) {
            animation.CrossFade("IrcaDance1");
            waitTime = 0.1f;
        } else {
            animation.CrossFade("IrcaDance2");
            var rotate = new Hashtable();
            rotate.Add("rotation", Vector3.forward);
            rotate.Add("time", 1.0f);
            rotate.Add("easetype", iTween.EaseType.easeInQuad);
            iTween.RotateTo(gameObject, rotate);
            waitTime = 0.2f;
        }
        yield return new WaitForSeconds(waitTime);
        isMoving = false;
    }
    
    public void NotifyPreGate (ThroughGate gate) {
        gateList.Add(gate);
    }
    
    /// <summary>
    /// Must be started as a coroutine. The notice clip fades in over 3 seconds, and ClampForever
    /// set in Start holds it.
    /// </summary>
    public System.Collections.IEnumerator NoticedKidnap () {
        yield return new WaitForSeconds((float)kidnapNoticeTime);
        animation.CrossFade("IrcaNotice", 3);
    }

    public void GetCaptured () {
        animation.CrossFade("IrcaCaptured");
        // Parenting the cage lets it rise with the character during the relative MoveAdd of 30 up
        // and 5 back over 5 seconds.
        cage.transform.parent = transform;
        var getUp = new Hashtable();
        getUp.Add("time", 5.0f);
        getUp.Add("y", 30.0f);
        getUp.Add("z", -5.0f);
        getUp.Add("easetype", iTween.EaseType.easeInQuad);
        iTween.MoveAdd(gameObject, getUp);
        
    }

    public void Main () {
    }
}
